/*
 * Checks what survives a relaunch with the save kept, and how the in-app stores are driven.
 * Play.Launch(true) keeps the save folder while every static is reset, so any value read after it
 * came from the save. Store tests set the build edition before the new game, call the store's
 * callbacks by hand, and read what the program printed from Play.Output.
 */
using System.Collections.Generic;
using PreviewLabs;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class SaveAndStoreTests {
	/// <summary>
	/// Wins the current level with the Defense bonus and goes on to the next level.
	/// </summary>
	static void WinWithDefense() {
		Play.ScareAllVillagers();
		Play.Do("tap btnUpgradeDefense", "tap BtnNextLevel");
	}

	[Fact]
	public void ProgressIsKeptAcrossLaunches() {
		Play.NewGame();
		// The drag banks 3 coins, and the tap turns sound off for this run.
		Play.Do("drag 11 16 21", "tap btnToggleSound");
		Player.totalBonusPoints = 2;
		Player.bonusCoins = 1;
		Player.MultiCoffins = 4;
		GameBoard._curColor = GameBoard.ColorLine.red;
		WinWithDefense();
		Assert.Equal("Level 2", Play.Text("TextLvl"));
		// Level select with the highest level reached starts level 2 again.
		Play.Do("tap MenuTab_close", "tap MenuTab_Main", "tap btnTitle", "tap btnLevelSelect", "tap LvlHighest", "tap btnStart");
		Assert.Equal("Level 2", Play.Text("TextLvl"));
		Assert.Equal(2, PlayerPrefs.GetInt("highlevel"));
		Play.Launch(true);
		// A save with progress labels the title button Level Select.
		Assert.Equal("Level Select", Play.Text("TxtNew"));
		Play.Do("tap btnContinue");
		Assert.Equal("Level 2", Play.Text("TextLvl"));
		// Each kept value is checked against what was set before the win: defense cap, coins,
		// points, coin bonus, coffin bonus (still running, so the panel shows), line colour,
		// volume and stats.
		Assert.Equal("0/30", Play.Text("TextDefensePer"));
		Assert.Equal("3", Play.Text("CoinText"));
		Assert.Equal("Total Upgrade Points: 2", Play.Text("TextPoints"));
		Assert.Equal("Coin Bonus: 1 of 3", Play.Text("TextBankDesc"));
		Assert.Equal(4, Player.MultiCoffins);
		Assert.True(Play.Showing("PanelBonus"));
		Assert.Equal(GameBoard.lineRed, GameBoard.linecolor);
		Assert.Equal(0f, AudioListener.volume);
		Play.Do("tap btnPopupStats");
		Assert.Equal("3", Play.Stat("Coins Matched"));
	}

	[Fact]
	public void PremiumAndTheLineColourAreKeptAcrossLaunches() {
		Play.NewGame();
		Player.curCoins = 5000;
		Play.Do("tap MenuTab_close", "tap ListItemPremium", "tap btnYes", "tap btnColorGreen", "tap MenuTab_close");
		WinWithDefense();
		Play.Launch(true);
		Play.Do("tap btnContinue");
		Assert.Equal(Player.PremiumContent.Upgrade_1, Player._premiumLvl);
		// The premium purchase and the green line survive the relaunch.
		Assert.Equal(GameBoard.lineGreen, GameBoard.linecolor);
		Assert.Equal("50", Play.Text("CoinText"));
		Assert.Equal("25/30", Play.Text("TextDefensePer"));
	}

	[Fact]
	public void ClearingTheSaveForgetsItAll() {
		Play.NewGame();
		WinWithDefense();
		Play.Do("tap MenuTab_close", "tap MenuTab_Main", "tap btnClearSave");
		Play.Launch(true);
		// After clearing, the title reads New Game again and Continue sits off screen.
		Assert.Equal("New Game", Play.Text("TxtNew"));
		Assert.Contains("  btnContinue: enabled (off screen)", Host.Show());
	}

	[Fact]
	public void AmazonStoreFailsToConnectOnceListsItemsAndSellsCoins() {
		Play.Launch();
		Global.SetBuildVersion(Global.BuildVersion.AmazonDroidFree);
		Play.Do("tap btnNewGame");
		// The free edition registers its purchase callback on the new game.
		Assert.NotNull(AmazonIAPManager.purchaseSuccessfulEvent);
		Play.Do("tap MenuTab_close");
		// Opening the menu asks for four coin items. With no network a tip reports it once, and
		// the next opening shows the usual first tip.
		Assert.Contains("item data asked for com.telnorio.vvvfree.coins1, com.telnorio.vvvfree.coins2, com.telnorio.vvvfree.coins3, com.telnorio.vvvfree.coins4", Play.Output.ToString());
		Assert.StartsWith("Unable to connect to network.", Play.Text("TextTipPopup"));
		Assert.True(Play.Showing("PopupTips"));
		Play.Do("tap btnTipOK", "tap MenuTab_close", "tap MenuTab_close");
		Assert.Equal("There is no timer.  Plan your strategy!", Play.Text("TextTipPopup"));

		List<AmazonItem> items = new List<AmazonItem> { new AmazonItem("com.telnorio.vvvfree.coins2", "2500 Coins", "$1.99"), new AmazonItem("com.telnorio.vvvfree.coins1", "1000 Coins", "$0.99") };
		AmazonIAPManager.itemDataRequestFinished(new List<string>(), items);
		// The item list is answered twice yet only two rows exist. The first row holds the item
		// that was listed second.
		AmazonIAPManager.itemDataRequestFinished(new List<string>(), items);
		List<GameObject> rows = Engine.scene.FindAll(g => g.name == "StoreRow(Clone)");
		Assert.Equal(2, rows.Count);
		Assert.Equal("com.telnorio.vvvfree.coins1", rows[0].GetComponent<UIListItem>().Data);
		Assert.Equal(" $1.99", Play.ChildText(rows[1], "textStoreBuy"));
		// Tapping a row asks the store for that item, and the failure the store sends back is
		// printed.
		Play.Do("tap StoreRow(Clone)");
		Assert.Contains("purchase asked for com.telnorio.vvvfree.coins1", Play.Output.ToString());
		Assert.Contains("purchaseFailedEvent", Play.Output.ToString());

		Player.bonusCoins = 1;
		// A bought pack adds its coins in full with no bank doubling, leaves the coin-match stat
		// alone and saves the coins. The point row, at 1000 with one coin upgrade, becomes
		// buyable.
		AmazonIAPManager.purchaseSuccessful(new AmazonReceipt("com.telnorio.vvvfree.coins2"));
		Assert.Equal(2500, Player.curCoins);
		Assert.Equal(0, (int)Player.StatsData["coinmatch"]);
		Assert.True(Play.Get<AudioSource>("Sound_ching").isPlaying);
		Assert.Equal(2500, PlayerPrefs.GetInt("curCoins"));
		Assert.Contains("Toast: 2500 Coins have been added to your bank!  Thank you for your purchase!", Play.Output.ToString());
		Assert.True(Play.Get<UIButton>("ListItemPoint").controlIsEnabled);
	}

	[Fact]
	public void EachEditionAsksItsOwnStore() {
		Play.Launch();
		// The paid edition asks for its own item ids.
		Global.SetBuildVersion(Global.BuildVersion.AmazonDroidPaid);
		Play.Do("tap btnNewGame", "tap MenuTab_close");
		Assert.Contains("item data asked for com.telnorio.vvv.coins1, com.telnorio.vvv.coins2, com.telnorio.vvv.coins3, com.telnorio.vvv.coins4", Play.Output.ToString());
		// Switching the edition makes the next menu opening start that edition's store and ask for
		// its products.
		Global.SetBuildVersion(Global.BuildVersion.AndroidSamsung);
		Play.Do("tap MenuTab_close", "tap MenuTab_close");
		Assert.Contains("IAPSamsung: init", Play.Output.ToString());
		Assert.Contains("IAPSamsung: product data asked for", Play.Output.ToString());
	}

	[Fact]
	public void NextLevelAsksForAReviewAndARestartDoesNot() {
		Play.NewGame();
		WinWithDefense();
		Assert.Contains("Review prompt: Please Rate Villagers Vs. Vampire! (http://play.google.com/store/apps/details?id=com.telnorio.vvvfree)", Play.Output.ToString());
		// The output is cleared so that only what the restart prints is checked.
		Play.Output.GetStringBuilder().Clear();
		Player.curHealth = 0;
		// Restarting after a loss prints no review prompt.
		Play.Do("wait 0", "tap BtnRestartLevel");
		Assert.DoesNotContain("Review prompt", Play.Output.ToString());
	}
}
