/*
 * Controls the loss panel. Start finds the panel and the restart button, hides both, and stores
 * them in static fields that OpenPanel uses, so Start must run before OpenPanel.
 */
using UnityEngine;
public class Loss : MonoBehaviour 
{
	static GameObject restartlevel;
    static GameObject panel;
	
	void Start () 
	{
		restartlevel=GameObject.Find("BtnRestartLevel");
		restartlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		panel=GameObject.Find("PanelLose");
		panel.GetComponent<UIPanel>().Dismiss();
	}
	
	public void NextLevel()
	{
		restartlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		panel.GetComponent<UIPanel>().Dismiss();
		Player.ResetLevel(0);
	}
	
	public static void OpenPanel()
	{
		// Pauses play and disables the minion button while the panel is shown.
		Player._pState=Player.PlayerState.Pause;
        panel.GetComponent<UIPanel>().BringIn();
        restartlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Enabled");
        GameObject.Find("btnMinion").GetComponent<UIStateToggleBtn>().controlIsEnabled=false;

	}
   void Update () {
	}
}
