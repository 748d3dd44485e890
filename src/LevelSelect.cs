using UnityEngine;

public class LevelSelect : MonoBehaviour {
    public UIRadioBtn lvlselect;
	void Start () 
	{
		IUIObject obj = (IUIObject)GetComponent(typeof(IUIObject));
		obj.AddInputDelegate(MyDelegate);	
	}
	
	/// <summary>
	/// The level is stored only on a tap; any other pointer event leaves the saved level unchanged.
	/// </summary>
	void MyDelegate(ref POINTER_INFO ptr)
	{
		int lvl=0;//no level selected. This is the starting game situation
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
		    // Lvl10 to Lvl60 must be tested before Lvl1, because a name holding "Lvl10" also
		    // contains "Lvl1".
		    if(lvlselect.gameObject.name.Contains("Lvl10"))
			{
		        lvl=10;
		    }
			else if(lvlselect.gameObject.name.Contains("Lvl20"))
			{
		        lvl=20;
		    }
			else if(lvlselect.gameObject.name.Contains("Lvl30"))
			{
		        lvl=30;
		    }
			else if(lvlselect.gameObject.name.Contains("Lvl40"))
			{
		        lvl=40;
		    }
			else if(lvlselect.gameObject.name.Contains("Lvl50"))
			{
		        lvl=50;
		    }
			else if(lvlselect.gameObject.name.Contains("Lvl60"))
			{
		        lvl=60;
		    }
			else if(lvlselect.gameObject.name.Contains("Lvl1"))
			{
		        lvl=1;
		    }
			else if(lvlselect.gameObject.name.Contains("LvlHighest"))
			{
			    // If "highlevel" was never saved, the result is GetInt's default, and a 0 means
			    // nothing is stored.
			    lvl=PreviewLabs.PlayerPrefs.GetInt("highlevel");
			}
			
			// Zero means no recognised button name, so the saved level is left as it was.
			if(lvl!=0)
			{
			    PreviewLabs.PlayerPrefs.SetInt("level",lvl);
			    PreviewLabs.PlayerPrefs.Flush();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
