/*
 * Handles the yes/no buttons of the confirm panel for spending coins on upgrades and bonuses.
 * Start wires both buttons to one handler and loads the sound and the icon prefabs that bonus
 * purchases later show. The handler reads which key Player.UpgradeData holds to decide what is
 * being bought, charges coins through Player.SetMeters, updates the Player.StatsData counters,
 * then refreshes the upgrade list and closes the panel. Start must have run before any click,
 * since the handler uses what it loads.
 */
using UnityEngine;
using PreviewLabs;

public class DialogYesNo: MonoBehaviour {
	public UIButton btnYes;
	public UIButton btnNo;
	/// <summary>
	/// Played on each completed purchase; found by scene object name in Start.
	/// </summary>
	UnityEngine.AudioSource ching;
	GameObject health;
	GameObject minion;
	GameObject coins;
	GameObject defense;

    public DialogYesNo() {
    }
	void Start () {
		//setup the delegate to handle button clicks
		btnYes.AddValueChangedDelegate(MyDelegate);
		btnNo.AddValueChangedDelegate(MyDelegate);
		
		ching = GameObject.Find("Sound_ching").GetComponent<UnityEngine.AudioSource>();	
		
		health = (GameObject)Resources.Load("Health");		
		
		// Picks the minion bonus icon from the minion type current when this dialog starts; a
		// later change of type is not seen here.
		if(ButtonMinion.curMinionType == ButtonMinion.minionType.Bat){
			minion = (GameObject)Resources.Load("iconBat");
		}
		else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Rat){
			minion = (GameObject)Resources.Load("iconRat");
		}
		else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Skeleton){
			minion = (GameObject)Resources.Load("iconSkeleton");
		}
		else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Spider){
			minion = (GameObject)Resources.Load("iconSpider");
		}
		else if(ButtonMinion.curMinionType == ButtonMinion.minionType.DireWolf){
			minion = (GameObject)Resources.Load("iconWolf");
		}
		else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Wraith){
			minion = (GameObject)Resources.Load("iconWraith");
		}
		else if(ButtonMinion.curMinionType == ButtonMinion.minionType.Zombie){
			minion = (GameObject)Resources.Load("iconZombie");
		}
		coins = (GameObject)Resources.Load("Coin");
		defense = (GameObject)Resources.Load("Defense");
	}
	
	private void MyDelegate( IUIObject obj )
	{
		// Dialogs whose yes button name contains Buy take no action in this handler.
		if (btnYes.name.Contains("Buy")) {
		} else {
			UIPanel panel = GameObject.Find ("PanelConfirm").GetComponent <UIPanel> ();
			if (btnYes.controlState == UIButton.CONTROL_STATE.ACTIVE) {
			    // Snapshot of the three bonus counters taken before any of them is incremented, so
			    // the achievement checks below see the counts from before this purchase.
			    int[] count = new int[]{(int)Player.StatsData ["vegbonuscount"], 
	                (int)Player.StatsData ["coffinbonuscount"], (int)Player.StatsData ["minionbonuscount"]};
				// Only the first of these keys found in UpgradeData is acted on, in the order
				// Point, Premium, veggies, coffins, minions.
				if (Player.UpgradeData.ContainsKey ("Point")) {
					// A cost equal to the current coins is allowed; the cost is charged as a
					// negative change through SetMeters.
					if ((int)Player.UpgradeData ["Point"] <= Player.curCoins) {
						Player.totalBonusPoints ++;
						Player.SetMeters (-(int)Player.UpgradeData ["Point"], GameBoard.TileTypes.Coins, true);
						ching.Play ();
						Player.StatsData ["usedupgradepoints"] = (int)Player.StatsData ["usedupgradepoints"] + 1;
						Player.SaveState ();
					}
				} else if (Player.UpgradeData.ContainsKey ("Premium")) {
					Player.SetMeters (-(int)Player.UpgradeData ["Premium"], GameBoard.TileTypes.Coins, true);
					Player._premiumLvl = Player.PremiumContent.Upgrade_1;
					ching.Play ();				
				} else if (Player.UpgradeData.ContainsKey ("ListItemXVeggies")) {
					if ((int)Player.UpgradeData ["ListItemXVeggies"] <= Player.curCoins) {
						Player.SetMeters (-(int)Player.UpgradeData ["ListItemXVeggies"], GameBoard.TileTypes.Coins, true);
					    Player.MultiVeggies = 10;
					    ching.Play ();					
						Player.BonusPanel (health);
						Player.StatsData ["vegbonuscount"] = (int)Player.StatsData ["vegbonuscount"] + 1;
						// True only when all three counters were zero before this purchase, so the
						// first bonus of any kind earns it: with counts 0,0,0, buying veggies
						// makes vegbonuscount 1 and awards it, and a later purchase sees a 1 and
						// does not.
						if (count[0] == 0 && 
							count[0] == count[1] && 
						    count[1] == count[2]) {
							Achievements.Achievement ("bonus");
						}   
					}
				} else if (Player.UpgradeData.ContainsKey ("ListItemXCoffins")) {
					if ((int)Player.UpgradeData ["ListItemXCoffins"] <= Player.curCoins) {
						Player.SetMeters (-(int)Player.UpgradeData ["ListItemXCoffins"], GameBoard.TileTypes.Coins, true);
					    Player.MultiCoffins = 10;
					    ching.Play ();				
						Player.BonusPanel (defense);
						Player.StatsData ["coffinbonuscount"] = (int)Player.StatsData ["coffinbonuscount"] + 1;
						if (count[0] == 0 && 
							count[0] == count[1] && 
						    count[1] == count[2]) {
							Achievements.Achievement ("bonus");
						}   
					}
				} else if (Player.UpgradeData.ContainsKey ("ListItemXMinions")) {
					if ((int)Player.UpgradeData ["ListItemXMinions"] <= Player.curCoins) {
						Player.SetMeters (-(int)Player.UpgradeData ["ListItemXMinions"], GameBoard.TileTypes.Coins, true);
                        Player.MultiMinions = 10;
                        ching.Play ();					
						Player.BonusPanel (minion);
						Player.StatsData ["minionbonuscount"] = (int)Player.StatsData ["minionbonuscount"] + 1;
						if (count[0] == 0 && 
							count[0] == count[1] && 
						    count[1] == count[2]) {
							Achievements.Achievement ("bonus");
						}   
					}
				}
				// Runs after every yes click, whether or not coins were spent, refreshing the list
				// before the panel closes.
				UpgradeScrollList.CheckUpgradeList ();
				panel.Dismiss ();
			} else if (btnNo.controlState == UIButton.CONTROL_STATE.ACTIVE) {
				panel.Dismiss ();
			}	
		}
	}
	
	void Update () {
		
	}
}
