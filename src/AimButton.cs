/*
 * Latches a press of the button named "AimButton" until GetPressed reads it; each read clears the
 * latch, so one press is reported once. Update also drops it whenever no touches remain.
 */
using UnityEngine;

public class AimButton : MonoBehaviour {
	
	private bool Pressed;
	
	private void OnEnable()
	{
	    EasyButton.On_ButtonDown += On_ButtonDown;
	}
	
	private void OnDisable()
	{
	    EasyButton.On_ButtonDown -= On_ButtonDown;
	}
	
	private void OnDestroy()
	{
	    EasyButton.On_ButtonDown -= On_ButtonDown;
	}
	
	void Update () {
		if (EasyTouch.GetTouchCount()==0){
			Pressed = false;
		}	
	}
	
	void On_ButtonDown (string buttonName)
	{    
	    if (buttonName == "AimButton")
		{
			Pressed = true;
		}
	}
	
	public bool GetPressed(){
		bool res = Pressed;
		Pressed = false;
		return res;
	}
}
