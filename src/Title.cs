/*
 * Runs the title screen. Start reads saved progress, volume and difficulty, then padlocks
 * unreached level tiers, sets button labels and visibility, and restores both toggles. The public
 * methods are button handlers: they open or dismiss panels, save difficulty and sound at once with
 * Flush, and start play. New and continued games show the loading panel, call Global, then wait a
 * second before StartGame loads scene 1.
 */
using UnityEngine;
using System.Collections;

public class Title : MonoBehaviour {
	
	public UIPanel panelLevelSelect;
	public UIPanel panelDifficulty;
	public UIPanel panelOptions;
	public UIListItemContainer lvl1;
	public UIListItemContainer lvl10;
	public UIListItemContainer lvl20;
	public UIListItemContainer lvl30;
	public UIListItemContainer lvl40;
	public UIListItemContainer lvl50;
	public UIListItemContainer lvl60;
	public UIRadioBtn highlvlbutton;
	public GameObject locksprite;
	private GameObject loadingpanel;
	public SpriteText diffdesc;
	public UIStateToggleBtn diffbutton;
	/// <summary>
	/// Highest level reached, 1 when there is no save; it decides which tiers are locked and
	/// whether the resume button shows.
	/// </summary>
	private int highestlvl = 1;
	
	void Start () {
		UIStateToggleBtn sndButton = GameObject.Find("btnToggleSound").GetComponent<UIStateToggleBtn>();
		loadingpanel = GameObject.Find("PanelLoading");
		if(Global._currentVersion == Global.BuildVersion.AndroidFree || Global._currentVersion == Global.BuildVersion.AmazonDroidFree || Global._currentVersion == Global.BuildVersion.iOSFree) {
		   GameObject.Find("PanelAppStore").GetComponent<UIPanel>().BringIn();
		}
		else
			 GameObject.Find("PanelAppStore").GetComponent<UIPanel>().Dismiss();
		//lock any levels
		if(!PreviewLabs.PlayerPrefs.HasKey("level")) {
			highestlvl = 1;
			// With no saved level only level 1 is open, and the continue button is moved at once
			// to x 1000, off screen.
			RemoveLvlSelectItems(highestlvl);
			//turn off continue button
			iTween.MoveTo(GameObject.Find("btnContinue").gameObject, new Vector3(1000,0,0), 0);
		}
		else {
			if(!PreviewLabs.PlayerPrefs.HasKey("highlevel"))
				highestlvl = 1;
			else
				highestlvl = PreviewLabs.PlayerPrefs.GetInt("highlevel");
			RemoveLvlSelectItems(highestlvl);
			
			GameObject.Find("TxtNew").GetComponent<SpriteText>().Text = "Level Select";
		}
		//set volume if exists
		if(PreviewLabs.PlayerPrefs.HasKey("volume")) {
			AudioListener.volume = PreviewLabs.PlayerPrefs.GetFloat("volume");
			// A stored volume of exactly 0 shows the toggle as off; any other value shows it on.
			if(AudioListener.volume == 0)
				sndButton.SetToggleState("Off");
			else
				sndButton.SetToggleState("On");
		}
		
		UIStateToggleBtn diffButton = GameObject.Find("btnDifficulty").GetComponent<UIStateToggleBtn>();
		if(PreviewLabs.PlayerPrefs.HasKey("difficulty")) {
			int diff = PreviewLabs.PlayerPrefs.GetInt("difficulty");
			diffButton.SetToggleState(diff);
		}
		else {
			// On first run difficulty 0 is written, so later reads such as the one in
			// Top_Panel.Start find a value.
			diffButton.SetToggleState(0);
			PreviewLabs.PlayerPrefs.SetInt("difficulty",0);
		}
		
		SetDiffText();
		
		if(highestlvl > 1) {
			highlvlbutton.Text = "Resume at Level " + highestlvl;
			highlvlbutton.GetComponent<Renderer>().enabled = true;
		}
		else
			highlvlbutton.GetComponent<Renderer>().enabled = false;
		
	}
	
	public void AddPadlock(UIListItemContainer container) {
		GameObject lock_villager, lock_ally;
		// Two padlocks go over each locked row, 173 left and 135 right of its centre, 13 up and 1
		// nearer on z so they draw in front.
		lock_villager = (GameObject) Instantiate(locksprite, 
			new Vector3(container.transform.position.x - 173, container.transform.position.y + 13, container.transform.position.z - 1), 
		    Quaternion.Euler(0, 0, 0)) ;
		lock_villager.name = "lockvillager";
		container.AddChild(lock_villager);
		lock_villager.transform.parent = container.transform;
		
		lock_ally = (GameObject) Instantiate(locksprite, 
			new Vector3(container.transform.position.x + 135, container.transform.position.y + 13, container.transform.position.z - 1),
				Quaternion.Euler(0, 0, 0)) ;
		lock_ally.name = "lockally";
		container.AddChild(lock_ally);
		lock_ally.transform.parent = container.transform;
		
		
	    foreach(Transform child in container.transform) {
			if(child.GetComponent<UIRadioBtn>() != null) {
				child.GetComponent<UIRadioBtn>().controlIsEnabled = false;
				child.gameObject.GetComponent<Renderer>().material.color = Color.grey;
			}
		}
	}
	
	
	
	public void RemoveLvlSelectItems(int highestlvl) {
		// Every tier above the highest level reached is locked. For example, 25 locks 30, 40, 50
		// and 60, and 60 or more locks nothing.
		if(highestlvl < 60)
			AddPadlock(lvl60);
		if(highestlvl < 50)
			AddPadlock(lvl50);
		if(highestlvl < 40)
			AddPadlock(lvl40);
		if(highestlvl < 30)
			AddPadlock(lvl30);
		if(highestlvl < 20)
			AddPadlock(lvl20);
		if(highestlvl < 10)
			AddPadlock(lvl10);
	}

	
	IEnumerator WaitForLoad() {
	    // Gives the loading panel one second on screen before the scene load.
	    yield return new WaitForSeconds(1);
		StartGame();
	}
	
	public void NewGameConfirm() {
		// Confirmation is asked only when a save exists and progress is past level 1; otherwise a
		// new game starts at once.
		if(PreviewLabs.PlayerPrefs.HasKey("level") && highestlvl > 1) {
			GameObject.Find("PanelConfirm").GetComponent<UIPanel>().BringIn();
		}
		else
			NewGame();
	}
	
	public void NewGame() {
		loadingpanel.GetComponent<UIPanel>().BringIn();
		Global.NewGame();
		StartCoroutine(WaitForLoad());
	}
	
	public void CloseConfirmPanel() {
		GameObject.Find("PanelConfirm").GetComponent<UIPanel>().Dismiss();
	}
	
	public void CloseLvlPanel() {
		panelLevelSelect.Dismiss();
	}
	
	public void OpenLvlPanel() {
		panelLevelSelect.BringIn();
	}
	
	public void CloseDifficultyPanel() {
		panelDifficulty.Dismiss();
	}
	
	public void OpenDifficultyPanel() {
		panelDifficulty.BringIn();
	}
	
	public void CloseOptionsPanel() {
		panelOptions.Dismiss();
	}
	
	public void OpenOptionsPanel() {
		panelOptions.BringIn();
	}
	
	public void SetDiffAndText() {
		SetDifficulty();
		SetDiffText();
	}
	
	public void SetDifficulty() {
		// Stores the toggle's state number, which Top_Panel reads: a value of 1 brings in the evil
		// trees panel.
		PreviewLabs.PlayerPrefs.SetInt("difficulty", GameObject.Find("btnDifficulty").GetComponent<UIStateToggleBtn>().StateNum);
		PreviewLabs.PlayerPrefs.Flush();
		CloseDifficultyPanel();
	}
	
	public void SetDiffText() {
		// Only the Normal and Tough states set a description; any other state name leaves the
		// previous text.
		if(diffbutton.StateName == "Normal")
			diffdesc.Text = "Classic Villagers Vs. Vampire.  Defend the castle!";
		else if(diffbutton.StateName == "Tough")
			diffdesc.Text = "Trees will get in your way and make matching more difficult.  If you run out of matches, it's game over!";
	}
	
	public void Continue() {
		loadingpanel.GetComponent<UIPanel>().BringIn();
		Global.Continue();
		StartCoroutine(WaitForLoad());
	}
	
	public void ToggleSound() {
		// Sound is all or nothing: any nonzero volume becomes 0 and 0 becomes 1.
		if(AudioListener.volume == 0)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;
		PreviewLabs.PlayerPrefs.SetFloat("volume", AudioListener.volume);
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	public void StartJump() {
		int curlvl = PreviewLabs.PlayerPrefs.GetInt("level");
		// A current level of 1 goes through the new-game path. Any other value continues the
		// saved game and loads the game scene directly.
		if(curlvl == 1)
			NewGameConfirm();
		else {
			Global.Continue();
			StartGame();
		}
	}
	
	public void StartGame() {
		CloseLvlPanel();

		Application.LoadLevel(1);
	}
	
}
