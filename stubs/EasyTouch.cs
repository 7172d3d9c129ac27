// Stand-in for the touch-control asset (EasyTouch, EasyButton, EasyJoystick, Gesture), which can't be
// had here: a small working replacement with only the members that src/ calls. The host feeds
// fingers through EasyTouch.TouchDown / TouchMove / TouchUp; swipes, button presses and joystick
// values are worked out from them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public Vector2 position;
    public Vector2 deltaPosition;
    public GameObject pickObject;
}

public static class EasyTouch
{
    class Finger
    {
        public Vector2 start, last;
        public GameObject pick;
        public bool swiping;
        public EasyButton button;
        public EasyJoystick joystick;
    }

    static readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
    static float stationaryTolerance = 15f;

    public static event Action<Gesture> On_SwipeStart, On_Swipe, On_SwipeEnd;

    public static void SetStationnaryTolerance(float tolerance) => stationaryTolerance = tolerance;
    public static int GetTouchCount() => fingers.Count;

    /// <summary>Host side: a finger touches the screen, on pickObject if the host says it hit one.</summary>
    public static void TouchDown(int fingerIndex, Vector2 position, GameObject pickObject = null)
    {
        Finger finger = new Finger { start = position, last = position, pick = pickObject };
        fingers[fingerIndex] = finger;
        finger.button = EasyButton.active.Find(b => b.GetButtonRect().Contains(position));
        if (finger.button) EasyButton.Raise(true, finger.button);
        else
        {
            finger.joystick = EasyJoystick.active.Find(j => j.TestPoint(position));
            if (finger.joystick) finger.joystick.Follow(position);
        }
    }

    /// <summary>Host side: a finger that is down moves to a new point.</summary>
    public static void TouchMove(int fingerIndex, Vector2 position)
    {
        Finger finger = fingers[fingerIndex];
        Gesture gesture = new Gesture { fingerIndex = fingerIndex, position = position, deltaPosition = position - finger.last, pickObject = finger.pick };
        finger.last = position;
        if (finger.joystick) finger.joystick.Follow(position);
        if (!finger.swiping && (position - finger.start).magnitude > stationaryTolerance)
        {
            finger.swiping = true;
            On_SwipeStart?.Invoke(gesture);
        }
        if (finger.swiping) On_Swipe?.Invoke(gesture);
    }

    /// <summary>Host side: a finger leaves the screen.</summary>
    public static void TouchUp(int fingerIndex)
    {
        if (!fingers.Remove(fingerIndex, out Finger finger)) return;
        if (finger.button) EasyButton.Raise(false, finger.button);
        if (finger.joystick) finger.joystick.JoystickValue = Vector2.zero;
        if (finger.swiping) On_SwipeEnd?.Invoke(new Gesture { fingerIndex = fingerIndex, position = finger.last, pickObject = finger.pick });
    }
}

/// <summary>An on-screen button: a rect on the screen that raises events with its object's name.</summary>
public class EasyButton : MonoBehaviour
{
    internal static List<EasyButton> active = new List<EasyButton>();
    public Rect rect;

    public static event Action<string> On_ButtonDown, On_ButtonUp;

    void OnEnable() => active.Add(this);
    void OnDisable() => active.Remove(this);

    public Rect GetButtonRect() => rect;

    internal static void Raise(bool down, EasyButton button) => (down ? On_ButtonDown : On_ButtonUp)?.Invoke(button.gameObject.name);
}

/// <summary>An on-screen joystick: a round zone on the screen whose finger sets JoystickValue.</summary>
public class EasyJoystick : MonoBehaviour
{
    internal static List<EasyJoystick> active = new List<EasyJoystick>();
    public Vector2 zoneCenter;
    public float zoneRadius = 100f;
    public Vector2 JoystickValue;

    void OnEnable() => active.Add(this);
    void OnDisable() => active.Remove(this);

    public bool TestPoint(Vector2 position) => (position - zoneCenter).magnitude <= zoneRadius;

    internal void Follow(Vector2 position)
    {
        Vector2 offset = (position - zoneCenter) / zoneRadius;
        JoystickValue = offset.magnitude > 1f ? offset / offset.magnitude : offset;
    }
}
