/*
 * Handles a title-screen prompt whose two buttons either start a new game or resume at level 1,
 * closing this panel and the level-select panel either way.
 */
using UnityEngine;
using PreviewLabs;

public class DialogYesNoTitle: MonoBehaviour {
	public UIButton btnNewGame;
	public UIButton btnLvl1;
	public UIPanel panel;

    public DialogYesNoTitle() {
    }
	void Start () {
		//setup the delegate to handle button clicks
		btnNewGame.AddValueChangedDelegate(MyDelegate);
		// One handler serves both buttons and tells them apart by which one is ACTIVE.
		btnLvl1.AddValueChangedDelegate(MyDelegate);
	}
	
	private void MyDelegate( IUIObject obj ) {
		if (btnNewGame.controlState == UIButton.CONTROL_STATE.ACTIVE) {
			panel.Dismiss();	
			GameObject.Find("titlescript").GetComponent<Title>().NewGame();
			GameObject.Find ("PanelLvlSelect").GetComponent <UIPanel> ().Dismiss ();			
		}
		else if (btnLvl1.controlState == UIButton.CONTROL_STATE.ACTIVE) {
			// The level is written and flushed before Continue is called, so the stored value is
			// already saved when it runs.
			PreviewLabs.PlayerPrefs.SetInt ("level", 1);
			PreviewLabs.PlayerPrefs.Flush ();
			panel.Dismiss ();
			GameObject.Find ("titlescript").GetComponent<Title>().Continue ();
			GameObject.Find ("PanelLvlSelect").GetComponent <UIPanel> ().Dismiss ();
		}
	}
	
	void Update () {
		
	}
}
