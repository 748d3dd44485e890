/*
 * Plays whole levels through Play: the minion meter, wins with a chosen bonus, a loss, replays
 * below the highest level, the last level, the tenth-level enemy panel, and the opening intro,
 * tutorial and tips. A launch otherwise starts with an empty save, so tests that need a later
 * level write one with Play.LaunchWithSave and tap Continue. Winning is forced with
 * Play.ScareAllVillagers instead of being played out.
 */
using PreviewLabs;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class LevelTests {
	/// <summary>
	/// Opens the game at the saved level, with the highest level reached set to highlevel.
	/// </summary>
	static void ContinueAt(int level, int highlevel) {
		Play.LaunchWithSave(level, highlevel);
		Play.Do("tap btnContinue");
	}


	[Fact]
	public void MinionButtonWaitsForTheFillThenScaresFourVillagers() {
		Play.NewGame();
		// Before the meter is full, the tap is refused with a message that Host.Command returns;
		// Play.Do would fail on it.
		Assert.Equal("btnMinion is disabled\n", Host.Command("tap btnMinion"));
		// Three from here plus the Minion tiles at 20, 24 and 25 fill the meter to 6 of 6.
		Player.curMinion = 3;
		Play.Do("drag 20 24 25");
		Assert.Equal("Collect: 6 / 6", Play.Text("TextMatches"));
		Assert.Equal("Farmers: 9", Play.Text("TextVillager"));
		Assert.True(Play.Get<UIStateToggleBtn>("btnMinion").controlIsEnabled);
		// Spending the full meter empties it, drives four farmers off (9 to 5) and puts minion
		// objects on the field. The button then shows Disabled.
		Play.Do("tap btnMinion");
		Assert.Equal("Collect: 0 / 6", Play.Text("TextMatches"));
		Assert.Equal("Farmers: 5", Play.Text("TextVillager"));
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Minion"));
		Assert.False(Play.Get<UIStateToggleBtn>("btnMinion").controlIsEnabled);
		Assert.Equal("Disabled", Play.Get<UIStateToggleBtn>("btnMinion").StateName);
	}

	[Fact]
	public void WinningGivesTheChosenBonusAndTheNextLevel() {
		Play.NewGame();
		string[] options = { "Health", "Coins", "Defense" };
		// Each of three wins takes a different bonus, so each bonus is taken once.
		for (int i = 0; i < 3; i++) {
			Play.ScareAllVillagers();
			Assert.True(Play.Showing("PanelVictory"));
			// While the victory panel shows, Next Level stays off until a bonus is tapped, and the
			// minion button is off too.
			Assert.False(Play.Get<UIStateToggleBtn>("BtnNextLevel").controlIsEnabled);
			Assert.False(Play.Get<UIStateToggleBtn>("btnMinion").controlIsEnabled);
			Play.Do("tap btnUpgrade" + options[i], "tap BtnNextLevel");
			Assert.False(Play.Showing("PanelVictory"));
		}
		Assert.Equal("Level 4", Play.Text("TextLvl"));
		// Health took max health from 100 to 105, and Defense took the defense cap from 25 to 30.
		Assert.Equal("105/105", Play.Text("TextHealthPer"));
		Assert.Equal("0/30", Play.Text("TextDefensePer"));
		// The villager count grows with the level: 10 at level 1, 20 at level 2 and 40 at level 4.
		Assert.Equal("Farmers: 40", Play.Text("TextVillager"));
		// The current level and the highest level are both saved as 4.
		Assert.Equal(4, PlayerPrefs.GetInt("level"));
		Assert.Equal(4, PlayerPrefs.GetInt("highlevel"));
		Assert.Equal(50, Player.curCoins);
	}

	[Fact]
	public void WinningLevelOneShowsTheLevelTwoTip() {
		Play.NewGame();
		Play.ScareAllVillagers();
		Play.Do("tap btnUpgradeDefense", "tap BtnNextLevel");
		Assert.Equal("Level 2", Play.Text("TextLvl"));
		Assert.Equal("Farmers: 20", Play.Text("TextVillager"));
		Assert.Equal("Veggies restore health, Coffins provide defense", Play.Text("TextTipPopup"));
		Assert.True(Play.Showing("PopupTips"));
	}

	[Fact]
	public void ReplayingALowerLevelGivesNoBonus() {
		// Level 3 is below the highest level, 5. So the win offers no bonus, and level 4 starts
		// with the plain 100 health and 25 defense.
		ContinueAt(3, 5);
		Play.ScareAllVillagers();
		Assert.True(Play.Showing("PanelVictoryNoBonus"));
		Assert.False(Play.Showing("PanelVictory"));
		Play.Do("tap BtnNextLevelNoBonus");
		Assert.Equal("Level 4", Play.Text("TextLvl"));
		Assert.Equal("0/25", Play.Text("TextDefensePer"));
		Assert.Equal("100/100", Play.Text("TextHealthPer"));
	}

	[Fact]
	public void WinningTheFinalLevelShowsTheEndAndReturnsToTheTitle() {
		// Level 69 is the last level. Winning it shows the end panel, and BtnTitle loads scene 0
		// and saves the coins held, set to 777 here so the saved value can be told apart.
		ContinueAt(69, 69);
		Play.ScareAllVillagers();
		Assert.True(Play.Showing("PanelEnd"));
		Player.curCoins = 777;
		Play.Do("tap BtnTitle");
		Assert.Equal(0, Engine.loadedLevel);
		Assert.Equal(777, PlayerPrefs.GetInt("curCoins"));
	}

	[Fact]
	public void LosingRestartsTheLevelFromItsStart() {
		Play.NewGame();
		Play.Do("drag 11 16 21");
		// The coin drag and a coffin bonus of 5 come before health is forced to 0. The lose panel
		// then says the round's coins are lost.
		Player.MultiCoffins = 5;
		Player.curHealth = 0;
		Play.Do("wait 0");
		Assert.True(Play.Showing("PanelLose"));
		Assert.Equal("No coins were collected this round.", Play.Text("txtCoinLoss"));
		// Restarting rebuilds the level's start: full health, 0 coins, no coffin bonus and ten
		// villager objects. The defeat is counted in the stats.
		Play.Do("tap BtnRestartLevel");
		Assert.False(Play.Showing("PanelLose"));
		Assert.Equal("Level 1", Play.Text("TextLvl"));
		Assert.Equal("100/100", Play.Text("TextHealthPer"));
		Assert.Equal("0", Play.Text("CoinText"));
		Assert.Equal(0, Player.MultiCoffins);
		Assert.Equal("Farmers: 10", Play.Text("TextVillager"));
		Assert.Equal(10, GameObject.FindGameObjectsWithTag("Villager").Length);
		Play.Do("tap btnPopupStats");
		Assert.Equal("1", Play.Stat("Times Defeated"));
	}

	[Fact]
	public void EveryTenthLevelIntroducesTheNewEnemy() {
		ContinueAt(9, 9);
		Play.ScareAllVillagers();
		// Winning level 9 leads into level 10, which brings a new enemy type. The panel pauses
		// play until it is closed.
		Play.Do("tap btnUpgradeHealth", "tap BtnNextLevel");
		Assert.True(Play.Showing("PanelNewEnemy"));
		Assert.Equal(Player.PlayerState.Pause, Player._pState);
		// Carriage returns are stripped, so the panel texts compare the same on any line ending.
		Assert.Equal("New Enemy:\nVillager!", Play.Text("txtNewEnemy").Replace("\r", ""));
		Assert.Equal("New Attack:\n2 Damage each!", Play.Text("txtNewDmg").Replace("\r", ""));
		Assert.Equal("New Ally:  \nRats!", Play.Text("txtNewMinion").Replace("\r", ""));
		Play.Do("tap btnNewEnemyClose");
		Assert.False(Play.Showing("PanelNewEnemy"));
		// Closing the panel removes its preview tiles and resumes play.
		Assert.Null(GameObject.Find("newattacktile"));
		Assert.Null(GameObject.Find("newenemytile"));
		Assert.Equal(Player.PlayerState.Playing, Player._pState);
	}

	[Fact]
	public void IntroTutorialAndTipsLeadIntoPlay() {
		Play.NewGame();
		Assert.True(Play.Showing("PanelIntro"));
		// Closing the intro leads to the tutorial. Its Play button enables the menu and starts
		// play, and the first tip follows the tutorial.
		Play.Do("tap btnIntroClose");
		Assert.False(Play.Showing("PanelIntro"));
		Assert.True(Play.Showing("PanelTutorial"));
		Play.Do("tap btnTutorialPlay");
		Assert.True(Play.Get<UIStateToggleBtn>("btnMenu").controlIsEnabled);
		Assert.Equal(Player.PlayerState.Playing, Player._pState);
		Play.Do("tap btnTutorialClose");
		Assert.False(Play.Showing("PanelTutorial"));
		Play.Do("tap btnTipOK");
		Assert.Equal("There is no timer.  Plan your strategy!", Play.Text("TextTipPopup"));
		Assert.True(Play.Showing("PopupTips"));
	}

	[Fact]
	public void TheLevelTwoTipGivesAHundredCoins() {
		ContinueAt(2, 2);
		// Only level 2's tip grants coins, here 100 added to an empty bank.
		Play.Do("tap btnTipOK");
		Assert.Equal("Here's +100 Coins - Visit the Store!", Play.Text("TextTipPopup"));
		Assert.Equal("100", Play.Text("CoinText"));
	}
}
