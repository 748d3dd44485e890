using UnityEngine;
public class Loss : MonoBehaviour 
{
	/// <summary>
	/// Static so the static OpenPanel can reach them; Start must run before OpenPanel, or these are
	/// still null.
	/// </summary>
	static GameObject nextlevel;
    static GameObject panel;
	
	void Start () 
	{
		nextlevel=GameObject.Find("BtnRestartLevel");
		nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		panel=GameObject.Find("PanelLose");
		panel.GetComponent<UIPanel>().Dismiss();
	}
	
	/// <summary>
	/// Dismisses the panel, disables restart again and calls Player.ResetLevel(0).
	/// </summary>
	public void NextLevel()
	{
		nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		panel.GetComponent<UIPanel>().Dismiss();
		Player.ResetLevel(0);
	}
	
	public static void OpenPanel()
	{
		// Pauses play before the panel appears, and the minion button is disabled while it is
		// shown.
		Player._pState=Player.PlayerState.Pause;
        panel.GetComponent<UIPanel>().BringIn();
        nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Enabled");
        GameObject.Find("btnMinion").GetComponent<UIStateToggleBtn>().controlIsEnabled=false;

	}
   void Update () {
	}
}
