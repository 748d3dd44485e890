/*
 * Drives the title scene through taps and checks where each path ends: the locked and open level
 * groups with a save, new game with and without a save, continue, level select, the difficulty
 * setting and the sound toggle. Each test starts from Play.Launch or Play.LaunchWithSave and then
 * reads back text, panel visibility, Engine.loadedLevel, Player.highlevel and the PlayerPrefs keys
 * "level", "difficulty" and "volume". Play.Do runs its command strings in order, so one call can
 * stand for a whole sequence of taps.
 */
using PreviewLabs;
using UnityEngine;
using Xunit;

public class TitleTests {
	[Fact]
	public void TitleStartWithASaveOpensTheReachedGroupsAndOffersToResume() {
		Play.LaunchWithSave(25, 25);
		string show = UnityPlayer.Host.Show();
		foreach (string group in new[] { "30", "40", "50", "60" }) {
			Assert.Contains("  Lvl" + group + ": disabled", show);
		}
		Assert.Contains("  ContainerLvl20: enabled (off screen)", show);
		Assert.Contains("  Lvl10: enabled", show);
		Assert.Equal("Level Select", Play.Text("TxtNew"));
		Assert.Contains("  LvlHighest: enabled \"Resume at Level 25\" (off screen)", show);
		Assert.Contains("  btnToggleSound: enabled [Off]", show);
		// The newline means nothing follows on that line, so the button is on screen here, unlike
		// the "(off screen)" line in the no-save test.
		Assert.Contains("  btnContinue: enabled\n", show);
	}

	[Fact]
	public void NewGameWithoutASaveLoadsLevelOneAfterTheLoadingPanel() {
		Play.Launch();
		Play.Get<UIButton>("btnNewGame").Tap();
		Assert.True(Play.Showing("PanelLoading"));
		// The loading panel shows first and scene 0 stays loaded until Run(2f) lets time pass.
		Assert.Equal(0, Engine.loadedLevel);
		UnityPlayer.Host.Run(2f);
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal("Level 1", Play.Text("TextLvl"));
	}

	[Fact]
	public void NewGameOverASaveAsksFirstAndStartsOver() {
		Play.LaunchWithSave(25, 25);
		Play.Do("tap btnNewGame");
		// The confirm panel stops the load, so scene 0 is still current.
		Assert.Equal(0, Engine.loadedLevel);
		Assert.True(Play.Showing("PanelConfirm"));
		Play.Do("tap btnConfirmClose");
		Assert.False(Play.Showing("PanelConfirm"));
		Assert.Equal(0, Engine.loadedLevel);
		Play.Do("tap btnNewGame", "tap btnConfirmNewGame");
		Assert.Equal("Level 1", Play.Text("TextLvl"));
		Assert.Equal(1, Player.highlevel);
		Assert.Equal("100/100", Play.Text("TextHealthPer"));
		Assert.Equal("0/25", Play.Text("TextDefensePer"));
	}

	[Fact]
	public void LevelOneFromTheConfirmPanelKeepsTheHighestLevel() {
		Play.LaunchWithSave(25, 25);
		Play.Do("tap btnNewGame", "tap btnConfirmLvl1");
		Assert.Equal("Level 1", Play.Text("TextLvl"));
		// Unlike btnConfirmNewGame, which drops Player.highlevel to 1, this path keeps 25 and only
		// sets the saved level to 1.
		Assert.Equal(25, Player.highlevel);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void ContinueLoadsTheSavedLevel() {
		Play.LaunchWithSave(25, 25);
		Play.Do("tap btnContinue");
		Assert.Equal("Level 25", Play.Text("TextLvl"));
		Assert.Equal("Knights: 130", Play.Text("TextVillager"));
		Assert.Equal("Collect: 0 / 9", Play.Text("TextMatches"));
		Assert.Equal("Scare: 6", Play.Text("TextScareLvl"));
	}

	[Fact]
	public void LevelSelectStartsAtTheChosenOpenLevel() {
		Play.LaunchWithSave(25, 25);
		Play.Do("tap btnLevelSelect");
		Assert.True(Play.Showing("PanelLvlSelect"));
		// Command returns this message for a disabled control, and the saved level stays at 25.
		Assert.Equal("Lvl30 is disabled\n", UnityPlayer.Host.Command("tap Lvl30"));
		Assert.Equal(25, PlayerPrefs.GetInt("level"));
		Play.Do("tap Lvl20", "tap btnStart");
		Assert.Equal("Level 20", Play.Text("TextLvl"));
		Assert.Equal("Knights: 80", Play.Text("TextVillager"));
	}

	[Fact]
	public void LevelSelectStartsAtTheHighestLevel() {
		Play.LaunchWithSave(12, 25);
		// With a save of (12, 25), LvlHighest still starts level 25.
		Play.Do("tap btnLevelSelect", "tap LvlHighest", "tap btnStart");
		Assert.Equal("Level 25", Play.Text("TextLvl"));
	}

	[Fact]
	public void LevelSelectOfLevelOneGoesThroughNewGame() {
		Play.LaunchWithSave(25, 25);
		Play.Do("tap btnLevelSelect", "tap Lvl1", "tap btnStart");
		// Picking Lvl1 does not load a level; it opens the same confirm panel as btnNewGame.
		Assert.Equal(0, Engine.loadedLevel);
		Assert.True(Play.Showing("PanelConfirm"));
		Play.Do("tap btnLvlClose");
		Assert.False(Play.Showing("PanelLvlSelect"));
	}

	[Fact]
	public void ToughDifficultyIsSavedAndBringsTheEvilTrees() {
		Play.Launch();
		Play.Do("tap btnDifficultyOpen", "tap btnDifficulty", "tap btnDifficultyOK");
		Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
		Assert.False(Play.Showing("PanelDifficulty"));
		Assert.StartsWith("Trees will get in your way", Play.Text("TextDiffDesc"));
		Play.Do("tap btnNewGame");
		Assert.True(Play.Showing("PanelEvilTrees"));
		Assert.Equal(new Color(1f, 0.3f, 0f, 1f), Play.Get<PackedSprite>("TopPanel").Color);
	}

	[Fact]
	public void NormalDifficultyIsSavedAsZero() {
		Play.Launch();
		// Two taps on btnDifficulty, each confirmed, take it from Normal to Tough and back, so the
		// saved value returns to 0.
		Play.Do("tap btnDifficultyOpen", "tap btnDifficulty", "tap btnDifficultyOK", "tap btnDifficultyOpen", "tap btnDifficulty", "tap btnDifficultyOK");
		Assert.Equal(0, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal("Classic Villagers Vs. Vampire.  Defend the castle!", Play.Text("TextDiffDesc"));
		Play.Do("tap btnDifficultyOpen", "tap btnDifficultyClose");
		Assert.False(Play.Showing("PanelDifficulty"));
	}

	[Fact]
	public void SoundToggleMutesUnmutesAndSaves() {
		Play.Launch();
		Play.Do("tap btnOptions");
		Assert.True(Play.Showing("PanelOptions"));
		Play.Do("tap btnToggleSound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("volume"));
		Play.Do("tap btnToggleSound", "tap btnOptionsClose");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1f, PlayerPrefs.GetFloat("volume"));
		Assert.False(Play.Showing("PanelOptions"));
		Play.Do("tap btnOptions", "tap btnToggleSound");
		// After relaunching, the muted state from the last toggle is read back: volume 0 and the
		// button shows Off.
		Play.Launch(true);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Off", Play.Get<UIStateToggleBtn>("btnToggleSound").StateName);
	}
}
