/*
 * Tracks the on-screen reload control from EasyButton's shared down and up events, filtered by the
 * name "ReloadButton". `Pressed` follows the hold, and `Down` marks the press for polling. Both
 * clear on button-up or when no touches remain.
 */
using UnityEngine;

public class ReloadButton : MonoBehaviour
{
    private bool Pressed = false;
    private bool Down = false;
    private bool ResetDown = false;

    void OnEnable()
    {
        EasyButton.On_ButtonDown += On_ButtonDown;
        EasyButton.On_ButtonUp += On_ButtonUp;
    }

    void OnDisable()
    {
        EasyButton.On_ButtonDown -= On_ButtonDown;
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }

    void OnDestroy()
    {
        EasyButton.On_ButtonDown -= On_ButtonDown;
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }

    void Update()
    {
        if (ResetDown)
        {
            ResetDown = false;
            Down = false;
        }

        if(EasyTouch.GetTouchCount() == 0)
        {
            Pressed = false;
            Down = false;
        }
    }

    void On_ButtonDown(string buttonName)
    {
        if (buttonName == "ReloadButton")
        {
            Pressed = true;
            Down = true;
        }
    }

    void On_ButtonUp(string buttonName)
    {
        if (buttonName == "ReloadButton")
        {
            Pressed = false;
            Down = false;
        }
    }

    public bool GetPressed()
    {
        return Pressed;
    }

    /// <summary>
    /// Unlike the jump latch, reading does not clear `Down` at once; it sets `ResetDown`, so every
    /// call until the next Update sees true and that Update clears it.
    /// </summary>
    public bool GetDown()
    {
        bool tempDown = Down;

        if (tempDown)
        {
            ResetDown = true;
        }
        return tempDown;
    }
}
