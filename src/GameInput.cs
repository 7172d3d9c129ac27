/*
 * Combines the on-screen touch controls, camera swipes and an optional Moga gamepad into one set
 * of static queries that other scripts call through the single `Instance`. Awake caches each named
 * control's components, and Start reads whether a Moga is connected. Swipe events from EasyTouch
 * add to `rotationCumul`. Reading a rotation axis flags that axis, and the next
 * `RefreshRotationReset` (run at the start of Update and of each swipe event) zeroes it. For most
 * queries, a non-zero or true touch value wins and the Moga is the fallback. Most getters
 * dereference `Instance` without a check, so they need Awake to have run first.
 */
using UnityEngine;

public class GameInput : MonoBehaviour
{
    /// <summary>
    /// When false, the rotation getters read Unity's "Mouse X"/"Mouse Y" axes, and
    /// `GetChangeDown`/`GetReloadDown` always return false.
    /// </summary>
    public static bool USE_MOBILE_INPUT = true;
    public static bool ENABLE_AUTOSHOOT = false;

    private AimButton AimButton;
    private EasyButton AimEasyButton;
    private Rect AimButtonRect;

    private JumpButton JumpButton;
    private EasyButton JumpEasyButton;
    private Rect JumpButtonRect;

    private ActivateButton ActivateButton;
    private EasyButton ActivateEasyButton;
    private Rect ActivateButtonRect;

    private ChangeButton ChangeButton;
    private EasyButton ChangeEasyButton;

    private ReloadButton ReloadButton;
    private EasyButton ReloadEasyButton;

    private MoveJoystick MoveJoystick;
    private EasyJoystick MoveEasyJoystick;
    private Rect MoveJoystickRect;

    public bool weaponHasReload = false;

    /// <summary>
    /// Set when a rotation axis is read, so that component of `rotationCumul` is zeroed at the next
    /// refresh and a value already returned is not reported again.
    /// </summary>
    private bool rotationResetX = false;
    private bool rotationResetY = false;

    public static GameInput Instance;

    private bool run = false;

    /// <summary>
    /// Seconds that vertical move input has stayed above 0.5; it drops back to 0 as soon as input
    /// falls to 0.5 or below.
    /// </summary>
    private float runTimer = 0f;

    private bool mogaConnected;

    /// <summary>
    /// Sum of swipe deltas, scaled by `rotateSensitivity` and `screenFactor`, since each axis was
    /// last consumed.
    /// </summary>
    private Vector2 rotationCumul = new Vector2(0f, 0f);

    public float rotateSensitivity = 0.5f;
    /// <summary>
    /// Stays 1 except on iPhone and Android, where `CalculateScreenFactor` sets it from the screen
    /// diagonal.
    /// </summary>
    private float screenFactor = 1f;

    private bool isSwiping = false;
    private bool firstSwipeFrame = false;

    private bool canSwipe = true;

    public static bool CameraControlEnabled = false;

    /// <summary>
    /// -2 means no finger owns the camera swipe; otherwise it holds the EasyTouch finger index
    /// whose swipe rotates the view.
    /// </summary>
    private int swipeGestureIndex = -2;

    /// <summary>
    /// Divides pixel size by dpi to get inches, then takes the diagonal over 7; e.g. 1080x1920 at
    /// 440 dpi gives 2.45 and 4.36 in, a diagonal of about 5.01 in, and a factor of about 0.715.
    /// </summary>
    private void CalculateScreenFactor()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            float width = Screen.width / Screen.dpi;
            float height = Screen.height / Screen.dpi;
            float screenSize = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));

            screenFactor = screenSize / 7.0f;
        }
    }

    void Awake()
    {
        // Static getters read this reference, so a later Awake on another GameInput replaces it.
        Instance = this;

        // `GameObject.Find` returns only active objects, so each named control must exist and be
        // active when Awake runs; otherwise `GetComponent` is called on null and throws.
        JumpButton = GameObject.Find("JumpButton").GetComponent<JumpButton>();
        JumpEasyButton = GameObject.Find("JumpButton").GetComponent<EasyButton>();

        AimButton = GameObject.Find("AimButton").GetComponent<AimButton>();
        AimEasyButton = GameObject.Find("AimButton").GetComponent<EasyButton>();

        ActivateButton = GameObject.Find("ActivateButton").GetComponent<ActivateButton>();
        ActivateEasyButton = GameObject.Find("ActivateButton").GetComponent<EasyButton>();

        ChangeButton = GameObject.Find("ChangeButton").GetComponent<ChangeButton>();
        ChangeEasyButton = GameObject.Find("ChangeButton").GetComponent<EasyButton>();

        ReloadButton = GameObject.Find("ReloadButton").GetComponent<ReloadButton>();
        ReloadEasyButton = GameObject.Find("ReloadButton").GetComponent<EasyButton>();

        MoveJoystick = GameObject.Find("MoveJoystick").GetComponent<MoveJoystick>();
        MoveEasyJoystick = GameObject.Find("MoveJoystick").GetComponent<EasyJoystick>();

        CalculateScreenFactor();

        // A saved "Sensibility" value replaces the 0.5 default.
        if (PlayerPrefs.HasKey("Sensibility"))
        {
            rotateSensitivity = PlayerPrefs.GetFloat("Sensibility");
        }
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps swipe handling off while
        // the component is disabled.
        SubscribeEvent();
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    // Use this for initialization
    void Start()
    {
        EasyTouch.SetStationnaryTolerance(1.0f);

        JumpButtonRect = JumpEasyButton.GetButtonRect();
        AimButtonRect = AimEasyButton.GetButtonRect();
        ActivateButtonRect = ActivateEasyButton.GetButtonRect();

        // `mogaConnected` is assigned only here in this class, so every getter uses the connection
        // state read at Start.
        mogaConnected = GlobalManager.MogaControllerManager.isControllerConnected();

        Invoke("DelayStart", 0.1f);
    }

    void DelayStart()
    {
        EasyTouch.SetStationnaryTolerance(1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // Clears any rotation axis consumed since the last refresh before this frame's input is
        // gathered.
        RefreshRotationReset();

        // Run is held while forward input exceeds 0.5; e.g. a joystick y of 0.7 sets `run` and
        // adds `Time.deltaTime` to `runTimer`, while 0.4 clears both.
        if (GetMoveAxisVertical() > 0.5f)
        {
            runTimer += Time.deltaTime;
            run = true;
        }
        else
        {
            run = false;
            runTimer = 0f;
        }
    }

    void OnGUI()
    {

    }

    void SubscribeEvent()
    {
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void On_SwipeStart(Gesture gesture)
    {
        // Ignores swipes that start on a picked object, while swiping is disabled, or while time
        // is paused.
        if (gesture.pickObject == null && canSwipe && Time.timeScale > 0f)
        {
            // A new finger is taken when none is tracked, or when it is the only touch, which lets
            // a lone finger take over from any older index.
            if (swipeGestureIndex == -2 || EasyTouch.GetTouchCount() == 1)
            {
                if (MoveJoystick.gameObject.activeInHierarchy)
                {

                    // A swipe that starts on the visible move joystick is left to the joystick and
                    // does not rotate the camera.
                    if (MoveEasyJoystick.TestPoint(gesture.position))
                    {
                        return;
                    }

                }
                swipeGestureIndex = gesture.fingerIndex;

                isSwiping = true;
                firstSwipeFrame = true;
            }
        }
    }

    void On_Swipe(Gesture gesture)
    {
        RefreshRotationReset();

        if (gesture.pickObject == null && canSwipe && Time.timeScale > 0f)
        { 
            // Only the tracked finger's movement rotates the view; a second finger's swipe is
            // ignored.
            if (swipeGestureIndex != gesture.fingerIndex)
            {
                return;
            }

            // On the first frame each delta component is clamped to 0..1, so negative motion
            // counts as 0; e.g. (-12, 30) becomes (0, 1) and adds (0, 0.5) at sensitivity 0.5 and
            // factor 1.
            if (firstSwipeFrame)
            {
                Vector2 delta = gesture.deltaPosition;
                //dirty reduction of sensibility
                delta.x = Mathf.Clamp01(delta.x);
                delta.y = Mathf.Clamp01(delta.y);

                rotationCumul += delta * rotateSensitivity * screenFactor;
            }
            else
            {
                // Later frames add the full delta; e.g. (8, -3) at sensitivity 0.5 and factor
                // 0.715 adds about (2.86, -1.07).
                rotationCumul += gesture.deltaPosition * rotateSensitivity * screenFactor;
            }
            firstSwipeFrame = false;
        }
    }

    void On_SwipeEnd(Gesture gesture)
    {
        // Only the end of the tracked finger releases swipe ownership; other fingers ending leave
        // it in place.
        if (gesture.fingerIndex == swipeGestureIndex)
        {
            swipeGestureIndex = -2;
            isSwiping = false;
        }
    }

    /// <summary>
    /// Zeroes only the axes flagged by a read; e.g. if X was read and Y was not, x resets while y
    /// keeps accumulating.
    /// </summary>
    void RefreshRotationReset()
    {
        if (rotationResetX && rotationResetY)
        {
            rotationCumul = new Vector2(0f, 0f);
            rotationResetX = false;
            rotationResetY = false;
        }
        else if(rotationResetX)
        {
            rotationCumul = new Vector2(0f, Instance.rotationCumul.y);
            rotationResetX = false;
        }
        else if (rotationResetY)
        {
            rotationCumul = new Vector2(Instance.rotationCumul.x, 0f);
            rotationResetY = false;
        }
    }

    /// <summary>
    /// Clears the accumulator and pending flags at once, and does nothing when no instance exists.
    /// </summary>
    public static void ResetInputData()
    {
        if (Instance)
        {
            Instance.rotationCumul = new Vector2(0f, 0f);
            Instance.rotationResetX = false;
            Instance.rotationResetY = false;
        }
    }

    /*
     *  PUBLIC API BELOW
     */

    public static float GetMoveAxisVertical()
    {
        // A non-zero joystick y is returned as is; otherwise the Moga vertical axis is returned
        // with its sign flipped, or 0 with no controller.
        if (USE_MOBILE_INPUT)
        {
            if(Instance.MoveEasyJoystick.JoystickValue.y != 0)
            {
                return Instance.MoveEasyJoystick.JoystickValue.y;
            }
        }
        
        if (Instance.mogaConnected)
        {
            return -Moga_Input.GetAxis("Vertical");
        }

        return 0f;
    }

    public static float GetMoveAxisHorizontal()
    {
        if (USE_MOBILE_INPUT)
        {
            if (Instance.MoveEasyJoystick.JoystickValue.x != 0)
            {
                return Instance.MoveEasyJoystick.JoystickValue.x;
            }
        }

        if (Instance.mogaConnected)
        {
            return Moga_Input.GetAxis("Horizontal");
        }

        return 0f;
    }

    /// <summary>
    /// Returns the accumulated swipe x and flags it for reset, so repeated calls before the next
    /// refresh return the same value. The Moga look stick is used only while the swipe magnitude is
    /// under 0.1, scaled by deltaTime*60: a factor of 1 at 60 fps and about 2 at 30 fps.
    /// </summary>
    public static float GetRotateAxisX()
    {
        if (USE_MOBILE_INPUT)
        {
            float swipeRotation = Instance.rotationCumul.x;
            Instance.rotationResetX = true;
            if (Instance.mogaConnected && Mathf.Abs(swipeRotation) < 0.1f)
            {
                return Moga_Input.GetAxis("LookHorizontal") * Time.deltaTime * 60f;
            }
            else
            {
                return swipeRotation;
            }
        }
        else
        {
            return Input.GetAxis("Mouse X");
        }
    }

    /// <summary>
    /// Same as `GetRotateAxisX` for y, except the Moga look value is negated.
    /// </summary>
    public static float GetRotateAxisY()
    {
        if (USE_MOBILE_INPUT)
        {
            float swipeRotation = Instance.rotationCumul.y;
            Instance.rotationResetY = true;
            if (Instance.mogaConnected && Mathf.Abs(swipeRotation) < 0.1f)
            {
                return -1f * Moga_Input.GetAxis("LookVertical") * Time.deltaTime * 60f;
            }
            else
            {
                return swipeRotation;
            }
        }
        else
        {
            return Input.GetAxis("Mouse Y");
        }
    }

    /// <summary>
    /// The touch check goes through `JumpButton.GetPressed`, which clears its latch, so only the
    /// first caller per tap sees true; the Moga B button counts only on the frame it goes down.
    /// </summary>
    public static bool GetButtonJump()
    {
        if (USE_MOBILE_INPUT)
        {
            bool jumpB = Instance.JumpButton.GetPressed();
            
            if (jumpB)
            {
                return jumpB;
            }
        }
        
        if (Instance.mogaConnected)
        {
            return Moga_Input.GetKeyDown(GlobalManager.MogaControllerManager.p1ButtonB);
        }

        return false;
    }

    public static bool GetButtonAim()
    {
        if (USE_MOBILE_INPUT)
        {
            bool aimB = Instance.AimButton.GetPressed();

            if (aimB)
            {
                return aimB;
            }
        }

        if (Instance.mogaConnected)
        {
            return Moga_Input.GetKeyDown(GlobalManager.MogaControllerManager.p1ButtonL1);
        }

        return false;
    }

    /// <summary>
    /// With a Moga connected, only its X button counts and the touch reload button is not
    /// consulted.
    /// </summary>
    public static bool GetButtonReload()
    {
        if (Instance.mogaConnected)
        {
            return Moga_Input.GetKeyDown(GlobalManager.MogaControllerManager.p1ButtonX);
        }

        return GameInput.GetReloadDown();
    }

    /// <summary>
    /// The Moga's A or R1 decide the value only when a controller is connected and the touch button
    /// does not report pressed; otherwise only the touch button can give 1.
    /// </summary>
    public static float GetActivateAxis()
    {
        if (Instance.mogaConnected && !Instance.ActivateButton.GetPressed())
        {
            if (Moga_Input.GetKey(GlobalManager.MogaControllerManager.p1ButtonA) || Moga_Input.GetKey(GlobalManager.MogaControllerManager.p1ButtonR1))
            {
                return 1f;
            }
            else
            {
                return 0f;
            }
        }
        else
        {
            if (USE_MOBILE_INPUT)
            {
                if (Instance.ActivateButton.GetPressed())
                {
                    return 1f;
                }
            }

            return 0f;
        }
    }

    /// <summary>
    /// Same selection as `GetActivateAxis`, returned as a bool.
    /// </summary>
    public static bool GetActivatePressed()
    {
        if (Instance.mogaConnected && !Instance.ActivateButton.GetPressed())
        {
            if (Moga_Input.GetKey(GlobalManager.MogaControllerManager.p1ButtonA) || Moga_Input.GetKey(GlobalManager.MogaControllerManager.p1ButtonR1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (USE_MOBILE_INPUT)
            {
                if (Instance.ActivateButton.GetPressed())
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Same selection using press-start checks, so it is true only on the frame A or R1 goes down
    /// or when the touch button reports down.
    /// </summary>
    public static bool GetActivateDown()
    {
        if (Instance.mogaConnected && !Instance.ActivateButton.GetDown())
        {
            if (Moga_Input.GetKeyDown(GlobalManager.MogaControllerManager.p1ButtonA) || Moga_Input.GetKeyDown(GlobalManager.MogaControllerManager.p1ButtonR1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (USE_MOBILE_INPUT)
            {
                if (Instance.ActivateButton.GetDown())
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Touch only; no Moga button maps to change.
    /// </summary>
    public static bool GetChangeDown()
    {
        if (USE_MOBILE_INPUT)
        {
            if (Instance.ChangeButton.GetDown())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public static bool GetReloadDown()
    {
        if (USE_MOBILE_INPUT)
        {
            if (Instance.ReloadButton.GetDown())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Toggles only when the wanted state differs from `activeInHierarchy`, which also reflects the
    /// parents. Hiding the joystick also stops `On_SwipeStart` from reserving its area.
    /// </summary>
    public static void SetMoveJoystickEnable(bool enable)
    {
        if (Instance && Instance.MoveJoystick != null && enable != Instance.MoveJoystick.gameObject.activeInHierarchy)
        {
            Instance.MoveJoystick.gameObject.SetActive(enable);
        }
    }

    public static void SetJumpButtonEnable(bool enable)
    {
        if (Instance && Instance.JumpButton != null && enable != Instance.JumpButton.gameObject.activeInHierarchy)
        {
            Instance.JumpButton.gameObject.SetActive(enable);
        }
    }

    public static void SetAimButtonEnable(bool enable)
    {
        if (Instance && Instance.AimButton != null && enable != Instance.AimButton.gameObject.activeInHierarchy)
        {
            Instance.AimButton.gameObject.SetActive(enable);
        }
    }

    public static void SetActivateButtonEnable(bool enable)
    {
        if (Instance && Instance.ActivateButton != null && enable != Instance.ActivateButton.gameObject.activeInHierarchy)
        {
            Instance.ActivateButton.gameObject.SetActive(enable);
        }
    }

    public static void SetChangeButtonEnable(bool enable)
    {
        if (Instance && Instance.ChangeButton != null && enable != Instance.ChangeButton.gameObject.activeInHierarchy)
        {
            Instance.ChangeButton.gameObject.SetActive(enable);
        }
    }

    public static void SetReloadButtonEnable(bool enable)
    {
        if (Instance && Instance.ReloadButton != null && enable != Instance.ReloadButton.gameObject.activeInHierarchy)
        {
            Instance.ReloadButton.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// Blocks starting and accumulating swipes; `On_SwipeEnd` does not check it, so a tracked
    /// finger is still released when it lifts.
    /// </summary>
    public static void SetCanSwipe(bool enable)
    {
        if (Instance && Instance.canSwipe != enable)
        {
            Instance.canSwipe = enable;
        }
    }

    /// <summary>
    /// Returns the state computed in the last Update, or false with no instance.
    /// </summary>
    public static bool GetRunInput()
    {
        if (Instance)
        {
            return Instance.run;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True from an accepted swipe start until that same finger's swipe ends.
    /// </summary>
    public static bool GetIsSwiping()
    {
        if (Instance)
        {
            return Instance.isSwiping;
        }

        return false;
    }

    public static bool GetMogaConnected()
    {
        if (Instance)
        {
            return Instance.mogaConnected;
        }

        return false;
    }

}
