// Stand-in for the game engine's runtime services (UnityEngine): log, application, screen, time,
// touch input, sound, particles, materials, renderers, camera and resources. Plain stand-ins: nothing
// is drawn or heard; each keeps the state that the game reads back.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		// The save folder: the setting PLAYER_SAVE_DIR, or a folder in the user's data folder.
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("PLAYER_SAVE_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tilegame");
				return dir;
			}
		}
		// The scene switches at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Screen {
		public static int width = 640;
		public static int height = 960;
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// The player program sets the touches of each frame.
	public static class Input {
		public static List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Texture : Object { }

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
		// The drawn size in world units, set by the scene.
		public Vector3 size = new Vector3(100f, 100f, 1f);
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
		public bool isVisible { get { return enabled; } }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 480f;
		public static Camera main {
			get {
				foreach (GameObject g in Engine.scene) {
					Camera c = g.GetComponent<Camera>();
					if (c != null)
						return c;
				}
				return null;
			}
		}
		// The camera looks at the origin; one world unit is one pixel.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return new Vector3(p.x - Screen.width / 2f + transform.position.x, p.y - Screen.height / 2f + transform.position.y, p.z);
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			Object o;
			return Engine.resources.TryGetValue(path, out o) ? o : null;
		}
	}
}
