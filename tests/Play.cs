using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player program in the test's process: each launch starts as a new process would, with
/// the game's statics as at start and an empty save folder unless the last one is kept.
/// </summary>
public static class Play {
	// What the program printed since the last launch.
	public static StringWriter Output;
	static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	// The game's statics as a new process has them, taken before any test runs.
	[ModuleInitializer]
	internal static void TakeInitialStatics() {
		foreach (Type t in typeof(Player).Assembly.GetTypes()) {
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.IsLiteral && !f.IsInitOnly) {
					initial[f] = Copy(f.GetValue(null));
				}
			}
		}
	}

	static object Copy(object v) {
		if (v is ICloneable && !(v is string)) {
			return ((ICloneable)v).Clone();
		}
		return v is IList ? Activator.CreateInstance(v.GetType(), v) : v;
	}

	public static void Launch(bool keepSave = false) {
		string saveDir = Path.Combine(Path.GetTempPath(), "tilegame-test-" + Environment.ProcessId);
		if (!keepSave && Directory.Exists(saveDir)) {
			Directory.Delete(saveDir, true);
		}
		Environment.SetEnvironmentVariable("PLAYER_SAVE_DIR", saveDir);
		foreach (KeyValuePair<FieldInfo, object> f in initial) {
			f.Key.SetValue(null, Copy(f.Value));
		}
		Output = new StringWriter();
		Console.SetOut(Output);
		Host.Launch();
	}

	// A launch over a save at that level and highest level, with the sound off.
	public static void LaunchWithSave(int level, int highlevel) {
		Launch();
		PreviewLabs.PlayerPrefs.SetInt("level", level);
		PreviewLabs.PlayerPrefs.SetInt("highlevel", highlevel);
		PreviewLabs.PlayerPrefs.SetFloat("volume", 0f);
		PreviewLabs.PlayerPrefs.Flush();
		Launch(true);
	}

	// Every villager left flees, as minions make them.
	public static void ScareAllVillagers() {
		Top_Panel.VillagersRunAway(Top_Panel.num_villagers);
		Do("wait 0");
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

	// The text of the child of that name.
	public static string ChildText(GameObject parent, string child) {
		foreach (Transform t in parent.transform) {
			if (t.name == child) {
				return t.GetComponent<SpriteText>().PlainText;
			}
		}
		return null;
	}

	// The value on the stats list's row of that name.
	public static string Stat(string name) {
		GameObject row = Engine.scene.Find(g => g.name == "TextStatName" && g.GetComponent<SpriteText>().Text == name);
		return row == null ? null : ChildText(row.transform.parent.gameObject, "TextStatValue");
	}

	// The board's tile types by id, as show prints them.
	public static string Board() {
		string show = Host.Show();
		return show.Substring(show.IndexOf("Board: ") + 7).Trim();
	}
}
