/*
 * Handles menu tab actions. It closes the coin menu and prepares the credits view by hiding the
 * achievements button outside the iOS paid build, matching the sound toggle to the listener volume
 * and scrolling the credits.
 */
using UnityEngine;


public class MenuTabScript : MonoBehaviour {
	public UIStateToggleBtn coinmenu;
	// Use this for initialization
	void Start () 
	{
	}
	
	public void CloseMenu()
	{
		coinmenu.SetToggleState("Closed");
	}
	
	public void ScrollCredits()
	{
		GameObject target=GameObject.Find ("btnAchievements");
		if (Global._currentVersion==Global.BuildVersion.iOSPaid)
		{
			target.transform.GetComponent<Renderer>().enabled=true;
		}
		else
		{
		    // Moves the button off screen to x 2000 at once, besides hiding its renderer.
		    iTween.MoveTo(target.gameObject,new Vector3(2000.0f,0f,11.0f),0);
		    target.transform.GetComponent<Renderer>().enabled=false;
		}
		
		UIStateToggleBtn btn=GameObject.Find("btnToggleSound").GetComponent<UIStateToggleBtn>();
		if (AudioListener.volume==0.0f)
		{
		    btn.SetToggleState("Off");
		}
		else
		{
			btn.SetToggleState("On");
		}
		GameObject scroll=GameObject.Find("ScrollCredits");
		if (scroll!=null)
		{
			// Scrolls linearly to the last item over 40.
			scroll.GetComponent<UIScrollList>().ScrollToItem(scroll.GetComponent<UIScrollList>().Count-1,40.0f,EZAnimation.EASING_TYPE.Linear);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
