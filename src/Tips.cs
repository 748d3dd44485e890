/*
 * Shows level tips in a popup. Start copies the instance's panel into static _panel so that
 * CloseAll can dismiss it. OKGoAway requests the next tip, using the level number plus "a", at
 * most once per level below 10. It records that level in leveltips until ResetTips sets it back to
 * zero.
 */
using UnityEngine;
using System.Collections;

public class Tips : MonoBehaviour {
	
	//Variables
    public UIPanel popupPanel;
    public SpriteText txtMessage;
	
	static UIPanel _panel = null;
	
	private static int leveltips = 0;
	// Use this for initialization
	void Start () {
		
		_panel = popupPanel;
	}
	
	public static void ResetTips() {
		
		leveltips =  0;
	}

    public static void CloseAll()
    {
        _panel.Dismiss();
    }

	//OK button clicked
	public void OKGoAway()
	{
		popupPanel.Dismiss();
        if(Player.level<10 && leveltips!=Player.level) 
		{
			Player.Tip(""+Player.level+"a");

            // Level 2 also sets the coin meter to 100 and starts a looping scale punch on the
            // object named "Coin".
            if(Player.level == 2){
                Player._pState = Player.PlayerState.Pause;
                Player.SetMeters(100,GameBoard.TileTypes.Coins,true);
                GameObject coin = GameObject.Find("Coin");
		        Hashtable parameters = iTween.Hash("amount", new Vector3(0.75f,0.75f,0), "time", 1.5f, "looptype", "loop");
                iTween.PunchScale(coin,parameters);
                Player._pState = Player.PlayerState.Playing;
            }
			leveltips=Player.level;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
