/*
 * Handles presses on the upgrade screen's up and down buttons, moving points between
 * Player.totalBonusPoints and three bonuses. It then redraws every upgrade text and grants
 * achievements. Which button was pressed is told only by its GameObject name.
 */
using UnityEngine;

public class UpgradeScript : MonoBehaviour
{
	public GameObject upgrade_button;
	// Use this for initialization
	void Start ()
	{
		IUIObject objInput = (IUIObject) GetComponent( typeof( IUIObject ) );
    	objInput.AddInputDelegate( MyDelegate );
		
	}
	
	void MyDelegate( ref POINTER_INFO ptr ) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
			// An up press spends one pool point if its bonus is below 3. The down checks below
			// refund one whenever their bonus is above 0, so each bonus stays from 0 to 3 and pool
			// plus bonuses never changes.
			if(Player.totalBonusPoints > 0) {
				if(upgrade_button.name == "btnBankUp" && Player.bonusCoins < 3) {
					Player.bonusCoins++;
					Player.totalBonusPoints--;
				}
				if(upgrade_button.name == "btnCryptUp" && Player.bonusDefense < 3) {
					Player.bonusDefense++;
					Player.totalBonusPoints--;
				}
				if(upgrade_button.name == "btnFarmUp" && Player.bonusHealth < 3) {
					Player.bonusHealth++;
					Player.totalBonusPoints--;
				}
			}
			if(Player.bonusCoins > 0 && upgrade_button.name == "btnBankDown") {
				Player.bonusCoins--;
				Player.totalBonusPoints++;
			}
			if(Player.bonusDefense > 0 && upgrade_button.name == "btnCryptDown") {
				Player.bonusDefense--;
				Player.totalBonusPoints++;
			}
			if(Player.bonusHealth > 0 && upgrade_button.name == "btnFarmDown") {
				Player.bonusHealth--;
				Player.totalBonusPoints++;
			}
			SpriteText txtfarm = GameObject.Find("TextFarm").GetComponent<SpriteText>();
			SpriteText txtbank = GameObject.Find("TextBank").GetComponent<SpriteText>();
			SpriteText txtcrypt = GameObject.Find("TextCrypt").GetComponent<SpriteText>();
			SpriteText txtpoints = GameObject.Find("TextPoints").GetComponent<SpriteText>();
			
			SpriteText txtfarmdesc = GameObject.Find("TextFarmDesc").GetComponent<SpriteText>();
			SpriteText txtbankdesc = GameObject.Find("TextBankDesc").GetComponent<SpriteText>();
			SpriteText txtcryptdesc = GameObject.Find("TextCryptDesc").GetComponent<SpriteText>();
			// Each bonus shows as a multiplier one above its level, so bonus 2 reads 3x.
			txtfarm.Text = string.Empty + (Player.bonusHealth+1) + "x";
			txtbank.Text = string.Empty + (Player.bonusCoins+1) + "x";
			txtcrypt.Text = string.Empty + (Player.bonusDefense+1) + "x";
			txtpoints.Text = "Total Upgrade Points: " + Player.totalBonusPoints;
			
			txtfarmdesc.Text = "Veggie Bonus: " + Player.bonusHealth + " of 3";
			txtbankdesc.Text = "Coin Bonus: " + Player.bonusCoins + " of 3";
			txtcryptdesc.Text = "Coffin Bonus: " + Player.bonusDefense + " of 3";
			
			// Fires when exactly one point has been spent, none are left and the stat is 1;
			// setting the stat to 2 stops a repeat.
			if((Player.bonusCoins + Player.bonusHealth + Player.bonusDefense == 1) && Player.totalBonusPoints == 0 && (int)Player.StatsData["usedupgradepoints"] == 1) {
				Achievements.Achievement("upgradepoint");
				Player.StatsData["usedupgradepoints"] = 2;
			}
			if(Player.bonusCoins == 1 || Player.bonusHealth == 1 || Player.bonusDefense == 1) {
				if((int)Player.StatsData["upgrade2x"] == 0) {
					Achievements.Achievement("upgrade2x");
					Player.StatsData["upgrade2x"] = 1;
				}
			}
			// All three bonuses at 3 means every multiplier reads 4x.
			if(Player.bonusCoins == 3 && Player.bonusHealth == 3 && Player.bonusDefense == 3) {
				if((int)Player.StatsData["upgrade4x"] == 0) {
					Achievements.Achievement("upgrade4x");
					Player.StatsData["upgrade4x"] = 1;
				}
			}
        }
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
}
