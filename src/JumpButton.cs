/*
 * Latches a tap on the on-screen jump control from EasyButton's shared button-down event, filtered
 * by the name "JumpButton". `GetPressed` returns and clears the latch so each tap is read once,
 * and Update drops it when no touches remain.
 */
using UnityEngine;

public class JumpButton : MonoBehaviour
{
    private bool Pressed = false;

    void OnEnable()
    {
        EasyButton.On_ButtonDown += On_ButtonDown;
    }

    void OnDisable()
    {
        EasyButton.On_ButtonDown -= On_ButtonDown;
    }

    void OnDestroy()
    {
        EasyButton.On_ButtonDown -= On_ButtonDown;
    }

    void Update()
    {
        if (EasyTouch.GetTouchCount() == 0)
        {
            Pressed = false;
        }
    }

    void On_ButtonDown(string buttonName)
    {
        if (buttonName == "JumpButton")
        {
            Pressed = true;
        }
    }

    /// <summary>
    /// Get pressed once per tap event
    /// </summary>
    public bool GetPressed()
    {
        bool tempPressed = Pressed;
        Pressed = false;
        return tempPressed;
    }
}
