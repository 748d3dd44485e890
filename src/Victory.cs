/*
 * Runs the end-of-level panels. Start looks up the selector, buttons and both victory panels,
 * stores them in static fields, dismisses both panels and disables Next Level. The static Open
 * methods use those fields, so they need Start to have run first. Each one pauses the player and
 * brings in a panel. SelectUpgrade records the chosen reward and enables Next Level. NextLevel
 * applies that reward, closes the panel and resets the player onto the next level.
 * NextLevelNoBonus does the same without a reward.
 */
using UnityEngine;

public class Victory : MonoBehaviour
{
	public enum UpgradeType {
		Health,
		Defense,
		Coins
	}

	/// <summary>
	/// Static, so the last pick survives between victories; it defaults to Health, the first enum
	/// value.
	/// </summary>
	public static UpgradeType upType;
	private static GameObject selector = null;
	private static GameObject nextlevel;
	private static GameObject panel;
	private static GameObject nextlevelnobonus;
	private static GameObject panelnobonus;
	void Start ()
	{
		selector = GameObject.Find("UpgradeSelect");
		nextlevel = GameObject.Find("BtnNextLevel");
		nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		nextlevelnobonus = GameObject.Find("BtnNextLevelNoBonus");
		panel = GameObject.Find("PanelVictory");
		panel.GetComponent<UIPanel>().Dismiss();
		panelnobonus = GameObject.Find("PanelVictoryNoBonus");
		panelnobonus.GetComponent<UIPanel>().Dismiss();
	}
	
	public static void SelectUpgrade(GameObject g)
	{
		// Slides the selector to x = -182 at the tapped row's height over 0.2 seconds, keeping its
		// depth.
		iTween.MoveTo(selector, new Vector3(-182f, g.transform.position.y, selector.gameObject.transform.position.z), 0.2f);
		// The checks run in order and the last match wins, e.g. a name holding both "Health" and
		// "Coin" selects Coins.
		if (g.name.Contains("Health")){
			upType = UpgradeType.Health;
		}
		if (g.name.Contains("Defense")){
			upType = UpgradeType.Defense;
		}
		if (g.name.Contains("Coin")){
			upType = UpgradeType.Coins;
		}
		nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Enabled");
	}

	public void NextLevel()
	{
		// Rewards: +5 max health, +5 max defense, or +50 coins.
		if (upType == UpgradeType.Health)
		{
			Player.maxHealth += 5;
		}
		else if (upType == UpgradeType.Defense)
		{
			Player.maxDefense += 5;
		}
		else if (upType == UpgradeType.Coins)
		{
			Player.curCoins += 50;
		}
		nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		panel.GetComponent<UIPanel>().Dismiss();
		Player.ResetLevel(Player.PlayerNextLevel());
	}

	public void NextLevelNoBonus()
	{
		panelnobonus.GetComponent<UIPanel>().Dismiss();
		Player.ResetLevel(Player.PlayerNextLevel());
	}

	public static void OpenPanel()
	{
		Player._pState = Player.PlayerState.Pause;
		panel.GetComponent<UIPanel>().BringIn();
		// Next Level stays disabled until SelectUpgrade takes this level's pick.
		nextlevel.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
		// The minion button stays unusable while the victory panel is up.
		GameObject.Find("btnMinion").GetComponent<UIStateToggleBtn>().controlIsEnabled = false;
	}
	
	public static void OpenPanelNoBonus()
	{
		Player._pState = Player.PlayerState.Pause;
		panelnobonus.GetComponent<UIPanel>().BringIn();
		nextlevelnobonus.GetComponent<UIStateToggleBtn>().SetToggleState("Enabled");
		GameObject.Find("btnMinion").GetComponent<UIStateToggleBtn>().controlIsEnabled = false;
	}

	public static void OpenEndPanel()
	{
		Player._pState = Player.PlayerState.Pause;
		UIPanel endpanel = GameObject.Find("PanelEnd").GetComponent<UIPanel>();
		endpanel.BringIn();
		UIStateToggleBtn btntitle = GameObject.Find("BtnTitle").GetComponent<UIStateToggleBtn>();
		btntitle.SetToggleState("Enabled");
	}

	public void TitleScreen()
	{
		// Pauses the player, saves state and clears endlevel before loading scene index 0.
		Player._pState = Player.PlayerState.Pause;
		Player.SaveState();
		Player.endlevel = false;
		Application.LoadLevel(0);
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
