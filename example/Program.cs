// The example plays the engine's part: it builds a scene on the engine stand-in, adds the project's
// components, feeds touch and controller input through the stand-ins, steps frames and prints what
// the project's code returns.
using System;
using System.Collections.Generic;
using GalraTix;
using UnityEngine;

// Seconds per frame for Host.Step, which sets Time.deltaTime to this times Time.timeScale and adds
// it to Time.time, so at a scale of 1 fifty steps make one second.
const float Frame = 0.02f;

Scene.Controls();
GameObject camera = Scene.MainCamera(Vector3.zero);

// No CharacterController is added here; the one the trigger messages below pass exists only if a
// RequireComponent attribute makes AddComponent add it, otherwise they pass null.
GameObject player = new GameObject("Player") { tag = "Player" };
player.AddComponent<LadderPlayer>();
player.AddComponent<Character>();
GameObject ladderObject = new GameObject("Ladder") { tag = "Ladder" };
Collider ladderTrigger = ladderObject.AddComponent<Collider>();
Ladder ladder = ladderObject.AddComponent<Ladder>();
ladder.ladderBottom = new GameObject("LadderBottom");
ladder.ladderTop = new GameObject("LadderTop");
ladder.ladderTop.transform.position = new Vector3(0f, 10f, 0f);

Vector3[] points = { new Vector3(4f, 0f, 0f), new Vector3(4f, 0f, 4f), new Vector3(0f, 0f, 4f) };
List<AiWaypoint> path = new List<AiWaypoint>();
foreach (Vector3 point in points)
{
    // The name uses path.Count before the add, and path[^1] is the waypoint just added, so
    // Waypoint0 to Waypoint2 match their index.
    path.Add(new GameObject("Waypoint" + path.Count).AddComponent<AiWaypoint>());
    path[^1].transform.position = point;
}
path[0].WaitTimer = 0.5f;
path[0].Next.Add(path[1]);
path[1].Jump = true;
// The links form one chain 0, 1, 2; the last waypoint gets no Next entry.
path[1].Next.Add(path[2]);
GameObject guard = new GameObject("Guard");
// Host.Step moves each live Rigidbody by velocity times deltaTime after FixedUpdate, so the guard
// moves only as the scripts set it.
guard.AddComponent<Rigidbody>();
guard.AddComponent<Character>();
Brain brain = guard.AddComponent<Brain>();

GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
manager.ObjectsLodEnableFade = manager.ObjectsLodEnableScale = true;
GameObject tree = new GameObject("Tree");
tree.transform.position = new Vector3(0f, 0f, 20f);
Renderer treeRenderer = tree.AddComponent<MeshRenderer>();
tree.AddComponent<FadeLod>();

Engine.Create();
GameObject crates = new GameObject("Crates");
// The group is inactive while its children and RandomizeActiveChildren are added, so that
// component's Awake and OnEnable wait for SetActive(true), when ActiveChildren is already 2; the
// crates are created active, so activating the parent reaches them too.
crates.SetActive(false);
for (int i = 0; i < 4; i++)
    new GameObject("Crate" + i).transform.parent = crates.transform;
crates.AddComponent<RandomizeActiveChildren>().ActiveChildren = 2;
crates.SetActive(true);
GameObject spawn = new GameObject("SpawnPoint");
spawn.AddComponent<MeshRenderer>();
spawn.AddComponent<SpawnPoint>();
GameObject special = new GameObject("SpecialSpawnPoint");
special.AddComponent<MeshRenderer>();
special.AddComponent<SpecialSpawnPoint>();
// This first step calls Start once on each live component, before that step's FixedUpdate and
// Update.
Host.Step(Frame);

Console.WriteLine("== Buttons");
// Tap presses and lifts finger 0 with no step between, so both button events fire in one frame;
// reading twice shows what a second read gives.
Scene.Tap("JumpButton");
Console.WriteLine($"GetButtonJump: {GameInput.GetButtonJump()}, read again: {GameInput.GetButtonJump()}");
// Finger 0 stays on the button across one step, so the reads compare the first frame of a press
// with a held one.
EasyTouch.TouchDown(0, Scene.Center("ActivateButton"));
Console.WriteLine($"activate held: GetActivatePressed {GameInput.GetActivatePressed()}, GetActivateDown {GameInput.GetActivateDown()}");
Host.Step(Frame);
Console.WriteLine($"next frame: GetActivatePressed {GameInput.GetActivatePressed()}, GetActivateDown {GameInput.GetActivateDown()}");
EasyTouch.TouchUp(0);
Console.WriteLine($"released: GetActivatePressed {GameInput.GetActivatePressed()}");
EasyTouch.TouchDown(0, Scene.Center("ReloadButton"));
Console.WriteLine($"reload touched: GetButtonReload {GameInput.GetButtonReload()}");
EasyTouch.TouchUp(0);

Console.WriteLine("== Joystick and swipe");
// Finger 1 lands on the joystick's zone center, away from every button, so it drives the joystick:
// the move gives 80 over the 100 radius, a JoystickValue of (0, 0.8). Moving 80 pixels also passes
// the default 15-pixel tolerance, so this finger swipes too; it stays down until the ladder
// section ends.
EasyTouch.TouchDown(1, new Vector2(150f, 150f));
EasyTouch.TouchMove(1, new Vector2(150f, 230f));
Host.Step(Frame);
Console.WriteLine($"GetMoveAxisVertical: {GameInput.GetMoveAxisVertical()}, GetRunInput: {GameInput.GetRunInput()}");
// Finger 2 starts outside the buttons and the joystick zone. Its first move, 10 pixels, stays
// within the default tolerance; the second ends about 36 from the start, so the swipe starts there
// with a delta of (20, 20).
EasyTouch.TouchDown(2, new Vector2(640f, 360f));
EasyTouch.TouchMove(2, new Vector2(650f, 360f));
EasyTouch.TouchMove(2, new Vector2(670f, 380f));
Console.WriteLine($"swiping: {GameInput.GetIsSwiping()}, GetRotateAxisX: {GameInput.GetRotateAxisX()}, GetRotateAxisY: {GameInput.GetRotateAxisY()}");
EasyTouch.TouchUp(2);

Console.WriteLine("== Hidden jump button");
// Taken before disabling because Scene.Center uses GameObject.Find, which skips inactive objects
// and would give null if disabling deactivates the button.
Vector2 jumpAt = Scene.Center("JumpButton");
GameInput.SetJumpButtonEnable(false);
EasyTouch.TouchDown(0, jumpAt);
EasyTouch.TouchUp(0);
Console.WriteLine($"GetButtonJump after a tap where it was: {GameInput.GetButtonJump()}");
GameInput.SetJumpButtonEnable(true);

Console.WriteLine("== Ladder");
// The default RequireReceiver option logs an error if no component on the ladder has
// OnTriggerEnter.
ladderObject.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
for (int i = 0; i < 25; i++)
    Host.Step(Frame);
Console.WriteLine($"height after 25 frames with the stick at {GameInput.GetMoveAxisVertical()}: {player.transform.position.y:F2}");
Scene.Tap("JumpButton");
Host.Step(Frame);
ladderObject.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
player.SendMessage("OnTriggerExit", ladderTrigger);
// Lifting finger 1 zeros JoystickValue and, as it was swiping, raises the swipe-end event.
EasyTouch.TouchUp(1);

Console.WriteLine("== Game controller");
// Connected is set before GameInput is destroyed and rebuilt, so the new component's Awake,
// OnEnable and next Start all see a controller; Destroy runs the old components' OnDisable and
// OnDestroy during the call.
Moga_Input.Connected = true;
UnityEngine.Object.Destroy(GameInput.Instance.gameObject);
new GameObject("GameInput").AddComponent<GameInput>();
Host.Step(Frame);
// Press marks the button for frameCount + 1, so GetKeyDown is true only during the next step,
// hence the step before the read; GetKey stays true until Release.
Moga_Input.Press(GlobalManager.MogaControllerManager.p1ButtonB);
Host.Step(Frame);
Console.WriteLine($"connected: {GameInput.GetMogaConnected()}, B pressed: GetButtonJump {GameInput.GetButtonJump()}");
Moga_Input.Release(GlobalManager.MogaControllerManager.p1ButtonB);

Console.WriteLine("== AI patrol");
brain.SetGoal(new GoalMoveOnPath(path[0].gameObject, 2f, 20f, 0.1f, 1f));
int frames = 0;
// The frames == 0 test forces one step before HasGoals is checked; the loop ends when no goal is
// left or after 1000 steps, 20 seconds.
for (; frames < 1000 && (frames == 0 || brain.HasGoals()); frames++)
    Host.Step(Frame);
Console.WriteLine($"after {frames} frames the guard stands at {guard.transform.position}, goal left: {brain.HasGoals()}");

Console.WriteLine("== Distance LOD (start 25, end 50 from the GameManager)");
// With the tree at z 20 these camera positions give distances 40, 60 and 20, each stepped once
// before reading.
foreach (float z in new[] { -20f, -40f, 0f })
{
    camera.transform.position = new Vector3(0f, 0f, z);
    Host.Step(Frame);
    Console.WriteLine($"distance {20f - z}: scale {tree.transform.localScale.x:F2}, alpha {treeRenderer.material.color.a:F2}, visible {treeRenderer.enabled}");
}

Console.WriteLine("== The rest");
foreach (Transform crate in crates.transform)
    Console.WriteLine($"{crate.gameObject.name} active: {crate.gameObject.activeSelf}");
Console.WriteLine($"spawn marker renderers on: {spawn.GetComponent<Renderer>().enabled}, {special.GetComponent<Renderer>().enabled}");
Console.WriteLine($"engine object: {Engine.EngineInstance.name}");

/// <summary>
/// The host's scene parts that the tests build the same way.
/// </summary>
public static class Scene
{
    /// <summary>The on-screen controls under the names GameInput looks for, then GameInput.</summary>
    public static void Controls()
    {
        // Each button is a 100 by 100 pixel rect from the bottom left, in columns at x 950 and
        // 1100.
        Button<JumpButton>("JumpButton", 1100f, 100f);
        Button<AimButton>("AimButton", 1100f, 250f);
        Button<ActivateButton>("ActivateButton", 950f, 100f);
        Button<ChangeButton>("ChangeButton", 950f, 250f);
        Button<ReloadButton>("ReloadButton", 950f, 400f);
        GameObject joystick = new GameObject("MoveJoystick");
        joystick.AddComponent<MoveJoystick>();
        joystick.AddComponent<EasyJoystick>().zoneCenter = new Vector2(150f, 150f);
        new GameObject("GameInput").AddComponent<GameInput>();
    }

    public static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = position;
        return camera;
    }

    static void Button<T>(string name, float x, float y) where T : Component
    {
        GameObject button = new GameObject(name);
        button.AddComponent<T>();
        button.AddComponent<EasyButton>().rect = new Rect(x, y, 100f, 100f);
    }

    public static Vector2 Center(string button)
    {
        // For JumpButton, rect (1100, 100, 100, 100) gives (1150, 150).
        Rect rect = GameObject.Find(button).GetComponent<EasyButton>().GetButtonRect();
        return new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
    }

    public static void Tap(string button)
    {
        // TouchDown replaces any finger 0 entry still down.
        EasyTouch.TouchDown(0, Center(button));
        EasyTouch.TouchUp(0);
    }
}

/// <summary>
/// Stands for the character's own script: it notes and prints the messages sent to it.
/// </summary>
public class Character : MonoBehaviour
{
    public List<string> received = new List<string>();

    /// <summary>
    /// These are private; Call finds non-public methods by reflection, and OffLadder takes the
    /// SendMessage value as its argument.
    /// </summary>
    void OnLadder() => Note("OnLadder");
    void OffLadder(Vector3 movement) => Note("OffLadder " + movement);
    void Jump() => Note("Jump");

    void Note(string message)
    {
        received.Add(message);
        Console.WriteLine($"  {gameObject.name} got {message}");
    }
}
