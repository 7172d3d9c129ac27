// Stand-in for the game controller (Moga_Input and the controller manager that GlobalManager holds),
// a device that can't be had here. The host says whether a controller is connected (none by
// default), sets its axes by name and presses or releases its buttons.
using System.Collections.Generic;
using UnityEngine;

public static class Moga_Input
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly Dictionary<int, int> downFrames = new Dictionary<int, int>();

    /// <summary>Host side: whether a controller is connected.</summary>
    public static bool Connected;

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKey(int button) => downFrames.ContainsKey(button);

    /// <summary>True only in the frame the button went down.</summary>
    public static bool GetKeyDown(int button) => downFrames.TryGetValue(button, out int frame) && frame == Time.frameCount;

    /// <summary>Host side: an axis value, such as "Vertical" or "LookHorizontal".</summary>
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;

    /// <summary>Host side: a button goes down; it counts as down in the next frame stepped.</summary>
    public static void Press(int button) => downFrames.TryAdd(button, Time.frameCount + 1);

    public static void Release(int button) => downFrames.Remove(button);
}

public class MogaControllerManager
{
    public int p1ButtonA = 1, p1ButtonB = 2, p1ButtonX = 3, p1ButtonL1 = 4, p1ButtonR1 = 5;

    public bool isControllerConnected() => Moga_Input.Connected;
}
