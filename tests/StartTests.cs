/*
 * Checks what the first two scenes show by launching through the Play helpers and matching lines
 * of the text dump from UnityPlayer.Host.Show(): the title scene with no save, and level one right
 * after a new game.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void TitleStartWithNoSaveLocksTheLevelGroupsAndShowsTheFreeEdition() {
		Play.Launch();
		string show = UnityPlayer.Host.Show();
		Assert.StartsWith("Scene 0", show);
		foreach (string group in new[] { "10", "20", "30", "40", "50", "60" }) {
			Assert.Contains("  ContainerLvl" + group + ": enabled with lockvillager, lockally", show);
			Assert.Contains("  Lvl" + group + ": disabled", show);
		}
		// The colon keeps the search from landing on ContainerLvl10; the 40 characters from there
		// must hold no lock marker, so group 1 stays unlocked while the six groups above it are
		// locked.
		Assert.DoesNotContain("lock", show.Substring(show.IndexOf("ContainerLvl1:"), 40));
		Assert.Contains("  btnContinue: enabled (off screen)", show);
		Assert.Contains("  LvlHighest: enabled (hidden)", show);
		// Index 1 is the first line after the "Scene 0" header.
		Assert.Contains("PanelAppStore", show.Split('\n')[1]);
		Assert.Contains("  btnDifficulty: enabled [Normal]", show);
		Assert.Contains("  TextDiffDesc: Classic Villagers Vs. Vampire.  Defend the castle!", show);
	}

	[Fact]
	public void NewGameReachesLevelOneWithItsFixedBoard() {
		Play.NewGame();
		string show = UnityPlayer.Host.Show();
		Assert.StartsWith("Scene 1", show);
		foreach (string text in new[] { "TextLvl: Level 1", "TextHealthPer: 100/100", "TextDefensePer: 0/25", "CoinText: 0",
				"TextVillager: Farmers: 10", "TextMatches: Collect: 0 / 6", "TextScareLvl: Scare: 4", "TextTipPopup: Draw a path to match 3 or more" }) {
			// The trailing newline makes each match whole-line, so "CoinText: 0" would not pass
			// against "CoinText: 05".
			Assert.Contains("  " + text + "\n", show);
		}
		Assert.True(Play.Showing("PanelIntro"));
		Assert.True(Play.Showing("PopupTips"));
		// Lists all 25 cells in order, so any change to the fixed opening board fails here.
		Assert.Equal("1 Enemy, 2 Defense, 3 Health, 4 Health, 5 Defense, 6 Health, 7 Health, 8 Health, 9 Enemy, 10 Health, "
			+ "11 Coin, 12 Minion, 13 Coin, 14 Defense, 15 Health, 16 Coin, 17 Minion, 18 Defense, 19 Coin, 20 Minion, "
			+ "21 Coin, 22 Enemy, 23 Coin, 24 Minion, 25 Minion", Play.Board());
	}
}
