/*
 * Drives one button of the line color picker. Pressing it sets the shared GameBoard line color and
 * color enum and slides the selector onto the button, and at start the button checks itself if it
 * matches the current color. Each button holds its own instance, and all instances read and write
 * the same static GameBoard fields.
 */
using UnityEngine;

public class LineColorScript : MonoBehaviour 
{
	public UIRadioBtn color_button;
	public GameObject selector;

	void Start ()
	{
        // Registers the press handler on this button's own control, then syncs its check state to
        // the color GameBoard already holds.
        IUIObject obj=(IUIObject)GetComponent(typeof(IUIObject));		
        obj.AddInputDelegate(MyDelegate);		
		SetColorSelection();
	}
	
	void MyDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt==POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// Presses change nothing unless Player._premiumLvl hashes to 1 or more; below that the
			// color and selector stay as they are.
			if(Player._premiumLvl.GetHashCode()>=1)
			{
				// The stat acts as a once-only flag: 0 means the achievement is still to be given,
				// and setting it to 1 stops later presses from reporting it again.
				if(((int)Player.StatsData["linecolorchange"])==0)
				{
					Achievements.Achievement ("linecolor");
					Player.StatsData["linecolorchange"]=1;
				}	
			    // Slides the selector over 0.2 seconds to this button's x and y, keeping the
			    // selector's own z so its depth stays the same.
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			    switch (color_button.name)
			    {
		            case "btnColorGold":  GameBoard.linecolor=GameBoard.lineGold;
                    GameBoard._curColor=GameBoard.ColorLine.orange;
		             break;
		            case "btnColorBlue":  GameBoard.linecolor=GameBoard.lineBlue;
                    GameBoard._curColor=GameBoard.ColorLine.blue;
		             break;
		            case "btnColorGreen":  GameBoard.linecolor=GameBoard.lineGreen;
                    GameBoard._curColor=GameBoard.ColorLine.green;
		             break;
		            case "btnColorPurple":  GameBoard.linecolor=GameBoard.linePurple;
                    GameBoard._curColor=GameBoard.ColorLine.purple;
		             break;
		            case "btnColorRed":  GameBoard.linecolor=GameBoard.lineRed;
                    GameBoard._curColor=GameBoard.ColorLine.red;
		             break;
		            case "btnColorWhite":  GameBoard.linecolor=GameBoard.lineWhite;
                    GameBoard._curColor=GameBoard.ColorLine.white;
		             break;
		            // An unknown button name falls back to purple, the same fallback
		            // SetColorSelection uses.
		            default:  GameBoard.linecolor=GameBoard.linePurple;
                    GameBoard._curColor=GameBoard.ColorLine.purple;
		             break;
		        }	
		    }	
		}
	}
	
	public void SetColorSelection()
	{
		// Unchecks first so that only the button whose name matches the current color ends up
		// checked; with lineBlue set, btnColorBlue becomes true and every other button stays
		// false.
		color_button.Value=false;
		color_button.controlIsEnabled=true;
		if(GameBoard.linecolor.Equals(GameBoard.lineGold))
		{
			if(color_button.name=="btnColorGold")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}
		}
		else if(GameBoard.linecolor.Equals(GameBoard.lineBlue))
		{
			if(color_button.name=="btnColorBlue")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}
		}
		else if(GameBoard.linecolor.Equals(GameBoard.lineGreen))
		{
			if(color_button.name=="btnColorGreen")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}
		}
		else if(GameBoard.linecolor.Equals(GameBoard.linePurple))
		{
			if(color_button.name=="btnColorPurple")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}
		}
		else if(GameBoard.linecolor.Equals(GameBoard.lineRed))
		{
			if(color_button.name=="btnColorRed")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}
		}
		else if(GameBoard.linecolor.Equals(GameBoard.lineWhite))
		{
			if(color_button.name=="btnColorWhite")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}
		}
		else
		{
			// A color equal to none of the six presets is shown on the purple button, matching the
			// press handler's default.
			if(color_button.name=="btnColorPurple")
			{
			    color_button.Value=true;
			    iTween.MoveTo(selector,new Vector3(color_button.transform.position.x,color_button.transform.position.y,selector.gameObject.transform.position.z),0.2f);
			}	
		}
	}
	void Update () 
	{
	}
}
