/*
 * Tests the mobile input layer with simulated touches, a simulated game controller and the mouse
 * axes, and checks what GameInput reports to the game. Each test calls StartControls so the
 * on-screen controls exist and have run one frame. It then touches button centres or swipes with
 * numbered fingers and reads GameInput. Many reads consume their value (taps, down edges, look
 * deltas), so the order of reads and Host.Step calls is part of what is checked.
 */
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
    [Fact]
    public void J1_OnScreenButtonsReachTheGame()
    {
        StartControls();
        Scene.Tap("JumpButton");
        Scene.Tap("AimButton");
        // The first read of a tap consumes it, so the second GetButtonJump and GetButtonAim return
        // false.
        Assert.Equal(new[] { true, false, true, false }, new[] { GameInput.GetButtonJump(), GameInput.GetButtonJump(), GameInput.GetButtonAim(), GameInput.GetButtonAim() });
        // Held buttons stay pressed while their finger is down; activate reports 1 on its axis and
        // a down edge in its first frame.
        Hold(1, "ActivateButton");
        Hold(2, "ChangeButton");
        Hold(3, "ReloadButton");
        Assert.True(GameInput.GetActivatePressed());
        Assert.Equal(1f, GameInput.GetActivateAxis());
        Assert.True(GameInput.GetActivateDown());
        Assert.True(GameInput.GetChangeDown());
        Assert.True(GameInput.GetButtonReload());
        EasyTouch.TouchUp(1);
        Assert.False(GameInput.GetActivatePressed());
    }

    [Fact]
    public void DownEdgesLastTheirFrameAndClearOnTheNextUpdate()
    {
        StartControls();
        Hold(1, "ActivateButton");
        Hold(2, "ChangeButton");
        Hold(3, "ReloadButton");
        // A down edge can be read any number of times in its frame and clears on the next update,
        // while the held state remains.
        System.Func<bool>[] downs = { GameInput.GetActivateDown, GameInput.GetChangeDown, GameInput.GetReloadDown };
        foreach (System.Func<bool> down in downs)
            Assert.True(down() && down());
        Host.Step(Frame);
        foreach (System.Func<bool> down in downs)
            Assert.False(down());
        Assert.True(GameInput.GetActivatePressed());
    }

    [Fact]
    public void UnreadTapsClearOnceNoFingerIsDown()
    {
        StartControls();
        Scene.Tap("JumpButton");
        Scene.Tap("AimButton");
        // Taps that were never read are dropped on the next frame once no finger is down.
        Host.Step(Frame);
        Assert.False(GameInput.GetButtonJump());
        Assert.False(GameInput.GetButtonAim());
    }

    [Fact]
    public void J2_JoystickMovesAndRunsPastHalfForward()
    {
        StartControls();
        // The joystick offset of (30, 80) pixels reads as 0.3 horizontal and 0.8 vertical, and 0.8
        // forward counts as running.
        EasyTouch.TouchDown(1, new Vector2(150f, 150f));
        EasyTouch.TouchMove(1, new Vector2(180f, 230f));
        Host.Step(Frame);
        Assert.Equal(0.8f, GameInput.GetMoveAxisVertical(), 3);
        Assert.Equal(0.3f, GameInput.GetMoveAxisHorizontal(), 3);
        Assert.True(GameInput.GetRunInput());
        // An offset of 40 pixels forward no longer counts as running.
        EasyTouch.TouchMove(1, new Vector2(150f, 190f));
        Host.Step(Frame);
        Assert.False(GameInput.GetRunInput());
    }

    [Fact]
    public void J3_SwipeLooksWithItsFirstEventClampedAndPilesUpUntilRead()
    {
        StartControls();
        // The first delta (-10, 5) counts as (0, 1), the second (20, 20) in full; sensitivity 0.5.
        Swipe(2, new Vector2(640f, 360f), new Vector2(630f, 365f), new Vector2(650f, 385f));
        // Deltas pile up until read: x = (0 + 20) * 0.5 = 10, and y = (1 + 20) * 0.5 = 10.5.
        Assert.True(GameInput.GetIsSwiping());
        Assert.Equal(10f, GameInput.GetRotateAxisX(), 3);
        Assert.Equal(10.5f, GameInput.GetRotateAxisY(), 3);
        EasyTouch.TouchUp(2);
        Assert.False(GameInput.GetIsSwiping());
    }

    [Fact]
    public void EachAxisClearsAfterItsOwnReadAndResetDropsAll()
    {
        StartControls();
        Swipe(2, new Vector2(640f, 360f), new Vector2(650f, 370f), new Vector2(670f, 390f));
        // Both axes total 10.5 here; reading X and then stepping clears X alone, while Y stays
        // until its own read.
        Assert.Equal(10.5f, GameInput.GetRotateAxisX(), 3);
        Host.Step(Frame);
        Assert.Equal(0f, GameInput.GetRotateAxisX());
        Assert.Equal(10.5f, GameInput.GetRotateAxisY(), 3);
        EasyTouch.TouchMove(2, new Vector2(690f, 410f));
        // The new move adds to Y, but ResetInputData drops everything still pending.
        GameInput.ResetInputData();
        Assert.Equal(0f, GameInput.GetRotateAxisY());
    }

    [Fact]
    public void SwipesThatMustNotLookAreIgnored()
    {
        StartControls();
        // A swipe that starts on the joystick with finger 1 does not look.
        Swipe(1, new Vector2(150f, 150f), new Vector2(160f, 160f), new Vector2(170f, 170f));
        Assert.False(GameInput.GetIsSwiping());
        Swipe(2, new Vector2(640f, 360f), new Vector2(650f, 360f));
        Swipe(3, new Vector2(800f, 360f), new Vector2(900f, 360f));
        // Two fingers swiping together add only 0.5, one finger's first clamped step, so the look
        // does not sum both fingers.
        Assert.Equal(0.5f, GameInput.GetRotateAxisX(), 3);
        for (int finger = 1; finger < 4; finger++)
            EasyTouch.TouchUp(finger);

        // At time scale 0 a swipe neither counts as swiping nor looks.
        Time.timeScale = 0f;
        Swipe(2, new Vector2(640f, 360f), new Vector2(700f, 360f), new Vector2(760f, 360f));
        Assert.False(GameInput.GetIsSwiping());
        Assert.Equal(0f, GameInput.GetRotateAxisX());
        EasyTouch.TouchUp(2);
        Time.timeScale = 1f;

        // SetCanSwipe(false) blocks the look in the same way.
        GameInput.SetCanSwipe(false);
        Swipe(2, new Vector2(640f, 360f), new Vector2(700f, 360f), new Vector2(760f, 360f));
        Assert.False(GameInput.GetIsSwiping());
        Assert.Equal(0f, GameInput.GetRotateAxisX());
    }

    [Fact]
    public void SavedSensibilityAndPhoneScreenScaleTheLook()
    {
        // A saved Sensibility of 2 is used in place of 0.5. On Android the diagonal sqrt(1080² +
        // 1920²) ≈ 2202.9 pixels at 440 dpi gives ≈ 5.007 inches, so 202 * 5.007 / 7 ≈ 144.48.
        PlayerPrefs.SetFloat("Sensibility", 2f);
        Application.platform = RuntimePlatform.Android;
        (Screen.width, Screen.height, Screen.dpi) = (1080, 1920, 440f);
        StartControls();
        Swipe(2, new Vector2(100f, 900f), new Vector2(100f, 910f), new Vector2(100f, 1010f));
        // (1 + 100) units at sensitivity 2, times a 5.007 in diagonal over 7.
        Assert.Equal(144.476f, GameInput.GetRotateAxisY(), 2);
    }

    [Fact]
    public void J4_ControlsShowAndHideAndAHiddenButtonStopsListening()
    {
        StartControls();
        Vector2 jumpAt = Scene.Center("JumpButton");
        (System.Action<bool> set, string name)[] controls = {
            (GameInput.SetMoveJoystickEnable, "MoveJoystick"), (GameInput.SetJumpButtonEnable, "JumpButton"),
            (GameInput.SetAimButtonEnable, "AimButton"), (GameInput.SetActivateButtonEnable, "ActivateButton"),
            (GameInput.SetChangeButtonEnable, "ChangeButton"), (GameInput.SetReloadButtonEnable, "ReloadButton") };
        // Each setter toggles its control's GameObject in the hierarchy.
        foreach ((System.Action<bool> set, string name) in controls)
        {
            // The control is looked up while it is still active, because GameObject.Find does not
            // return inactive objects.
            GameObject control = GameObject.Find(name);
            set(false);
            Assert.False(control.activeInHierarchy);
            set(true);
            Assert.True(control.activeInHierarchy);
        }
        GameInput.SetJumpButtonEnable(false);
        EasyTouch.TouchDown(0, jumpAt);
        // With the jump button hidden, a touch where it stood does not register as jump.
        Assert.False(GameInput.GetButtonJump());
    }

    [Fact]
    public void J5_GameControllerConnectedAtStartDrivesTheGame()
    {
        // Connected is set before StartControls, so the controller is present when the controls
        // start.
        Moga_Input.Connected = true;
        StartControls();
        MogaControllerManager pad = GlobalManager.MogaControllerManager;
        Moga_Input.SetAxis("Vertical", -0.5f);
        Moga_Input.SetAxis("Horizontal", 0.25f);
        Moga_Input.SetAxis("LookHorizontal", 1f);
        Moga_Input.SetAxis("LookVertical", 0.5f);
        // The four held pad buttons come through as jump, aim, reload and activate.
        foreach (int button in new[] { pad.p1ButtonB, pad.p1ButtonL1, pad.p1ButtonX, pad.p1ButtonA })
            Moga_Input.Press(button);
        Host.Step(Frame);
        Assert.True(GameInput.GetMogaConnected());
        // Vertical is inverted (-0.5 reads as 0.5), horizontal passes through, and the look axes
        // scale by 1.2, with Y inverted: 1 gives 1.2 and 0.5 gives -0.6.
        Assert.Equal(0.5f, GameInput.GetMoveAxisVertical());
        Assert.Equal(0.25f, GameInput.GetMoveAxisHorizontal());
        Assert.Equal(1.2f, GameInput.GetRotateAxisX(), 3);
        Assert.Equal(-0.6f, GameInput.GetRotateAxisY(), 3);
        Assert.True(GameInput.GetButtonJump() && GameInput.GetButtonAim() && GameInput.GetButtonReload());
        Assert.True(GameInput.GetActivateDown() && GameInput.GetActivatePressed());
        // Held pad buttons still lose their jump and activate-down edges one frame later.
        Host.Step(Frame);
        Assert.False(GameInput.GetButtonJump() || GameInput.GetActivateDown());
        Moga_Input.Release(pad.p1ButtonA);
        Moga_Input.Press(pad.p1ButtonR1);
        // With A released, R1 alone gives an activate axis of 1.
        Assert.Equal(1f, GameInput.GetActivateAxis());
    }

    [Fact]
    public void ControllerRulesBesideTheOnScreenControls()
    {
        Moga_Input.Connected = true;
        StartControls();
        Hold(1, "ReloadButton");
        // With a controller connected, the on-screen reload does not fire, but the on-screen
        // activate still does.
        Assert.False(GameInput.GetButtonReload());
        Hold(2, "ActivateButton");
        Assert.True(GameInput.GetActivatePressed());
        Assert.Equal(1f, GameInput.GetActivateAxis());
        Moga_Input.SetAxis("LookHorizontal", 1f);
        Swipe(3, new Vector2(640f, 360f), new Vector2(650f, 360f), new Vector2(670f, 360f));
        // A swipe overrides the stick in its own frame, with X = (1 + 20) * 0.5 = 10.5; the next
        // frame goes back to the stick's 1.2.
        Assert.Equal(10.5f, GameInput.GetRotateAxisX(), 3);
        Host.Step(Frame);
        Assert.Equal(1.2f, GameInput.GetRotateAxisX(), 3);
    }

    [Fact]
    public void J6_DesktopLooksWithTheMouse()
    {
        // With mobile input off, the look reads the mouse axes unchanged.
        GameInput.USE_MOBILE_INPUT = false;
        Input.SetAxis("Mouse X", 3f);
        Input.SetAxis("Mouse Y", -2f);
        Assert.Equal(3f, GameInput.GetRotateAxisX());
        Assert.Equal(-2f, GameInput.GetRotateAxisY());
    }
}
