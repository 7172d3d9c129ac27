/*
 * Tracks the on-screen button whose events arrive named "ChangeButton". GetPressed reports the
 * held state. GetDown reports a press, and a true read sets ResetDown so that this component's
 * next Update clears Down. A press therefore reads true until that Update has run. Releasing the
 * button, or having no touches at all, clears both flags.
 */
using UnityEngine;

public class ChangeButton : MonoBehaviour {
	
	private bool Pressed;
	private bool Down;
	private bool ResetDown;
	
	private void OnEnable()
	{
	    EasyButton.On_ButtonDown += On_ButtonDown;
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	private void OnDisable()
	{
	    EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	private void OnDestroy()
	{
	    EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void Update () {
		if (ResetDown){
			ResetDown = false;
			Down = false;
		}
		
		// Dropping both flags when no fingers remain covers a release that never produced a
		// button-up event.
		if (EasyTouch.GetTouchCount()==0){
			Pressed = false;
			Down = false;
		}	
	}
	
	void On_ButtonDown (string buttonName)
	{    
	    if (buttonName == "ChangeButton")
		{
			Pressed = true;
			Down = true;
		}
	}
	
	void On_ButtonUp (string buttonName)
	{
	   	if (buttonName == "ChangeButton")
		{
			Pressed = false;
			Down = false;
		}
	}
	
	public bool GetPressed(){
		return Pressed;
	}
	
	public bool GetDown(){
		bool tempDown = Down;
		if (tempDown){
			ResetDown = true;
		}
		return tempDown;
	}
}
