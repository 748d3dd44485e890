/*
 * Holds the player's progress in static fields shared with the rest of the scene: level, coins,
 * health, defense, minion count, bonus counters, a statistics table, and cached UI text objects.
 * Start copies the Inspector panels into statics, restores saved values, applies the premium
 * bonus, fills the displays and saves. SetMeters is called once per resolved match. It updates
 * stats and achievements by tile type, applies villager damage, advances the villagers and
 * refreshes the counters. Update turns a zero-health or Win state into the loss or victory panel
 * once per level. SetLevel and ResetLevel then start the next or repeated level and persist it
 * with SaveState.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// The instance fields are Inspector references that Start copies into private statics, so the
/// static methods can reach them. Static fields keep their values across scene loads, which is why
/// Start and SetLevel reset several of them explicitly.
/// </summary>
public class Player : MonoBehaviour {
	/* Scene states */
	public enum PlayerState {Empty, Playing, Win, Lose, Pause}
	/// <summary>
	/// Saved as an int under "_premiumLvl". CheckPremiumContent has a case only for Upgrade_1, so
	/// None and Upgrade_2 change nothing there.
	/// </summary>
	public enum PremiumContent {None, Upgrade_1, Upgrade_2}
	/* Player stats */
	public static UIProgressBar healthbar;
	public static UIProgressBar defensebar;
	public static SpriteText coincount;
	public static GameObject coincountobj;
	public static SpriteText healthcount;
	public static GameObject healthcountobj;
	public static SpriteText defensecount;
	public static GameObject defensecountobj;
	public static SpriteText healthcountback;
	public static SpriteText defensecountback;
	public static ButtonMinion btnMinion;
	public static SpriteText leveltext;
	public static SpriteText villagertext;
	public static GameObject villagertextobj;
	public static SpriteText farmtextdesc;
	public static SpriteText banktextdesc;
	public static SpriteText crypttextdesc;
	public static SpriteText farmtext;
	public static SpriteText banktext;
	public static SpriteText crypttext;
	public static SpriteText match;
	public static SpriteText scare;
	public static SpriteText totaltext;
	/// <summary>
	/// level is the level being played and highlevel the highest reached. Update compares the two
	/// to decide between the bonus and no-bonus victory panels.
	/// </summary>
	public static int level = 1;
	public static int highlevel = 1;
	/// <summary>
	/// It must match the literal 69 in the achievement switch in SetLevel.
	/// </summary>
	private static int _endLevel = 69;
	public static int currency = 0;
	public static int curCoins = 0;
	/// <summary>
	/// Coin total at the start of the current level. A restart through SetLevel(0) puts curCoins
	/// back to this value, so coins earned in a lost level are dropped.
	/// </summary>
	public static int beginCoins = 0;
	/// <summary>
	/// Clamped to 0..maxMinion by SetMeters and zeroed on every win and level start.
	/// </summary>
	public static int curMinion = 0;
	public static int curHealth = 0;
	public static int curDefense = 0;
	/// <summary>
	/// Number of attacking enemies, clamped to 0..25 in SetMeters. Enemy tiles lower it, and the
	/// damage step multiplies it by the villager type's value.
	/// </summary>
	public static int curEnemy = 0;
	/// <summary>
	/// Upper bound for the curCoins clamp in SetMeters.
	/// </summary>
	public static int maxCoins = 10000000;
	public static int maxMinion = 150;
	public static int maxHealth = 100;
	public static int maxDefense = 25;
	public static int curTurn = 0;
	/// <summary>
	/// Counted together with the three bonus levels in GetUpgradeCost.
	/// </summary>
	public static int totalBonusPoints = 0;
	/// <summary>
	/// Each bonus level is a multiplier minus one. SetMeters multiplies matched tiles by (bonus +
	/// 1), and the labels show it as "n of 3" and "(n+1)x".
	/// </summary>
	public static int bonusCoins = 0;
	public static int bonusDefense = 0;
	public static int bonusHealth = 0;
	public static int numTilesSelected = 0;
	public static Hashtable UpgradeData = new Hashtable();
	public static string PurchaseData = string.Empty;
	public static AudioSource attack;
	private static GameObject health;
	private static GameObject minion;
	private static GameObject coins;
	private static GameObject defense;
	public UIPanel bonuspanel;
	private static UIPanel _bonuspanel;
	public GameObject statsPanel;
	public GameObject instructPanel;
	private static GameObject _statsPanel;
	private static GameObject _instructPanel;
	public GameObject tipsPanel;
	private static GameObject _tipsPanel;
	public UIScrollList scrollstats;
	private static UIScrollList _scrollstats;
	public GameObject listitemprefab;
	private static GameObject _listitemprefab;
	/// <summary>
	/// Starts as Pause until Start sets Playing. While Pause, SetMeters skips the damage, clamping
	/// and villager-advance step.
	/// </summary>
	public static PlayerState _pState = PlayerState.Pause;
	public static PremiumContent _premiumLvl = PremiumContent.None;
	/// <summary>
	/// Guard that lets Update handle a win or loss only once; SetLevel clears it for the next
	/// level.
	/// </summary>
	public static bool endlevel = false;
	/// <summary>
	/// Incremented by PlayerNextLevel each time the final level is finished. While it is nonzero,
	/// Tip shows nothing and RestoreState grants no starting coins.
	/// </summary>
	public static int hasCompleted = 0;
	
	/* Bonus-specific Variables */
	public static int MultiCoffins = 0;
	/// <summary>
	/// Turns remaining for each bonus. DecrementActiveBonus lowers them, and while any is above
	/// zero Start shows that bonus icon.
	/// </summary>
	public static int MultiVeggies = 0;
	public static int MultiMinions  = 0;
	
	/* Statistics */
	public static Hashtable StatsData = new Hashtable();

	/* Other */
	private static AudioSource fireworkboom;
	/// <summary>
	/// Eight slots. Start fills the first four with the normal fireworks, and Update refills all
	/// eight with the end-game set when the final level is won.
	/// </summary>
	private static ParticleSystem[] fireworks = new ParticleSystem[8];


	// Use this for initialization
	void Start () {
		/* Setup fireworks */
		fireworks[0] = GameObject.Find("fireworksblue").GetComponent<ParticleSystem>();
		fireworks[1] = GameObject.Find("fireworksred").GetComponent<ParticleSystem>();
		fireworks[2] = GameObject.Find("fireworksgreen").GetComponent<ParticleSystem>();
		fireworks[3] = GameObject.Find("fireworkswhite").GetComponent<ParticleSystem>();
		fireworks[0].Stop();
		fireworks[1].Stop();
		fireworks[2].Stop();
		fireworks[3].Stop();
		fireworkboom = GameObject.Find("Sound_fireworks").GetComponent<AudioSource>();

		/* Stats */
		StatsData = iTween.Hash("coffinmatch", 0, "coinmatch", 0, "veggiematch", 0, "minionmatch", 0, "coinspent", 0, "defeatcount", 0, "damagecount", 0, "vegbonuscount", 0, "coffinbonuscount", 0, "minionbonuscount", 0, "usedupgradepoints", 0, "linecolorchange", 0, "visitstore", 0, "visitupgrades", 0, "visitstats", 0, "tilechainlength", 0, "upgrade2x", 0, "upgrade4x", 0);

		/* Setup Bonus Panel */
		_bonuspanel = bonuspanel;

		/* Setup Stats Panel */
		_statsPanel = statsPanel;

		/* Setup Tips Panel */
		_tipsPanel = tipsPanel;

		/* Setup Instructions Panel */
		_instructPanel = instructPanel;

		/* Setup Achievements */
		_scrollstats = scrollstats;
		_listitemprefab = listitemprefab;

		/* Load Saved Game Data */
		RestoreState();
		// These three are per-level values and are not part of the save, so they are zeroed on
		// every scene start.
		curEnemy = 0;
		curMinion = 0;
		curDefense = 0;
		// A new game forces level and caps back to their defaults and saves highlevel as 1,
		// overriding what RestoreState loaded. Coins, bonuses and statistics keep their restored
		// values.
		if(Global.gamestart == 1) {
			level = 1;
			highlevel = 1;
			maxHealth = 100;
			maxDefense = 25;
			PreviewLabs.PlayerPrefs.SetInt("highlevel", level);
			PreviewLabs.PlayerPrefs.Flush();
		}
		// The premium bonus is applied before beginCoins is captured, so its coins count as part
		// of this level's starting coins. Health then starts full.
		CheckPremiumContent();
		beginCoins = curCoins;
		curHealth = maxHealth;

		/* Setup Store */
		coincountobj = GameObject.Find("CoinText");
		coincount = coincountobj.GetComponent<SpriteText>();
		// "N0" adds group separators, for example 12,500. SetMeters removes the commas before
		// parsing this text back into a number.
		coincount.Text = string.Empty + curCoins.ToString("N0");

		/* Setup Upgrades */
		healthcountobj = GameObject.Find("TextHealthPer");
		healthcount = healthcountobj.GetComponent<SpriteText>();
		defensecountobj = GameObject.Find("TextDefensePer");
		defensecount = defensecountobj.GetComponent<SpriteText>();
		defensecountback = GameObject.Find("TextDefenseBack").GetComponent<SpriteText>();
		healthcountback = GameObject.Find("TextHealthBack").GetComponent<SpriteText>();
		// The front and back labels show the same "current/max" text.
		healthcount.Text = curHealth + "/" + maxHealth;
		defensecount.Text = curDefense + "/" + maxDefense;
		healthcountback.Text = curHealth + "/" + maxHealth;
		defensecountback.Text = curDefense + "/" + maxDefense;


		btnMinion = GameObject.Find("btnMinion").GetComponent<ButtonMinion>();

		/* Setup Level Display */
		leveltext = GameObject.Find("TextLvl").GetComponent<SpriteText>();
		leveltext.Text = "Level " + level;

		// The villager type must be set before its name is used in the label. The "<Type>s:
		// <count>" format is later parsed by stripping letters and colons.
		Villager.SetVillagerType();
		villagertextobj = GameObject.Find("TextVillager");
		villagertext = villagertextobj.GetComponent<SpriteText>();
		villagertext.Text = Villager.curVillagerType.ToString() + "s: " + Top_Panel.num_villagers;

		/* Setup BattleBar */
		btnMinion.NewLevel();
		Bars.SetBars();

		/* Attack Sound */
		attack = GameObject.Find("Sound_attack").GetComponent<AudioSource>();


		/* Setup Bonus Panel */
		farmtextdesc = GameObject.Find("TextFarmDesc").GetComponent<SpriteText>();
		banktextdesc = GameObject.Find("TextBankDesc").GetComponent<SpriteText>();
		crypttextdesc = GameObject.Find("TextCryptDesc").GetComponent<SpriteText>();
		farmtext = GameObject.Find("TextFarm").GetComponent<SpriteText>();
		banktext = GameObject.Find("TextBank").GetComponent<SpriteText>();
		crypttext = GameObject.Find("TextCrypt").GetComponent<SpriteText>();
		match = GameObject.Find("TextMatches").GetComponent<SpriteText>();
		scare = GameObject.Find("TextScareLvl").GetComponent<SpriteText>();
		totaltext = GameObject.Find("TextPoints").GetComponent<SpriteText>();
		totaltext.Text = "Total Upgrade Points: " + totalBonusPoints.ToString();
		farmtextdesc.Text = "Veggie Bonus: " + bonusHealth + " of 3";
		banktextdesc.Text = "Coin Bonus: " + bonusCoins + " of 3";
		crypttextdesc.Text = "Coffin Bonus: " + bonusDefense + " of 3";
		// Shown multiplier is bonus + 1. For example, bonusHealth 2 shows "3x", matching the count
		// * (bonusHealth + 1) used in SetMeters.
		farmtext.Text = (bonusHealth + 1) + "x";
		banktext.Text = (bonusCoins + 1) + "x";
		crypttext.Text = (bonusDefense + 1) + "x";
		match.Text = "Collect: " + curMinion + " / " + ButtonMinion.curNumFill;
		scare.Text = "Scare: " + ButtonMinion.curScareLvl;


		/* Setup Star Powers (Bonuses) */
		_pState = PlayerState.Playing;
		health = (GameObject)Resources.Load("Health");
		// The minion icon follows the current minion type. If no branch matches, the static keeps
		// whatever it held before.
		if(ButtonMinion.curMinionType == ButtonMinion.minionType.Bat) {
			minion = (GameObject)Resources.Load("iconBat");
		} else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Rat) {
			minion = (GameObject)Resources.Load("iconRat");
		} else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Skeleton) {
			minion = (GameObject)Resources.Load("iconSkeleton");
		} else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Spider) {
			minion = (GameObject)Resources.Load("iconSpider");
		} else if(ButtonMinion.curMinionType == ButtonMinion.minionType.DireWolf) {
			minion = (GameObject)Resources.Load("iconWolf");
		} else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Wraith) {
			minion = (GameObject)Resources.Load("iconWraith");
		} else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Zombie) {
			minion = (GameObject)Resources.Load("iconZombie");
		}

		coins = (GameObject)Resources.Load("Coin");
		defense = (GameObject)Resources.Load("Defense");
		// Only one bonus icon is shown, chosen in the order coffins, veggies, then minions.
		if(MultiCoffins > 0) { BonusPanel(defense); } 
		else if(MultiVeggies > 0) { BonusPanel(health); }
		else if(MultiMinions > 0) { BonusPanel(minion); }

		/* Setup Tips */
		Tip(level.ToString());
		
	
		/* Setup Statistics */
		StatsView();
		/* Save State */
		SaveState();
		/* Reset Tips. */
		Tips.ResetTips();
	}

	/// <summary>
	/// Flips the master volume between 0 and 1, so any other restored value, such as 0.5, goes to
	/// 0. The new value is saved and flushed at once.
	/// </summary>
	public void ToggleSound() {
		if(AudioListener.volume == 0)  {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		PreviewLabs.PlayerPrefs.SetFloat("volume", AudioListener.volume);
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	/// <summary>
	/// Shows a fixed tip text for a known id, but only below level 10 and only before the game has
	/// ever been completed. An unknown id leaves TIP empty, and nothing is shown.
	/// </summary>
	public static void Tip(string tipID) {
		//auto open tips until level 10
		if (Player.level < 10 && hasCompleted == 0) {
			string TIP = string.Empty;
			switch (tipID) {
				case "1": TIP = "Draw a path to match 3 or more";
						break;
				case "1a": TIP = "There is no timer.  Plan your strategy!";
						break;
				case "2": TIP = "Veggies restore health, Coffins provide defense";
						break;
				case "2a": TIP = "Here's +100 Coins - Visit the Store!";
						break;
				case "3": TIP = "Farmers advance after every turn";
						break;
				case "3a": TIP = "More Pitchforks appear as Farmers advance";
						break;
				default: break;
			}
			
			if (TIP.Length > 0) {
				var tippanel = GameObject.Find("PopupTips");
				var tiptext = GameObject.Find("TextTipPopup");
				tiptext.GetComponent<SpriteText> ().Text = TIP;
	
				// Ids "1" and "1a" place the tutorial line and the tips popup at fixed positions
				// with a zero-time MoveTo, which moves them immediately. Id "1" also opens the
				// intro panel. All other ids slide the popup in with BringIn.
				if (tipID == "1" || tipID == "1a") {
					if(tipID == "1") {
						iTween.MoveTo(GameObject.Find("TutLine"), new Vector3(-12f,24f,-7f), 0f);
						ShowIntro();
					} else {
						iTween.MoveTo(GameObject.Find("TutLine"), new Vector3(1000f,0f,15f), 0f);
					}
					iTween.MoveTo(tippanel, new Vector3(-100f, -270f, -12.5f), 0f);
				} else {
					tippanel.GetComponent<UIPanel>().BringIn();
				}
			}
		}
	}

    /// <summary>
    /// Removes any existing child named "bonustile" and instantiates tt just in front of the panel
    /// (z - 0.1). It gives the new tile the same name so the next call finds it, scales it to half
    /// size over one second and brings the panel in. This relies on _bonuspanel, which Start sets.
    /// </summary>
    public static void BonusPanel(GameObject tt) {
		//Destroy the current.
		foreach(Transform child in _bonuspanel.transform) {
			if(child.name == "bonustile") {
				Destroy(child.gameObject);
			}
		}
		
		GameObject bonus = (GameObject)Instantiate(tt, new Vector3(_bonuspanel.transform.position.x, _bonuspanel.transform.position.y, _bonuspanel.transform.position.z - 0.1f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
		bonus.name = "bonustile";
		bonus.transform.parent = _bonuspanel.transform;
		iTween.ScaleTo(bonus, new Vector3(0.5f, 0.5f, 0f), 1.0f);
		_bonuspanel.BringIn();
	}

	/// <summary>
	/// Cost grows with every upgrade level and point already held. For example, bonusCoins 1,
	/// bonusDefense 0, bonusHealth 2 and totalBonusPoints 1 give 4 upgrades, so the cost is 500 * 5
	/// = 2500.
	/// </summary>
	public static int GetUpgradeCost() {
		int totalupgrades = bonusCoins + bonusDefense + bonusHealth + totalBonusPoints;
		//500 = how much the current upgrade costs.
		return 500 * (totalupgrades + 1);
	}

	/// <summary>
	/// Moves from the intro panel to the tutorial panel; CloseTutorial dismisses the tutorial
	/// afterwards.
	/// </summary>
	public void CloseIntro() {
		var txtpanel = GameObject.Find("PanelIntro").GetComponent<UIPanel>();
		var intro = GameObject.Find("PanelTutorial").GetComponent<UIPanel>();
		txtpanel.Dismiss();
		intro.BringIn();
	}

    public static void ShowIntro() {
		var txtpanel = GameObject.Find("PanelIntro").GetComponent<UIPanel>();
		txtpanel.BringIn();
	}
	
	public void CloseTutorial() {
		var tutorialpanel = GameObject.Find("PanelTutorial").GetComponent<UIPanel>();
		tutorialpanel.Dismiss();
	}
	
	
    /* Determine premium level bonuses */
    public static void CheckPremiumContent() {
        switch (_premiumLvl) {
            case PremiumContent.Upgrade_1:
                curCoins = curCoins + 25;
                beginCoins = beginCoins + 25;
                curDefense = curDefense + 25;
                Bars.SetBars();
                break;
        }
    }
	

    /* Save State */
	public static void SaveState() {
		/* Player Data */
		PreviewLabs.PlayerPrefs.SetInt("level", level);
		PreviewLabs.PlayerPrefs.SetInt("highlevel", highlevel);
		PreviewLabs.PlayerPrefs.SetInt("curCoins", curCoins);
		PreviewLabs.PlayerPrefs.SetInt("maxHealth", maxHealth);
		PreviewLabs.PlayerPrefs.SetInt("maxDefense", maxDefense);
		PreviewLabs.PlayerPrefs.SetInt("totalBonusPoints", totalBonusPoints);
		PreviewLabs.PlayerPrefs.SetInt("bonusCoins", bonusCoins);
		PreviewLabs.PlayerPrefs.SetInt("bonusDefense", bonusDefense);
		PreviewLabs.PlayerPrefs.SetInt("bonusHealth", bonusHealth);
		PreviewLabs.PlayerPrefs.SetInt("multiCoffins", MultiCoffins);
		PreviewLabs.PlayerPrefs.SetInt("multiVeggies", MultiVeggies);
		PreviewLabs.PlayerPrefs.SetInt("multiMinions", MultiMinions);
		PreviewLabs.PlayerPrefs.SetInt("_premiumLvl", (int)_premiumLvl);
		PreviewLabs.PlayerPrefs.SetInt("linecolor", (int)GameBoard._curColor);
		PreviewLabs.PlayerPrefs.SetFloat("volume", AudioListener.volume);
		
		/* Statistics */
		PreviewLabs.PlayerPrefs.SetInt("coffinmatch", (int)StatsData["coffinmatch"]);
		PreviewLabs.PlayerPrefs.SetInt("coinmatch", (int)StatsData["coinmatch"]);
		PreviewLabs.PlayerPrefs.SetInt("veggiematch", (int)StatsData["veggiematch"]);
		PreviewLabs.PlayerPrefs.SetInt("minionmatch", (int)StatsData["minionmatch"]);
		PreviewLabs.PlayerPrefs.SetInt("coinspent", (int)StatsData["coinspent"]);
		PreviewLabs.PlayerPrefs.SetInt("defeatcount", (int)StatsData["defeatcount"]);
		PreviewLabs.PlayerPrefs.SetInt("damagecount", (int)StatsData["damagecount"]);
		PreviewLabs.PlayerPrefs.SetInt("vegbonuscount", (int)StatsData["vegbonuscount"]);
		PreviewLabs.PlayerPrefs.SetInt("coffinbonuscount", (int)StatsData["coffinbonuscount"]);
		PreviewLabs.PlayerPrefs.SetInt("minionbonuscount", (int)StatsData["minionbonuscount"]);
		PreviewLabs.PlayerPrefs.SetInt("usedupgradepoints", (int)StatsData["usedupgradepoints"]);
		PreviewLabs.PlayerPrefs.SetInt("linecolorchange", (int)StatsData["linecolorchange"]);
		PreviewLabs.PlayerPrefs.SetInt("visitstore", (int)StatsData["visitstore"]);
		PreviewLabs.PlayerPrefs.SetInt("visitupgrades", (int)StatsData["visitupgrades"]);
		PreviewLabs.PlayerPrefs.SetInt("visitstats", (int)StatsData["visitstats"]);
		PreviewLabs.PlayerPrefs.SetInt("tilechainlength", (int)StatsData["tilechainlength"]);
		PreviewLabs.PlayerPrefs.SetInt("upgrade2x", (int)StatsData["upgrade2x"]);
		PreviewLabs.PlayerPrefs.SetInt("upgrade4x", (int)StatsData["upgrade4x"]);

	    PreviewLabs.PlayerPrefs.Flush();
	}

    /* Clear State */
	public void ClearState() {
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.Flush();
	}

    /* Restore state */
	public static void RestoreState() {
		if (PreviewLabs.PlayerPrefs.HasKey("level")) {
			level = PreviewLabs.PlayerPrefs.GetInt("level", level);
			highlevel = PreviewLabs.PlayerPrefs.GetInt("highlevel", highlevel);
			maxHealth = PreviewLabs.PlayerPrefs.GetInt("maxHealth", maxHealth);
			maxDefense = PreviewLabs.PlayerPrefs.GetInt("maxDefense", maxDefense);
			curCoins = PreviewLabs.PlayerPrefs.GetInt("curCoins", curCoins);
			totalBonusPoints = PreviewLabs.PlayerPrefs.GetInt("totalBonusPoints", totalBonusPoints);
			bonusCoins = PreviewLabs.PlayerPrefs.GetInt("bonusCoins", bonusCoins);
			bonusDefense = PreviewLabs.PlayerPrefs.GetInt("bonusDefense", bonusDefense);
			bonusHealth = PreviewLabs.PlayerPrefs.GetInt("bonusHealth", bonusHealth);
			MultiCoffins = PreviewLabs.PlayerPrefs.GetInt("multiCoffins", MultiCoffins);
			MultiVeggies = PreviewLabs.PlayerPrefs.GetInt("multiVeggies", MultiVeggies);
			MultiMinions = PreviewLabs.PlayerPrefs.GetInt("multiMinions", MultiMinions);
			
			AudioListener.volume = PreviewLabs.PlayerPrefs.GetFloat("volume", AudioListener.volume);
			
			// The saved ints are cast back to their enums. The line color is applied right after
			// it is restored.
			_premiumLvl = (PremiumContent)PreviewLabs.PlayerPrefs.GetInt("_premiumLvl", (int)_premiumLvl);
			GameBoard._curColor = (GameBoard.ColorLine)PreviewLabs.PlayerPrefs.GetInt("linecolor", (int)GameBoard._curColor);
			GameBoard.SetLineColor();
			
			
			StatsData["coffinmatch"] = PreviewLabs.PlayerPrefs.GetInt("coffinmatch", (int)StatsData["coffinmatch"]);
			StatsData["coinmatch"] = PreviewLabs.PlayerPrefs.GetInt("coinmatch", (int)StatsData["coinmatch"]);
			StatsData["veggiematch"] = PreviewLabs.PlayerPrefs.GetInt("veggiematch", (int)StatsData["veggiematch"]);
			StatsData["minionmatch"] = PreviewLabs.PlayerPrefs.GetInt("minionmatch", (int)StatsData["minionmatch"]);
			StatsData["coinspent"] = PreviewLabs.PlayerPrefs.GetInt("coinspent", (int)StatsData["coinspent"]);
			StatsData["defeatcount"] = PreviewLabs.PlayerPrefs.GetInt("defeatcount", (int)StatsData["defeatcount"]);
			StatsData["damagecount"] = PreviewLabs.PlayerPrefs.GetInt("damagecount", (int)StatsData["damagecount"]);
			StatsData["vegbonuscount"] = PreviewLabs.PlayerPrefs.GetInt("vegbonuscount", (int)StatsData["vegbonuscount"]);
			StatsData["coffinbonuscount"] = PreviewLabs.PlayerPrefs.GetInt("coffinbonuscount", (int)StatsData["coffinbonuscount"]);
			StatsData["minionbonuscount"] = PreviewLabs.PlayerPrefs.GetInt("minionbonuscount", (int)StatsData["minionbonuscount"]);
			StatsData["usedupgradepoints"] = PreviewLabs.PlayerPrefs.GetInt("usedupgradepoints", (int)StatsData["usedupgradepoints"]);
			StatsData["linecolorchange"] = PreviewLabs.PlayerPrefs.GetInt("linecolorchange", (int)StatsData["linecolorchange"]);
			StatsData["visitstore"] = PreviewLabs.PlayerPrefs.GetInt("visitstore", (int)StatsData["visitstore"]);
			StatsData["visitupgrades"] = PreviewLabs.PlayerPrefs.GetInt("visitupgrades", (int)StatsData["visitupgrades"]);
			StatsData["visitstats"] = PreviewLabs.PlayerPrefs.GetInt("visitstats", (int)StatsData["visitstats"]);
			StatsData["tilechainlength"] = PreviewLabs.PlayerPrefs.GetInt("tilechainlength", (int)StatsData["tilechainlength"]);
			StatsData["upgrade2x"] = PreviewLabs.PlayerPrefs.GetInt("upgrade2x", (int)StatsData["upgrade2x"]);
			StatsData["upgrade4x"] = PreviewLabs.PlayerPrefs.GetInt("upgrade4x", (int)StatsData["upgrade4x"]);
		} else {
			// With no save, at level 1 of a game never completed, paid builds start with 1000
			// coins; other builds keep their current coins.
			if (level == 1 && hasCompleted == 0) {
				/* if nothing saved and start game, paid versions get 1000 coins */
				if(Global._currentVersion == Global.BuildVersion.AmazonDroidPaid ||
					Global._currentVersion == Global.BuildVersion.AndroidPaid ||
					Global._currentVersion == Global.BuildVersion.iOSPaid) {
					
					curCoins = 1000;
				}
			}
		}
	}
	

    // Update Stats panel list
	public static void StatsView() {
		_scrollstats.ClearList(true);
		string[] stats = {"level", "coffinmatch", "coinmatch", "veggiematch", "minionmatch", "coinspent", "defeatcount", "damagecount", "vegbonuscount", "coffinbonuscount", "minionbonuscount", "tilechainlength"};
		foreach(string stat in stats) {
			string disptext = string.Empty;
			switch(stat) {
				case "level": disptext = "Level";
					break;
				case "coffinmatch": disptext = "Coffins Matched"; 
					break;
				case "coinmatch": disptext = "Coins Matched";
					break;
				case "veggiematch": disptext = "Veggies Matched";
					break;
				case "minionmatch": disptext = "Allies Matched";
					break;
				case "coinspent": disptext = "Coins Spent";
					break;
				case "defeatcount": disptext = "Times Defeated";
					break;
				case "damagecount": disptext = "Total Damage Received";
					break;
				case "vegbonuscount": disptext = "Veggie Bonuses Bought";
					break;
				case "coffinbonuscount": disptext = "Coffin Bonuses Bought";
					break;
				case "minionbonuscount": disptext = "Ally Bonuses Bought";
					break;
				case "tilechainlength": disptext = "Longest Match Chain";
					break;
				default: disptext = string.Empty;
					break;
			}
			
			if(disptext.Length > 0) {
				UIListItem item = _scrollstats.CreateItem(_listitemprefab) as UIListItem;
				foreach(Transform child in item.transform) {
					if(child.name == "TextStatName") { //Text Object for Stat Name
						var statName = child.GetComponent<SpriteText>();
						statName.Text = disptext;
					} else if (child.name == "TextStatValue") {//Text Object for Stat Value
						var statVal = child.GetComponent<SpriteText>();
						statVal.alignment = SpriteText.Alignment_Type.Right;
						statVal.anchor = SpriteText.Anchor_Pos.Middle_Right;
						if (disptext == "Level") {
							statVal.Text = "" + level;
						} else {
							statVal.Text = "" + StatsData[stat];
						}
						// Each row is newly created, so this 15-unit shift is applied once per
						// row, not added up across rebuilds.
						statVal.transform.position += new Vector3(15f, 0.0f, 0.0f);
					}
				}			
			}
		}
	}
	
	/// <summary>
	/// The first visit fires the achievement and sets the flag to 1, so it fires only once; the
	/// flag is saved on the next SaveState. The list is rebuilt before the panel slides in.
	/// </summary>
	public void PopupStats() {
		if((int)StatsData["visitstats"] == 0) {
			Achievements.Achievement("visitstats"); 
			StatsData["visitstats"] = 1;
		}
		StatsView();
		iTween.MoveTo(_statsPanel, new Vector3(0f, 0f, -14.5f), 1f);
	}
	
	/// <summary>
	/// Popups slide to z -14.5 at the origin over one second, and the matching Close methods slide
	/// them back to x = 1000.
	/// </summary>
	public void PopupInstructions() {
		iTween.MoveTo(_instructPanel, new Vector3(0f, 0f, -14.5f), 1f);
	}

	public void PopupTips() {
		iTween.MoveTo(_tipsPanel, new Vector3(0f, 0f, -14.5f), 1f);
	}
	public void PopupInstructionsClose() {
		iTween.MoveTo(_instructPanel, new Vector3(1000f, 0f, 0f), 1f);
	}

	public void PopupStatsClose() {
		iTween.MoveTo(_statsPanel, new Vector3(1000f, 0f, 0f), 1f);
	}

	public void PopupTipsClose() {
		iTween.MoveTo(_tipsPanel, new Vector3(1000f, 0f, 0f), 1f);
	}
	
	public void PopupAchievements() {
	}
	
	/// <summary>
	/// Only sets the state. Update shows the victory panel on its next frame.
	/// </summary>
	public static void WinLevel() {
		_pState = PlayerState.Win;
	}
	
	/// <summary>
	/// Returns 1 while any bonus still has turns left, otherwise 0.
	/// </summary>
	public static int GetActiveBonus() {
		if ((MultiVeggies > 0) || (MultiMinions > 0) || (MultiCoffins > 0)) {
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Each counter drops by one, held in 0..10. The bonus panel is dismissed only when all three
	/// reach zero; for example, veggies 1, minions 0 and coffins 0 become all zero and the panel
	/// closes.
	/// </summary>
	public static void DecrementActiveBonus() {
		MultiVeggies = Mathf.Clamp((MultiVeggies - 1), 0, 10);
		MultiMinions = Mathf.Clamp((MultiMinions - 1), 0, 10);
		MultiCoffins = Mathf.Clamp((MultiCoffins - 1), 0, 10);
		// show or hide the bonus panel
		if ((MultiVeggies <= 0) && (MultiMinions <= 0) && (MultiCoffins <= 0)) {
			UIPanel panel = GameObject.Find("PanelBonus").GetComponent<UIPanel>();
			panel.Dismiss();
		}
	}

	/// <summary>
	/// Reads the shown count by stripping letters and colons from the label, so "&lt;Type&gt;s: 12"
	/// leaves " 12", which int.Parse accepts. It then tweens from that count to
	/// Top_Panel.num_villagers over 0.5 s, with iTween calling VillagerUpdate on the label object
	/// each step.
	/// </summary>
	public static void SetVillagerText() {
		int from = int.Parse(Regex.Replace(villagertext.Text, @"[a-zA-Z:]", string.Empty));
		Hashtable updateVillagerValue = iTween.Hash("from", from, "to", Top_Panel.num_villagers, "time", 0.5f, "onupdate", "VillagerUpdate", "onupdatetarget", villagertextobj);
		iTween.ValueTo (villagertextobj, updateVillagerValue);
	}
	
	private void Awake () { }
	
	/// <summary>
	/// Overloads default ignoreBonus and ignoreIAP to false.
	/// </summary>
	public static void SetMeters(int count, GameBoard.TileTypes tiletype) {
		SetMeters(count, tiletype, false, false);
	}
	
	public static void SetMeters(int count, GameBoard.TileTypes tiletype, bool ignorebonus) {
		SetMeters(count, tiletype, ignorebonus, false);
	}
	
	/// <summary>
	/// count is signed. Coin tiles with a positive count add to the coinmatch stat, and a negative
	/// count adds |count| to coinspent; ignoreIAP skips both stat updates. The balance adds the raw
	/// count when ignoreBonus is set and count * (bonusCoins + 1) otherwise, clamped to
	/// 0..maxCoins. For example, count 5 with bonusCoins 2 adds 15.
	/// </summary>
	public static void SetMeters(int count, GameBoard.TileTypes tiletype, bool ignoreBonus, bool ignoreIAP) {
		/* Determine what gets changed by tile type and count */
		if (tiletype == GameBoard.TileTypes.Coins) {
			if (count > 0 && !ignoreIAP) {
				int last = (int)StatsData["coinmatch"];
				StatsData["coinmatch"] = (int)StatsData["coinmatch"] + count; //update current stat
				// Each achievement fires only when this update crosses its threshold. For example,
				// last 990 plus 20 gives 1010, which fires "1000coins" once, and later matches do
				// not fire it again.
				if((int)StatsData["coinmatch"] >= 1000 && last < 1000) { Achievements.Achievement("1000coins"); }
				if((int)StatsData["coinmatch"] >= 2500 && last < 2500) { Achievements.Achievement("2500coins"); }
				if((int)StatsData["coinmatch"] >= 5000 && last < 5000) { Achievements.Achievement("5000coins"); }
				if((int)StatsData["coinmatch"] >= 10000 && last < 10000) { Achievements.Achievement("10000coins"); }
			} else if (count < 0 && !ignoreIAP) {
				int last = (int)StatsData["coinspent"];
				StatsData["coinspent"] = (int)StatsData["coinspent"] + Mathf.Abs(count);
				if((int)StatsData["coinspent"] >= 1000 && last < 1000) { Achievements.Achievement("1000coinsspent"); }
				if((int)StatsData["coinspent"] >= 2500 && last < 2500) { Achievements.Achievement("2500coinsspent"); }
				if((int)StatsData["coinspent"] >= 5000 && last < 5000) { Achievements.Achievement("5000coinsspent"); }
				if((int)StatsData["coinspent"] >= 10000 && last < 10000) { Achievements.Achievement("10000coinsspent"); }
				if((int)StatsData["coinspent"] >= 20000 && last < 20000) { Achievements.Achievement("20000coinsspent"); }
				if((int)StatsData["coinspent"] >= 30000 && last < 30000) { Achievements.Achievement("30000coinsspent"); }
			}
			
			if (ignoreBonus) {
				curCoins = Mathf.Clamp((curCoins + count), 0, (maxCoins));
			} else {
				curCoins = Mathf.Clamp((curCoins + (count * (bonusCoins + 1))), 0, (maxCoins));
			}
		} else if (tiletype == GameBoard.TileTypes.Enemy) {
			if (count > 0) {
				int last = (int)StatsData["damagecount"];
				StatsData["damagecount"] = (int)StatsData["damagecount"] + count;
				if((int)StatsData["damagecount"] >= 1000 && last < 1000) { Achievements.Achievement("1000damage"); }
				if((int)StatsData["damagecount"] >= 2500 && last < 2500) { Achievements.Achievement("2500damage"); }
				if((int)StatsData["damagecount"] >= 5000 && last < 5000) { Achievements.Achievement("5000damage"); }
			}
			// A positive count removes that many enemies and a negative count adds them, always
			// held in 0..25.
			curEnemy = Mathf.Clamp((curEnemy - count), 0, 25);
		} else if (tiletype == GameBoard.TileTypes.Health) {
			if (count > 0) {
				int last = (int)StatsData["veggiematch"];
				StatsData["veggiematch"] = (int)StatsData["veggiematch"] + count;
				if((int)StatsData["veggiematch"] >= 1000 && last < 1000) { Achievements.Achievement("1000veggies"); }
				if((int)StatsData["veggiematch"] >= 2500 && last < 2500) { Achievements.Achievement("2500veggies"); }
				if((int)StatsData["veggiematch"] >= 5000 && last < 5000) { Achievements.Achievement("5000veggies"); }
				if((int)StatsData["veggiematch"] >= 10000 && last < 10000) { Achievements.Achievement("10000veggies"); }
			}

			if(MultiVeggies > 0) {
				// Health and defense gains are multiplied by their bonus level and left unclamped
				// here; the clamp after the damage step bounds them.
				curHealth = curHealth + (count * (bonusHealth + 1));
			} else {
				curHealth = curHealth + (count * (bonusHealth + 1));
			}
		} else if (tiletype == GameBoard.TileTypes.Defense) {
			if (count > 0) {
				int last = (int)StatsData["coffinmatch"];
				StatsData["coffinmatch"] = (int)StatsData["coffinmatch"] + count;
				if((int)StatsData["coffinmatch"] >= 1000 && last < 1000) { Achievements.Achievement("1000coffins"); }
				if((int)StatsData["coffinmatch"] >= 2500 && last < 2500) { Achievements.Achievement("2500coffins"); }
				if((int)StatsData["coffinmatch"] >= 5000 && last < 5000) { Achievements.Achievement("5000coffins"); }
				if((int)StatsData["coffinmatch"] >= 10000 && last < 10000) { Achievements.Achievement("10000coffins"); }
			}
			if(MultiCoffins > 0) {
				curDefense = curDefense + (count * (bonusDefense + 1));
			} else {
				curDefense = curDefense + (count * (bonusDefense + 1));
			}
		} else if (tiletype == GameBoard.TileTypes.Minion) {
			if (count > 0) {
				int last = (int)StatsData["minionmatch"];
				StatsData["minionmatch"] = (int)StatsData["minionmatch"] + count;
				if((int)StatsData["minionmatch"] >= 1000 && last < 1000) { Achievements.Achievement("1000minions"); }
				if((int)StatsData["minionmatch"] >= 2500 && last < 2500) { Achievements.Achievement("2500minions"); }
				if((int)StatsData["minionmatch"] >= 5000 && last < 5000) { Achievements.Achievement("5000minions"); }
				if((int)StatsData["minionmatch"] >= 10000 && last < 10000) { Achievements.Achievement("10000minions"); }
			}
			if(MultiMinions > 0) {
				// The minion count is clamped to 0..maxMinion before the button checks readiness.
				// Any positive match makes villagers run away.
				curMinion = Mathf.Clamp((curMinion + count), 0, (maxMinion));
			} else {
				curMinion = Mathf.Clamp((curMinion + count), 0, (maxMinion));
			}
			btnMinion.CheckMinionReady();
			if (count > 0) {
				Top_Panel.VillagersRunAway(1);
			}
		} else if (tiletype == GameBoard.TileTypes.Empty) { }
		
		/* Check if there are enemies left.  If yes, take hit! */
		if(_pState != PlayerState.Pause) {
			if(tiletype == GameBoard.TileTypes.Minion && count < -1) { }
			else if(curEnemy > 0 && tiletype != GameBoard.TileTypes.Enemy) {
				int dmg = curDefense;
				if(curDefense > 0) {
					curDefense = Mathf.Clamp((curDefense - (curEnemy * Villager.curVillagerType.GetHashCode())), 0, (maxDefense));
				}
				int final_dmg = (curEnemy * Villager.curVillagerType.GetHashCode()) - dmg;
				if(final_dmg > 0)
					curHealth = Mathf.Clamp(curHealth - final_dmg, 0, (maxHealth));
				attack.Play();
			}

			
			/* Keep meter within 0 and max */
			curDefense = Mathf.Clamp(curDefense, 0, (maxDefense));
			curHealth = Mathf.Clamp(curHealth, 0, (maxHealth));
	
	
			/* Villagers go forward one step */
			for(int i = 0; i < Top_Panel.lvlnumvillagers; ++i) {
				GameObject v = Top_Panel.villagers[i];
				if(v != null) {
					Villager newvil = v.GetComponent<Villager>();
					newvil.SetEndpoint(v.transform.position.x + newvil.GetRandomSpeed());				
					newvil.MoveCloser();
					GameBoard.SetEnemyChance(v.transform.position.x);
				}
			}
		}
		
		/* Update Store */
		Hashtable newCoinValue = iTween.Hash("from", int.Parse(coincount.Text.Replace(",", string.Empty)), "to", curCoins, "time", 0.5f, "onupdate", "CoinUpdate", "onupdatetarget", coincountobj);
		iTween.ValueTo (coincountobj, newCoinValue);
		
		/* Update Villagers Remaining */
		int from = int.Parse(Regex.Replace(villagertext.Text, @"[a-zA-Z:]", string.Empty));
		Hashtable updateVillagerValue = iTween.Hash("from", from, "to", Top_Panel.num_villagers, "time", 0.5f, "onupdate", "VillagerUpdate", "onupdatetarget", villagertextobj);
		iTween.ValueTo (villagertextobj, updateVillagerValue);
		
		
		healthcount.Text = curHealth + "/" + maxHealth;
		defensecount.Text = curDefense + "/" + maxDefense;
		healthcountback.Text = curHealth + "/" + maxHealth;
		defensecountback.Text = curDefense + "/" + maxDefense;
		
		
		/* Update Bars */
		Bars.SetBars();
		// Counts every SetMeters call, paused or not.
		curTurn++;
		

		/* Update Bonus Stats */
		totaltext.Text = "Total Upgrade Points: " + totalBonusPoints.ToString();
		farmtextdesc.Text = "Veggie Bonus: " + bonusHealth + " of 3";
		banktextdesc.Text = "Coin Bonus: " + bonusCoins + " of 3";
		crypttextdesc.Text = "Coffin Bonus: " + bonusDefense + " of 3";
		farmtext.Text = (bonusHealth + 1) + "x";
		banktext.Text = (bonusCoins + 1) + "x";
		crypttext.Text = (bonusDefense + 1) + "x";
		
		match.Text = "Collect: " + curMinion + " / " + ButtonMinion.curNumFill;
		scare.Text = "Scare: " + ButtonMinion.curScareLvl;
	}
	
	/// <summary>
	/// Checks for a loss before a win. A health of 0 or below opens the loss panel once and pauses,
	/// and since endlevel is then set, a Win in the same frame is ignored until the next level.
	/// </summary>
	void Update () {
		/* Check for Failure */
		if(curHealth <= 0 && !endlevel) {
			endlevel = true;
			_pState = PlayerState.Pause;
			GameObject coinLoss = GameObject.Find("txtCoinLoss");
			coinLoss.GetComponent<SpriteText>().Text = "No coins were collected this round.";
			Loss.OpenPanel();
		}
		
		if (_pState == PlayerState.Win && !endlevel) {
			endlevel = true;
			_pState = PlayerState.Pause;
			btnMinion.GetComponent<UIStateToggleBtn>().SetToggleState("Disabled");
			curMinion = 0;
			// A win on a new highest level gets the bonus panel; a win on a replayed lower level
			// opens the no-bonus panel. Winning the final level swaps all eight slots to the
			// end-game fireworks, so the later Stop calls in SetLevel act on those.
			if (level == highlevel) {
				if (level >= _endLevel) {//You beat the final level
					Victory.OpenEndPanel();
					fireworks[0] = GameObject.Find("endfireworksblue").GetComponent<ParticleSystem>();
					fireworks[1] = GameObject.Find("endfireworksred").GetComponent<ParticleSystem>();
					fireworks[2] = GameObject.Find("endfireworksgreen").GetComponent<ParticleSystem>();
					fireworks[3] = GameObject.Find("endfireworkswhite").GetComponent<ParticleSystem>();
					fireworks[4] = GameObject.Find("endfireworksblue2").GetComponent<ParticleSystem>();
					fireworks[5] = GameObject.Find("endfireworksred2").GetComponent<ParticleSystem>();
					fireworks[6] = GameObject.Find("endfireworksgreen2").GetComponent<ParticleSystem>();
					fireworks[7] = GameObject.Find("endfireworkswhite2").GetComponent<ParticleSystem>();
					fireworks[0].Play();
					fireworks[1].Play();
					fireworks[2].Play();
					fireworks[3].Play();
					fireworks[4].Play();
					fireworks[5].Play();
					fireworks[6].Play();
					fireworks[7].Play();
					fireworkboom.Play();
				} else { //You are progressing as normal
					Victory.OpenPanel();
					fireworks[0].Play();
					fireworks[1].Play();
					fireworks[2].Play();
					fireworks[3].Play();
					fireworkboom.Play();
				}
			} else { //Repeat Level, no bonus given.
				Victory.OpenPanelNoBonus();
				fireworks[0].Play();
				fireworks[1].Play();
				fireworks[2].Play();
				fireworks[3].Play();
				fireworkboom.Play();
			}
		}
	}
	
	/// <summary>
	/// lvl 0 restarts the current level; any other value moves to lvl and raises highlevel if
	/// needed. Either way, fireworks stop, health is refilled, and minions and defense are zeroed.
	/// </summary>
	public static void SetLevel(int lvl) {
		if(lvl != 0) {
			level = lvl;
			if(highlevel < lvl) {
				highlevel = lvl;
			}
			// Asks the EtceteraAndroid plugin for a rating prompt on every level change, with the
			// store link picked by the build version's enum value.
			EtceteraAndroid.askForReview(2, 1, 1, "Please Rate Villagers Vs. Vampire!", "If you're enjoying Villagers Vs. Vampire, please give it a rating.  Your feedback is appreciated!", Global.AppURLs[Global._currentVersion.GetHashCode()], true);
		}
		fireworks[0].Stop();
		fireworks[1].Stop();
		fireworks[2].Stop();
		fireworks[3].Stop();
		fireworkboom.Stop();
		curHealth = maxHealth;
		curMinion = 0;
		curDefense = 0;

		// RestoreState reloads the last saved progress before the defeat counter is raised, so the
		// increment builds on the saved count. Bonuses are removed, and coins return to
		// beginCoins.
		if(lvl == 0) { //it's a restart so reset values (use save if one exists)
			RestoreState();
			/* Increment Defeat Counter */
			int last = (int)StatsData["defeatcount"];
			StatsData["defeatcount"] = (int)StatsData["defeatcount"] + 1;
			if((int)StatsData["defeatcount"] >= 1 && last < 1) { Achievements.Achievement("defeat"); }
			if((int)StatsData["defeatcount"] >= 10 && last < 10) { Achievements.Achievement("defeat10"); }
			if((int)StatsData["defeatcount"] >= 20 && last < 20) { Achievements.Achievement("defeat20"); }
			/* Remove bonuses */
			MultiCoffins = 0;
			MultiMinions = 0;
			MultiVeggies = 0;
			UIPanel panel = GameObject.Find("PanelBonus").GetComponent<UIPanel>();
			panel.Dismiss();
				
			Coins.coincount.Text = string.Empty + beginCoins.ToString("N0");
			coincount.Text = string.Empty + beginCoins.ToString("N0");
			curCoins = beginCoins;
		} else { //reached next level
			Coins.coincount.Text = string.Empty + curCoins.ToString("N0");
			coincount.Text = string.Empty + curCoins.ToString("N0");
			beginCoins = curCoins;
		}
		
		// Runs after beginCoins is set, so the Upgrade_1 coins are added to both totals and
		// survive a restart.
		CheckPremiumContent();
		Coins.coincount.Text = string.Empty + curCoins.ToString("N0");
		coincount.Text = string.Empty + curCoins.ToString("N0");
		btnMinion.GetComponent<UIStateToggleBtn>().controlIsEnabled = false;
		Villager.SetVillagerType();
		leveltext.Text = "Level " + level;
		// Villagers for the level must exist before the label reads Top_Panel.num_villagers.
		Top_Panel.CreateVillagersForLevel(level);
		villagertext.Text = Villager.curVillagerType.ToString() + "s: " + Top_Panel.num_villagers.ToString();
		healthcount.Text = curHealth + "/" + maxHealth;
		defensecount.Text = curDefense + "/" + maxDefense;
		healthcountback.Text = curHealth + "/" + maxHealth;
		defensecountback.Text = curDefense + "/" + maxDefense;
		curEnemy = 0;
		GameBoard.ResetBoard();
		Bars.SetBars();
		endlevel=false;
		
		btnMinion.NewLevel();
		match.Text = "Collect: " + curMinion + " / " + ButtonMinion.curNumFill;
		scare.Text = "Scare: " + ButtonMinion.curScareLvl;
		_pState = PlayerState.Playing;
		
		// Every tenth level pauses and shows the new-enemy panel. It places copies of an enemy
		// tile, the villager prefab (indexed by type value minus 1) and an ally tile at offsets
		// from the panel. Their Tile components are removed, and the minion button is greyed.
		if(level % 10 == 0) {
			_pState = PlayerState.Pause;
			UIPanel intro = GameObject.Find("PanelNewEnemy").GetComponent<UIPanel>();
			GameObject attacktile = (GameObject)Instantiate (GameBoard.SetTile(GameBoard.TileTypes.Enemy), new Vector3(intro.transform.position.x - 215f, intro.transform.position.y - 30f, intro.transform.position.z - 0.1f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
			attacktile.name = "newattacktile";
			attacktile.transform.parent = intro.transform;
			GameObject enemy = (GameObject)Instantiate (Top_Panel.enemy_villagers[Villager.curVillagerType.GetHashCode() - 1], new Vector3(intro.transform.position.x - 215f, intro.transform.position.y + 100f, intro.transform.position.z - 0.1f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
			iTween.ScaleTo(enemy, new Vector3(2f, 2f, 0f), 1.0f);
			enemy.name = "newenemytile";
			enemy.transform.parent = intro.transform;
			GameObject ally = (GameObject)Instantiate (GameBoard.SetTile(GameBoard.TileTypes.Minion), new Vector3(intro.transform.position.x - 215f, intro.transform.position.y - 230f, intro.transform.position.z - 9.8f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
			ally.name = "newally";
			ally.transform.parent = intro.transform;
			SpriteText txtdmg = GameObject.Find("txtNewDmg").GetComponent<SpriteText>();
			SpriteText txtenemy = GameObject.Find("txtNewEnemy").GetComponent<SpriteText>();
			SpriteText txtminion = GameObject.Find("txtNewMinion").GetComponent<SpriteText>();
			txtdmg.Text = "New Attack:" + System.Environment.NewLine + Villager.curVillagerType.GetHashCode() + " Damage each!";
			txtenemy.Text = "New Enemy:" + System.Environment.NewLine + Villager.curVillagerType.ToString() + "!";
			if(ButtonMinion.curMinionType == ButtonMinion.minionType.DireWolf) {
				txtminion.Text = "New Ally: " + System.Environment.NewLine + " Direwolves!";
			} else {
				txtminion.Text = "New Ally:  " + System.Environment.NewLine + ButtonMinion.curMinionType.ToString() + "s!";
			}
			Destroy(attacktile.GetComponent<Tile>());
			Destroy(ally.GetComponent<Tile>());
			btnMinion.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		
			intro.BringIn();
		}
		
		/* Setup Tips */
		Tips.ResetTips();
		Tip(level.ToString());
		
		
		/* Setup Statistics */
		StatsView();
		
		/* Save State */
		SaveState();
		
		// Uses level rather than lvl, so these also fire when a milestone level is restarted.
		switch (level) {
			case 10: Achievements.Achievement("lvl10"); break;
			case 20: Achievements.Achievement("lvl20"); break;
			case 30: Achievements.Achievement("lvl30"); break;
			case 40: Achievements.Achievement("lvl40"); break;
			case 50: Achievements.Achievement("lvl50"); break;
			case 60: Achievements.Achievement("lvl60"); break;
			case 69: Achievements.Achievement("GameDone"); break;
		}
	}


	/* Increment or reset hasCompleted variable */
	public static int PlayerNextLevel() {
		if(level == _endLevel) {
			hasCompleted++; //Game has been completed
			return 1;
		} else { //They haven't completed the game yet, but have made it to a later level.
			return(level+1);
		}
	}
	
	/// <summary>
	/// Pauses, destroys every object tagged Villager or Minion, empties the villager slots, then
	/// starts the level through SetLevel.
	/// </summary>
	public static void ResetLevel(int lvl) {
		_pState = PlayerState.Pause;
		GameObject[] vils = GameObject.FindGameObjectsWithTag("Villager");
		foreach(GameObject v in vils) {
			DestroyObject(v);
		}
		// Destroy takes effect at the end of the frame, so the slots are emptied here for
		// CreateVillagersForLevel to fill them again.
		System.Array.Clear(Top_Panel.villagers, 0, Top_Panel.villagers.Length);
		GameObject[] mins = GameObject.FindGameObjectsWithTag("Minion");
		foreach(GameObject m in mins) {
			DestroyObject(m);
		}
		SetLevel(lvl);
	}
	
	public void ExitGame() {
		Application.Quit();
	}
	
	/// <summary>
	/// Loads the first scene in the build. The static fields keep their values, and Start resets
	/// only part of them.
	/// </summary>
	public void TitleScreen() {
		Application.LoadLevel(0);
	}
	
}
