using System;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player program in the test's process: each launch starts as a new process would, with
/// the game's statics as at start and a save folder of its own unless the last one is kept.
/// </summary>
public static class Play {
	static string saveDir;

	public static void Launch(bool keepSave = false) {
		if (!keepSave || saveDir == null) {
			saveDir = Path.Combine(Path.GetTempPath(), "tilegame-test-" + Guid.NewGuid().ToString("N"));
		}
		Environment.SetEnvironmentVariable("PLAYER_SAVE_DIR", saveDir);
		foreach (Type t in typeof(Player).Assembly.GetTypes()) {
			if (t.TypeInitializer != null) {
				t.TypeInitializer.Invoke(null, null);
			}
		}
		Host.Launch();
	}

	// A new game from the title screen, at level 1.
	public static void NewGame() {
		Launch();
		Do("tap btnNewGame");
	}

	// Runs the commands; none may print a complaint or make the game throw.
	public static void Do(params string[] commands) {
		foreach (string c in commands) {
			Assert.Equal(string.Empty, Host.Command(c));
		}
		Assert.Empty(Engine.errors);
	}

	public static string Text(string name) {
		return GameObject.Find(name).GetComponent<SpriteText>().PlainText;
	}

	public static T Get<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static bool Showing(string panel) {
		return Get<UIPanel>(panel).showing;
	}

	// The board's tile types by id, as show prints them.
	public static string Board() {
		string show = Host.Show();
		return show.Substring(show.IndexOf("Board: ") + 7).Trim();
	}
}
