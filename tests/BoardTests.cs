/*
 * Drives level 1 through Play and Host and checks what a drag over tiles does to the board,
 * health, defense, coins, the collect meter and the stats. Each test starts from Play.NewGame,
 * which resets the game's statics and save, so every test begins on the LevelOneBoard layout. Tile
 * ids are 1-based, so id n is GameBoard.tiles[n - 1]. Each group of five ids forms a column with
 * the lowest id at the bottom.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class BoardTests {
	/// <summary>
	/// The board every new level-1 game starts with, written as Play.Board returns it. Tests
	/// compare the whole board or slices of it against this.
	/// </summary>
	const string LevelOneBoard = "1 Enemy, 2 Defense, 3 Health, 4 Health, 5 Defense, 6 Health, 7 Health, 8 Health, 9 Enemy, 10 Health, "
		+ "11 Coin, 12 Minion, 13 Coin, 14 Defense, 15 Health, 16 Coin, 17 Minion, 18 Defense, 19 Coin, 20 Minion, "
		+ "21 Coin, 22 Enemy, 23 Coin, 24 Minion, 25 Minion";

	[Fact]
	public void ThreeCoinsFillTheBankTheEnemiesHitAndTheTilesAboveDrop() {
		Play.NewGame();
		// A copy of the tile objects before the drag, so the tiles that refill the top can later
		// be shown to be new objects.
		Object[] before = (Object[])GameBoard.tiles.Clone();
		Play.Do("drag 11 16 21");
		Assert.Equal("3", Play.Text("CoinText"));
		// Enemies stay at ids 1, 9 and 22, and each hits for 1, so health goes from 100 to 97.
		// Defense is 0 of 25, so nothing absorbs the hits.
		Assert.Equal("97/100", Play.Text("TextHealthPer"));
		Assert.Equal("0/25", Play.Text("TextDefensePer"));
		string board = Play.Board();
		// Columns 1 to 10 are untouched, so the board still begins with the level-1 text up to id
		// 10.
		Assert.StartsWith(LevelOneBoard.Substring(0, LevelOneBoard.IndexOf("11 Coin")), board);
		// Removing id 11 lets 12 to 15 each fall one place, so the old 12 Minion now sits at 11.
		// Ids 15, 20 and 25 are left for new tiles.
		Assert.Contains("11 Minion, 12 Coin, 13 Defense, 14 Health, ", board);
		Assert.Contains("16 Minion, 17 Defense, 18 Coin, 19 Minion, ", board);
		Assert.Contains("21 Enemy, 22 Coin, 23 Minion, 24 Minion, ", board);
		foreach (int id in new[] { 15, 20, 25 }) {
			// The objects at the refilled ids must be absent from the earlier copy.
			Assert.DoesNotContain(GameBoard.tiles[id - 1], before);
		}
		// MenuTab_close toggles the menu open; only then is the stats tab chosen and its popup
		// opened.
		Play.Do("tap MenuTab_close", "tap MenuTab_Stats", "tap btnPopupStats");
		Assert.Equal("3", Play.Stat("Coins Matched"));
		Assert.Equal("3", Play.Stat("Longest Match Chain"));
	}

	[Fact]
	public void CoffinsJoinedByAnEnemyKillItAndAbsorbAHit() {
		Play.NewGame();
		// Defense tiles are the coffins. The chain 14, 9, 5 takes the enemy at 9 with it. The two
		// enemies left cost only 1 health, because the coffins absorb one hit.
		Play.Do("drag 14 9 5");
		Assert.Equal("99/100", Play.Text("TextHealthPer"));
		Assert.Equal("0/25", Play.Text("TextDefensePer"));
		// Removing 9 lets the Health at 10 fall into it, so ids 6 to 9 all read Health.
		Assert.Contains(" 6 Health, 7 Health, 8 Health, 9 Health, ", Play.Board());
		Play.Do("tap btnPopupStats");
		Assert.Equal("1", Play.Stat("Coffins Matched"));
	}

	[Fact]
	public void ThreeAlliesFillTheCollectMeterAndScareAVillager() {
		Play.NewGame();
		// Each Minion tile adds one to the collect meter of 6, and the match drives one farmer
		// off, from 10 to 9. The three enemies still hit for 3.
		Play.Do("drag 20 24 25");
		Assert.Equal("Collect: 3 / 6", Play.Text("TextMatches"));
		Assert.Equal("Farmers: 9", Play.Text("TextVillager"));
		Assert.Equal("97/100", Play.Text("TextHealthPer"));
	}

	[Fact]
	public void ShortBrokenOrRetracedChainsChangeNothing() {
		Play.NewGame();
		// Each drag is refused for its own reason: only two tiles; a Minion at 12 after two Health
		// tiles; a step from 4 to 6, which are not neighbours; and a chain that goes back over 7.
		foreach (string drag in new[] { "drag 6 7", "drag 6 7 12", "drag 3 4 6", "drag 6 7 8 7" }) {
			Play.Do(drag);
		}
		Assert.Equal(LevelOneBoard, Play.Board());
		Assert.Equal("100/100", Play.Text("TextHealthPer"));
		// No enemy turn ran, so the ghost health bar is still at its full value of 1.
		Assert.Equal(1f, Play.Get<UIProgressBar>("BarHealthGhost").Value);
		Assert.Equal("0", Play.Text("CoinText"));
		Assert.Equal("Collect: 0 / 6", Play.Text("TextMatches"));
		Play.Do("tap btnPopupStats");
		// Health tiles are counted as veggies in the stats, and the refused chains counted none.
		Assert.Equal("0", Play.Stat("Veggies Matched"));
	}

	[Fact]
	public void EnemiesLeftOnTheBoardShowTheirDamageWhichThenGoesAway() {
		Play.NewGame();
		// Host.Drag is called directly because it returns its complaint text, which is empty when
		// the drag is accepted.
		Assert.Equal(string.Empty, Host.Drag(new List<string> { "11", "16", "21" }));
		GameObject text = GameObject.Find("TextDamage(Clone)");
		Assert.Equal("-1", text.GetComponent<SpriteText>().Text);
		// Tile 1 is an Enemy, and it is tinted red while its -1 label shows.
		Assert.Equal(Color.red, GameBoard.tiles[0].GetComponent<PackedSprite>().Color);
		// Two seconds of game time are enough for the label to go and the tint to reset.
		Host.Run(2f);
		Assert.Null(GameObject.Find("TextDamage(Clone)"));
		Assert.Equal(Color.white, GameBoard.tiles[0].GetComponent<PackedSprite>().Color);
	}

	// Four tile types laid out so that no tile has two neighbours of its own type.
	static void LeaveNoMatch() {
		string[] tags = { "TileHealth", "TileCoin", "TileMinion", "TileStone" };
		for (int i = 0; i < 25; i++) {
			// The column i / 5 picks by parity between the first two tags, and the row i % 5 adds
			// 2 on odd rows. So i = 0 is Health, 1 is Minion, 5 is Coin and 6 is Stone. Equal tags
			// are always two places apart. Only tags change; the objects stay the same.
			GameBoard.tiles[i].tag = tags[(i / 5) % 2 + 2 * (i % 5 % 2)];
		}
	}

	[Fact]
	public void ABoardWithNoMatchIsRebuiltOnNormal() {
		Play.NewGame();
		Object first = GameBoard.tiles[0];
		LeaveNoMatch();
		// Gives the game a turn to react to the retagged board.
		Play.Do("wait 0");
		// A rebuild makes new tile objects, which again read as the level-1 layout.
		Assert.NotEqual(first, GameBoard.tiles[0]);
		Assert.Equal(LevelOneBoard, Play.Board());
		Assert.True(UIPanel.OnScreen(GameObject.Find("txtNoMatch").transform.position));
	}

	[Fact]
	public void ABoardWithNoMatchEndsTheRoundOnTough() {
		Play.Launch();
		// These taps choose the tough difficulty before the new game starts.
		Play.Do("tap btnDifficultyOpen", "tap btnDifficulty", "tap btnDifficultyOK", "tap btnNewGame");
		LeaveNoMatch();
		Play.Do("wait 0");
		// On tough a board with no match costs all health and shows the lose panel instead of
		// rebuilding.
		Assert.Equal(0, Player.curHealth);
		Assert.True(Play.Showing("PanelLose"));
	}

	[Fact]
	public void DroppedTilesChainAgainOnceLanded() {
		Play.NewGame();
		// After the first drag, ids 19, 23 and 24 all hold Minion tiles that fell there, so the
		// second chain scores 3. On the level-1 layout, id 19 was a Coin.
		Play.Do("drag 11 16 21", "drag 19 23 24");
		Assert.Equal("Collect: 3 / 6", Play.Text("TextMatches"));
	}
}
