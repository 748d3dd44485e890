/*
 * Exercises the pause menu and its tabs: upgrade shop prices and whether each row can be tapped,
 * purchase confirmation, coin-bought bonuses, the premium line colours, moving upgrade points, the
 * stats popup, and the main panel's sound, popups, title and exit. MenuTab_close toggles the menu
 * and pauses play while it is open. Coins and bonus counts are often set directly on Player and a
 * tab is then tapped, so the rows are redrawn from the new values.
 */
using UnityEngine;
using UnityPlayer;
using Xunit;

public class MenuTests {
	/// <summary>
	/// The row's buy label: a price, or Sold! once nothing more can be bought.
	/// </summary>
	static string Price(string row) {
		return Play.ChildText(GameObject.Find(row), "textUpgradeBuy");
	}

	static bool Enabled(string control) {
		return Play.Get<UIControl>(control).controlIsEnabled;
	}

	[Fact]
	public void MenuTogglePausesAndShowsTheSelectedTabThenResumes() {
		Play.NewGame();
		Player.curCoins = 600;
		// Opening the menu pauses play and shows the upgrade tab first.
		Play.Do("tap MenuTab_close");
		Assert.Equal(Player.PlayerState.Pause, Player._pState);
		Assert.True(Play.Showing("MenuTabs"));
		Assert.True(Play.Showing("PanelUpgrade"));
		// Stat rows can be read even while the upgrade tab shows.
		Assert.Equal("0", Play.Stat("Coins Matched"));
		Assert.True(Enabled("ListItemPoint"));
		Play.Do("tap MenuTab_Stats");
		Assert.True(Play.Showing("PanelStats"));
		Assert.False(Play.Showing("PanelUpgrade"));
		Play.Do("tap MenuTab_close");
		Assert.False(Play.Showing("MenuTabs"));
		Assert.False(Play.Showing("PanelStats"));
		Assert.Equal(Player.PlayerState.Playing, Player._pState);
		Assert.Equal("Closed", Play.Get<UIStateToggleBtn>("Coin").StateName);
		// The Coin button opens the menu straight on the upgrade tab.
		Play.Do("tap Coin");
		Assert.True(Play.Showing("PanelUpgrade"));
		Assert.True(Play.Get<UIPanelTab>("MenuTab_Upgrade").Value);
		Assert.False(Play.Get<UIPanelTab>("MenuTab_Stats").Value);
		// Closing through the manager also puts the Coin button back to Closed.
		Play.Get<MenuTabScript>("Menu_UIPanelManager").CloseMenu();
		Assert.Equal("Closed", Play.Get<UIStateToggleBtn>("Coin").StateName);
	}

	[Fact]
	public void ShopRowsArePricedAndEnabledByTheCoinsHeld() {
		Play.NewGame();
		Player.curCoins = 600;
		Play.Do("tap MenuTab_close");
		// With 600 coins, the 500-coin point row is enabled and the 5000 premium row is not.
		Assert.Equal("500", Price("ListItemPoint"));
		Assert.Equal("5000", Price("ListItemPremium"));
		Assert.Equal("100", Price("ListItemXVeggies"));
		Assert.True(Enabled("ListItemPoint"));
		Assert.False(Enabled("ListItemPremium"));
		Assert.True(Enabled("ListItemXCoffins"));
		Player.curCoins = 400;
		Player.bonusHealth = 1;
		// One health upgrade lifts the point to 1000, above the 400 coins held. The coffin bonus
		// row is off while the minion bonus runs, even though it costs only 100.
		Player.MultiMinions = 2;
		Play.Do("tap MenuTab_Upgrade");
		Assert.Equal("1000", Price("ListItemPoint"));
		Assert.False(Enabled("ListItemPoint"));
		Assert.False(Enabled("ListItemXCoffins"));
		// With bonusHealth at 9 and premium owned, both rows read Sold! and are off, even with
		// 9000 coins.
		Player.curCoins = 9000;
		Player.bonusHealth = 9;
		Player._premiumLvl = Player.PremiumContent.Upgrade_1;
		Play.Do("tap MenuTab_Upgrade");
		Assert.Equal("Sold!", Price("ListItemPoint"));
		Assert.False(Enabled("ListItemPoint"));
		Assert.Equal("Sold!", Price("ListItemPremium"));
		Assert.False(Enabled("ListItemPremium"));
	}

	[Fact]
	public void BuyingAPointAsksFirstThenSpendsTheCoins() {
		Play.NewGame();
		Player.curCoins = 1100;
		Player.bonusCoins = 1;
		// The first tap only opens the confirm panel, and No spends nothing.
		Play.Do("tap MenuTab_close", "tap ListItemPoint");
		Assert.True(Play.Showing("PanelConfirm"));
		Play.Do("tap btnNo");
		Assert.False(Play.Showing("PanelConfirm"));
		Assert.Equal(1100, Player.curCoins);
		Play.Do("tap ListItemPoint", "tap btnYes");
		// One coin upgrade makes the point cost 1000, so 1100 drops to 100. Holding a point then
		// lifts the next price to 1500.
		Assert.Equal(100, Player.curCoins);
		Assert.Equal("Total Upgrade Points: 1", Play.Text("TextPoints"));
		Assert.Equal("1500", Price("ListItemPoint"));
		Assert.False(Play.Showing("PanelConfirm"));
	}

	[Fact]
	public void ABonusFavoursItsTilesForTenChains() {
		Play.NewGame();
		Player.curCoins = 100;
		// The veggie bonus costs 100, runs for 10 chains and shows the bonus panel. Another bonus
		// cannot be bought meanwhile.
		Play.Do("tap MenuTab_close", "tap ListItemXVeggies", "tap btnYes");
		Assert.Equal(0, Player.curCoins);
		Assert.True(Play.Showing("PanelBonus"));
		Assert.NotNull(GameObject.Find("bonustile"));
		Assert.False(Enabled("ListItemXCoffins"));
		Play.Do("tap MenuTab_Stats", "tap btnPopupStats");
		Assert.Equal("1", Play.Stat("Veggie Bonuses Bought"));
		Assert.Equal(10, Player.MultiVeggies);
		// Level 1 always gets its fixed layout, so level 2 is used to get random boards.
		Player.level = 2;
		// A fixed seed makes the 20 boards of 25 tiles repeatable. The range asks for 36% to 64%
		// of those 500 tiles to be Health.
		UnityEngine.Random.source = new System.Random(7);
		int health = 0;
		for (int i = 0; i < 20; i++) {
			GameBoard.ResetBoard();
			foreach (GameObject tile in GameBoard.tiles) {
				health += tile.tag == "TileHealth" ? 1 : 0;
			}
		}
		Assert.InRange(health, 180, 320);
		Player.level = 1;
		GameBoard.ResetBoard();
		// With one chain of bonus left, a single match uses it up and hides the bonus panel.
		Player.MultiVeggies = 1;
		Play.Do("tap MenuTab_close", "drag 11 16 21");
		Assert.Equal(0, Player.MultiVeggies);
		Assert.False(Play.Showing("PanelBonus"));
	}

	[Fact]
	public void PremiumUnlocksTheLineColours() {
		Play.NewGame();
		// Without premium, red is refused and the line stays purple.
		Play.Do("tap MenuTab_close", "tap btnColorRed");
		Assert.Equal(GameBoard.linePurple, GameBoard.linecolor);
		Player.curCoins = 5000;
		Play.Do("tap MenuTab_Upgrade", "tap ListItemPremium", "tap btnYes");
		Assert.Equal(0, Player.curCoins);
		Assert.Equal(Player.PremiumContent.Upgrade_1, Player._premiumLvl);
		Play.Do("tap btnColorRed");
		Assert.Equal(GameBoard.lineRed, GameBoard.linecolor);
		// Once premium is bought, red applies and the selector moves under its button.
		Assert.Equal(GameObject.Find("btnColorRed").transform.position.x, GameObject.Find("ColorSelector").transform.position.x);
		// Selecting purple's radio by hand is undone when the menu is closed and reopened, because
		// the buttons are set again from the chosen colour.
		Play.Get<UIRadioBtn>("btnColorPurple").Value = true;
		Play.Do("tap MenuTab_close", "tap MenuTab_close");
		Assert.True(Play.Get<UIRadioBtn>("btnColorRed").Value);
		Assert.False(Play.Get<UIRadioBtn>("btnColorPurple").Value);
	}

	[Fact]
	public void UpgradePointsMoveIntoABonusAndBack() {
		Play.NewGame();
		// With no points held, Farm up does nothing.
		Play.Do("tap MenuTab_close", "tap btnFarmUp");
		Assert.Equal(0, Player.bonusHealth);
		Player.totalBonusPoints = 1;
		// The single point raises Farm to 1 of 3 (shown as 2x), and the second tap is refused.
		Play.Do("tap btnFarmUp", "tap btnFarmUp");
		Assert.Equal("Veggie Bonus: 1 of 3", Play.Text("TextFarmDesc"));
		Assert.Equal("2x", Play.Text("TextFarm"));
		Assert.Equal("Total Upgrade Points: 0", Play.Text("TextPoints"));
		Play.Do("tap btnFarmDown");
		Assert.Equal("Veggie Bonus: 0 of 3", Play.Text("TextFarmDesc"));
		Assert.Equal("Total Upgrade Points: 1", Play.Text("TextPoints"));
		Player.bonusDefense = 3;
		// Crypt is already at 3, so its up button leaves the bonus and the point unchanged.
		Play.Do("tap btnCryptUp");
		Assert.Equal(3, Player.bonusDefense);
		Assert.Equal(1, Player.totalBonusPoints);
		// The point moved to Bank doubles coins, so the three Coin tiles give 6.
		Play.Do("tap btnBankUp", "tap MenuTab_close", "drag 11 16 21");
		Assert.Equal("6", Play.Text("CoinText"));
	}

	[Fact]
	public void StatsPopupListsTwelveRowsAndGoesAway() {
		Play.NewGame();
		Play.Do("tap btnPopupStats");
		Assert.True(Play.Showing("PopupStats"));
		// Engine.scene is searched for the cloned row objects, which count twelve.
		Assert.Equal(12, Engine.scene.FindAll(g => g.name == "StatRow(Clone)").Count);
		Assert.Equal("1", Play.Stat("Level"));
		Play.Do("tap btnStatsClose");
		Assert.False(Play.Showing("PopupStats"));
		Play.Do("tap MenuTab_close", "tap MenuTab_Store");
		Assert.True(Play.Showing("PanelAppStore"));
	}

	[Fact]
	public void MainPanelCreditsSoundPopupsAndExits() {
		Play.NewGame();
		// Starting at volume 0 makes the sound toggle read Off. Two taps go to 1 and back to 0,
		// and the 0 is saved.
		AudioListener.volume = 0f;
		Play.Do("tap MenuTab_close", "tap MenuTab_Main");
		Assert.True(Play.Showing("PanelMain"));
		Assert.False(Play.Get<Renderer>("btnAchievements").enabled);
		Assert.Equal(1f, Play.Get<UIScrollList>("ScrollCredits").ScrollPosition);
		Assert.Equal("Off", Play.Get<UIStateToggleBtn>("btnToggleSound").StateName);
		Play.Do("tap btnToggleSound");
		Assert.Equal(1f, AudioListener.volume);
		Play.Do("tap btnToggleSound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, PreviewLabs.PlayerPrefs.GetFloat("volume"));
		foreach (string popup in new[] { "Instructions", "Tips" }) {
			Play.Do("tap btn" + popup);
			// The Tips button opens the panel named PopupTipsList. The other popup is named after
			// its button.
			Assert.True(Play.Showing("Popup" + (popup == "Tips" ? "TipsList" : popup)));
			Play.Do("tap btn" + popup + "Close");
			Assert.False(Play.Showing("Popup" + (popup == "Tips" ? "TipsList" : popup)));
		}
		Play.Do("tap btnTitle");
		Assert.Equal(0, Engine.loadedLevel);
		// Exit can only be reached after a new game, because the title loaded scene 0.
		Play.Do("tap btnNewGame", "tap MenuTab_close", "tap MenuTab_Main", "tap btnExit");
		Assert.True(Engine.quit);
	}
}
