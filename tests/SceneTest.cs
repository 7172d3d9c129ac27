using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with the host's settings back at their defaults; the engine
/// stand-in is one static world, so tests run one at a time.
/// </summary>
public abstract class SceneTest
{
    protected const float Frame = 0.02f;
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Host.Unload();
        for (int finger = 0; finger < 4; finger++)
            EasyTouch.TouchUp(finger);
        MogaControllerManager pad = GlobalManager.MogaControllerManager;
        foreach (int button in new[] { pad.p1ButtonA, pad.p1ButtonB, pad.p1ButtonX, pad.p1ButtonL1, pad.p1ButtonR1 })
            Moga_Input.Release(button);
        Moga_Input.Connected = false;
        GameInput.USE_MOBILE_INPUT = true;
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        (Screen.width, Screen.height, Screen.dpi) = (1280, 720, 96f);
        Time.timeScale = 1f;
        System.Console.SetOut(log);
    }

    /// <summary>The on-screen controls and GameInput, started by one frame.</summary>
    protected static void StartControls()
    {
        Scene.Controls();
        Host.Step(Frame);
    }

    protected static void Hold(int finger, string button) => EasyTouch.TouchDown(finger, Scene.Center(button));

    protected static void Swipe(int finger, Vector2 from, params Vector2[] moves)
    {
        EasyTouch.TouchDown(finger, from);
        foreach (Vector2 move in moves)
            EasyTouch.TouchMove(finger, move);
    }
}
