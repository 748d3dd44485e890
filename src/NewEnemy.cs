/*
 * Closes the new enemy panel: removes its newattacktile and newenemytile children, dismisses it
 * and sets the player state back to Playing.
 */
using UnityEngine;

public class NewEnemy : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	public void ClosePanel()
	{
		UIPanel _panel=GameObject.Find ("PanelNewEnemy").GetComponent<UIPanel>();
		foreach (Transform t in _panel.transform)
		{
		    if (t.name=="newattacktile")
		    {
	            Destroy(t.gameObject);
		    }
		    if (t.name=="newenemytile")
		    {
	            Destroy(t.gameObject);
		    }
		}
        _panel.Dismiss();
		Player._pState=Player.PlayerState.Playing;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
