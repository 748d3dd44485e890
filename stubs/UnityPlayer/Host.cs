// Part of the player program, the stand-in for the engine's player: starts on scene 0, runs the
// frame loop at a fixed step and takes the typed commands (tap, drag, wait, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace UnityPlayer {
	public static class Host {
		public static void Launch() {
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset();
			Scenes.Prefabs();
			Engine.sceneBuilder = Scenes.Build;
			Engine.LoadLevel(0);
			Run(2f);
		}

		public static void Run(float seconds) {
			// Frames are counted by adding Engine.FrameTime to t, so the count is the seconds
			// divided by that step, rounded up: a step of 0.02 gives 100 frames for 2 seconds. The
			// loop stops early once quit is set.
			for (float t = 0f; t < seconds && !Engine.quit; t += Engine.FrameTime)
				Engine.Frame();
		}

		// Runs one command; after each but show and quit, two seconds of frames.
		public static string Command(string line) {
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string output = string.Empty;
			float seconds;
			if (words.Length == 0)
				return output;
			switch (words[0]) {
				case "show":
					return Show();
				case "quit":
					Engine.quit = true;
					return output;
				case "tap":
					output = words.Length == 2 ? Tap(words[1]) : "usage: tap NAME\n";
					break;
				case "drag":
					output = Drag(new List<string>(words).GetRange(1, words.Length - 1));
					break;
				case "wait":
					if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						Run(seconds);
					else
						output = "usage: wait SECONDS\n";
					break;
				default:
					return "unknown command: " + words[0] + "\n";
			}
			Run(2f);
			return output;
		}

		static string Tap(string name) {
			GameObject go = GameObject.Find(name);
			UIControl control = go != null ? go.GetComponent<UIControl>() : null;
			if (control == null)
				return "no control named " + name + "\n";
			if (!control.controlIsEnabled)
				return name + " is disabled\n";
			// The tap goes straight to the control rather than through a touch in Input, so where
			// the control sits on screen plays no part here.
			control.Tap();
			return string.Empty;
		}

		// A finger goes down on the first tile, moves across the others and lifts on the last.
		public static string Drag(List<string> ids) {
			List<Vector2> points = new List<Vector2>();
			foreach (string word in ids) {
				int id;
				if (!int.TryParse(word, out id) || id < 1 || id > 25 || Engine.loadedLevel != 1 || GameBoard.tiles[id - 1] == null)
					return "no board tile " + word + "\n";
				Vector3 p = GameBoard.tiles[id - 1].transform.position;
				// Tile positions count from the screen centre, so half the screen size is added to
				// give touch coordinates, which Unity measures from the bottom-left corner.
				points.Add(new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f));
			}
			if (points.Count == 0)
				return "usage: drag ID ID ...\n";
			Touch(points[0], TouchPhase.Began);
			foreach (Vector2 p in points)
				Touch(p, TouchPhase.Moved);
			Touch(points[points.Count - 1], TouchPhase.Ended);
			Input.touches.Clear();
			return string.Empty;
		}

		static void Touch(Vector2 position, TouchPhase phase) {
			Input.touches.Clear();
			Input.touches.Add(new Touch { position = position, phase = phase });
			Engine.Frame();
		}

		// The plain sprites that a control holds, such as padlocks.
		static string Parts(GameObject go) {
			List<string> parts = new List<string>();
			foreach (Transform t in go.transform)
				if (t.GetComponent<UIControl>() == null && t.GetComponent<SpriteText>() == null)
					parts.Add(t.name);
			return parts.Count > 0 ? " with " + string.Join(", ", parts) : string.Empty;
		}

		// The screen as text: the scene, the panels showing, texts, controls, bars and the board.
		public static string Show() {
			StringBuilder texts = new StringBuilder(), controls = new StringBuilder(), bars = new StringBuilder();
			List<string> panels = new List<string>();
			foreach (GameObject go in Engine.scene) {
				string where = (go.GetComponent<Renderer>() != null && !go.GetComponent<Renderer>().enabled ? " (hidden)" : string.Empty)
					+ (UIPanel.OnScreen(go.transform.position) ? string.Empty : " (off screen)");
				UIPanel panel = go.GetComponent<UIPanel>();
				SpriteText text = go.GetComponent<SpriteText>();
				UIControl control = go.GetComponent<UIControl>();
				if (panel != null && panel.showing)
					panels.Add(go.name);
				if (text != null)
					texts.AppendLine("  " + go.name + ": " + text.PlainText + where);
				if (control is UIProgressBar)
					bars.AppendLine("  " + go.name + ": " + ((UIProgressBar)control).Value.ToString("F2", CultureInfo.InvariantCulture));
				else if (control != null)
					controls.AppendLine("  " + go.name + ": " + (control.controlIsEnabled ? "enabled" : "disabled")
						+ (control is UIStateToggleBtn ? " [" + ((UIStateToggleBtn)control).StateName + "]" : string.Empty)
						+ (control is UIRadioBtn && ((UIRadioBtn)control).Value ? " [selected]" : string.Empty)
						+ (control.Text.Length > 0 ? " \"" + control.Text + "\"" : string.Empty) + Parts(go) + where);
			}
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Scene " + Engine.loadedLevel);
			sb.AppendLine("Panels showing: " + string.Join(", ", panels));
			sb.Append("Texts:\n").Append(texts).Append("Controls:\n").Append(controls).Append("Bars:\n").Append(bars);
			if (Engine.loadedLevel == 1) {
				List<string> board = new List<string>();
				for (int i = 0; i < 25; i++)
					board.Add((i + 1) + " " + (GameBoard.tiles[i] == null ? "-" : GameBoard.tiles[i].tag.Replace("Tile", string.Empty)));
				sb.AppendLine("Board: " + string.Join(", ", board));
			}
			return sb.ToString();
		}
	}
}
