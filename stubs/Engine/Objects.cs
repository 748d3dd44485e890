// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// transforms and scripts, with the frame loop, end-of-frame destroy and scene loading that drive them.
// Written from the game's calls; renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool Dead { get { return destroyed; } }

		// A destroyed object, or a component of a destroyed game object, compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.Dead;
			bool bn = (object)b == null || b.Dead;
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) {
			// A component passed here gives a null src and throws, unlike Unity, which clones the
			// component's game object and returns the cloned component.
			GameObject src = original as GameObject;
			return Engine.Clone(src, src.transform.position);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone((GameObject)original, position);
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if ((object)obj != null)
				Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.persistent = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool persistent;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>() {
			return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
		}
		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			if (!Engine.building && !isPrefab)
				Engine.Wake(new List<Component> { c });
			return c;
		}
		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (!isPrefab && c is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)c);
		}

		// Calls the named method, public or not, on every component that has it.
		public void SendMessage(string methodName, object value) {
			// A message that no component takes passes silently here, unlike Unity's default,
			// which logs an error when nothing receives it.
			foreach (Component c in components.ToArray())
				if (!c.Dead)
					Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) {
			foreach (GameObject g in Engine.scene)
				if (!g.destroyed && g.name == name)
					return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return Engine.scene.FindAll(g => !g.destroyed && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool Dead { get { return destroyed || gameObject == null; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Transform : Component, IEnumerable {
		Vector3 _position;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		// Children move with their parent.
		public Vector3 position {
			get { return _position; }
			set {
				Vector3 delta = value - _position;
				_position = value;
				foreach (Transform t in children)
					t.position += delta;
			}
		}
		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
			}
		}
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting this field calls nothing in this stub, unlike Unity, which calls OnEnable or
		/// OnDisable when a behaviour's enabled value changes.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (Engine.Step(c))
				Engine.coroutines.Add(c);
			return c;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The engine's part: the live scene, prefabs, the frame loop and scene loading. The player
	/// program sets the scene builder and drives the frames.
	/// </summary>
	public static class Engine {
		public const float FrameTime = 1f / 30f;
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static readonly List<string> errors = new List<string>();
		public static Action<int> sceneBuilder;
		public static int loadedLevel = -1;
		internal static int pendingLevel = -1;
		public static bool quit;
		internal static bool building;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// A launch starts from nothing: no objects, prefabs, settings read, touches or time.
		public static void Reset() {
			foreach (GameObject g in scene.ToArray())
				Kill(g);
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			resources.Clear();
			errors.Clear();
			loadedLevel = pendingLevel = -1;
			quit = false;
			Time.time = 0f;
			AudioListener.volume = 1f;
			Input.touches.Clear();
			PreviewLabs.PlayerPrefs.Forget();
		}

		// Takes a built object out of the scene so that it serves as a prefab.
		public static GameObject MakePrefab(GameObject go) {
			go.isPrefab = true;
			scene.Remove(go);
			foreach (Component c in go.components)
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			foreach (Transform t in go.transform.children)
				MakePrefab(t.gameObject);
			return go;
		}

		public static void LoadLevel(int level) {
			foreach (GameObject g in scene.ToArray())
				if (!g.persistent)
					Kill(g);
			destroyQueue.Clear();
			int first = behaviours.Count;
			building = true;
			try {
				sceneBuilder(level);
			} finally {
				building = false;
			}
			loadedLevel = level;
			Wake(behaviours.GetRange(first, behaviours.Count - first).ConvertAll(b => (Component)b));
		}

		internal static void Wake(List<Component> list) {
			foreach (Component c in list)
				Call(c, "Awake", null);
			foreach (Component c in list)
				Call(c, "OnEnable", null);
		}

		public static void Frame() {
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live)
				if (!b.Dead && !b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			foreach (MonoBehaviour b in live)
				if (!b.Dead && b.enabled)
					Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner.Dead || (Time.time >= c.resumeAt && !Step(c)))
					coroutines.Remove(c);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) {
					destroyQueue.Remove(d);
					Kill(d.Key);
				}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		internal static bool Step(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
				return false;
			}
			// Only WaitForSeconds delays here; any other yielded value, a nested routine included,
			// resumes on the next frame, whereas Unity waits for a yielded coroutine to finish.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.resumeAt = Time.time + (w != null ? w.seconds : 0f);
			return more;
		}

		static void Kill(Object obj) {
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform t in go.transform.children.ToArray())
					Kill(t.gameObject);
				foreach (Component c in go.components.ToArray())
					Kill(c);
				go.destroyed = true;
				go.transform.parent = null;
				scene.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			if (comp is MonoBehaviour) {
				// Only OnDisable is sent when a behaviour dies here; Unity also calls OnDestroy.
				Call(comp, "OnDisable", null);
				behaviours.Remove((MonoBehaviour)comp);
			}
			comp.destroyed = true;
		}

		// Clones a game object with its children and components; references inside the clone are
		// pointed at the clone's own parts.
		internal static GameObject Clone(GameObject src, Vector3 position) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject root = CloneTree(src, map, made);
			root.name = src.name + "(Clone)";
			root.transform.position = position;
			foreach (Component c in made)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v is Object && map.ContainsKey((Object)v))
							f.SetValue(c, map[(Object)v]);
						else if (v is Material)
							f.SetValue(c, new Material { color = ((Material)v).color });
						else if (v is IList && !(v is Array))
							f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
					}
			Wake(made);
			return root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> made) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.transform.position = src.transform.position;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				// MemberwiseClone copies every field, private ones included, while Unity copies
				// only serialized fields and leaves the others at their defaults.
				Component copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				if (copy is MonoBehaviour)
					((MonoBehaviour)copy).started = false;
				go.Attach(copy);
				map[c] = copy;
				made.Add(copy);
			}
			foreach (Transform t in src.transform.children)
				CloneTree(t.gameObject, map, made).transform.parent = go.transform;
			return go;
		}

		// Finds a method by name on the target's class or its bases, public or not, and calls it
		// with the value when it takes one parameter.
		public static bool Call(object target, string method, object value) {
			string key = target.GetType().FullName + "." + method + (value != null);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters().Length <= 1 && (m == null || (value != null) == (mi.GetParameters().Length == 1)))
							m = mi;
				methods[key] = m;
			}
			if (m == null)
				return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		static void Report(Exception e) {
			errors.Add(e.ToString());
			Console.WriteLine("Exception: " + e);
		}
	}
}
