// Stand-in for the iTween tweening library and its iTweenPath: a small working replacement. Each
// tween is a component on the object that it moves; it runs over frames (by time or speed, after
// its delay) and sends its onupdate and oncomplete messages to their targets.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo }

	string method;
	Hashtable args;
	bool begun, stopped, loop;
	float elapsed, delay, duration, done;
	Vector3 from, to, baseScale;
	Vector3[] path;

	/// <summary>
	/// An odd trailing argument is dropped here, whereas iTween logs an error and returns null
	/// instead of a table.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveto", args); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
	public static void MoveFrom(GameObject target, Vector3 position, float time) { Launch(target, "movefrom", Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scaleto", Hash("scale", scale, "time", time)); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punchscale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "valueto", args); }

	public static void Stop(GameObject target) {
		foreach (iTween t in Running(target, null))
			t.Halt();
	}

	static List<iTween> Running(GameObject target, string method) {
		List<iTween> list = new List<iTween>();
		foreach (iTween t in target.GetComponents<iTween>())
			if (!t.stopped && (method == null || t.method == method))
				list.Add(t);
		return list;
	}

	static void Launch(GameObject target, string method, Hashtable args) {
		if (target == null)
			return;
		// A new punch or value tween takes over from the one of its kind already running.
		if (method == "punchscale" || method == "valueto")
			foreach (iTween old in Running(target, method))
				old.Halt();
		iTween t = target.AddComponent<iTween>();
		t.method = method;
		t.args = args;
		t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.loop = args.ContainsKey("looptype") && args["looptype"].ToString() == "loop";
		if (method == "movefrom") {
			t.to = target.transform.position;
			target.transform.position = (Vector3)args["position"];
		}
	}

	void Halt() {
		if (method == "punchscale" && begun)
			transform.localScale = baseScale;
		stopped = true;
		Destroy(this);
	}

	void Begin() {
		begun = true;
		from = transform.position;
		baseScale = transform.localScale;
		float distance = 0f;
		if (method == "moveto" && args.ContainsKey("path")) {
			path = (Vector3[])args["path"];
			Vector3 p = from;
			foreach (Vector3 node in path) {
				distance += (node - p).magnitude;
				p = node;
			}
		} else if (method == "moveto") {
			to = (Vector3)args["position"];
			distance = (to - from).magnitude;
		} else if (method == "movefrom") {
			distance = (to - from).magnitude;
		} else if (method == "moveby") {
			to = (Vector3)args["amount"];
			distance = to.magnitude;
		}
		duration = args.ContainsKey("speed") ? distance / Convert.ToSingle(args["speed"]) : args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	void Update() {
		if (stopped)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!begun)
			Begin();
		// No easetype is read, so every tween here runs linearly; iTween eases along its easetype
		// and uses easeOutExpo when none is given.
		float t = duration <= 0f ? 1f : Mathf.Clamp((elapsed - delay) / duration, 0f, 1f);
		Apply(t);
		if (t < 1f)
			return;
		if (loop) {
			elapsed = delay;
			done = 0f;
			return;
		}
		Halt();
		if (args.ContainsKey("oncomplete"))
			Target("oncompletetarget").SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}

	GameObject Target(string key) { return args.ContainsKey(key) ? (GameObject)args[key] : gameObject; }

	void Apply(float t) {
		switch (method) {
			case "moveto":
				transform.position = path != null ? OnPath(t) : Vector3.Lerp(from, to, t);
				break;
			case "movefrom":
				transform.position = Vector3.Lerp(from, to, t);
				break;
			case "moveby":
				transform.position += to * (t - done);
				done = t;
				break;
			case "scaleto":
				transform.localScale = Vector3.Lerp(baseScale, (Vector3)args["scale"], t);
				break;
			case "punchscale":
				transform.localScale = baseScale + (Vector3)args["amount"] * (Mathf.Sin(t * Mathf.PI * 2f) * (1f - t));
				break;
			case "valueto":
				object a = args["from"];
				float v = Convert.ToSingle(a) + (Convert.ToSingle(args["to"]) - Convert.ToSingle(a)) * t;
				object value = a is int ? (object)Mathf.RoundToInt(v) : v;
				// Only valueto sends onupdate here, once a frame; iTween also sends onupdate each
				// frame for move, scale and punch tweens, and no onstart is ever sent here.
				Target("onupdatetarget").SendMessage((string)args["onupdate"], value);
				break;
		}
	}

	// Moves along the path's nodes at an even pace from where the tween began.
	Vector3 OnPath(float t) {
		// The nodes are joined by straight segments, where iTween follows a curve through them.
		List<Vector3> nodes = new List<Vector3> { from };
		nodes.AddRange(path);
		float total = 0f;
		for (int i = 1; i < nodes.Count; i++)
			total += (nodes[i] - nodes[i - 1]).magnitude;
		float left = total * t;
		for (int i = 1; i < nodes.Count; i++) {
			float len = (nodes[i] - nodes[i - 1]).magnitude;
			if (left <= len && len > 0f)
				return Vector3.Lerp(nodes[i - 1], nodes[i], left / len);
			left -= len;
		}
		return nodes[nodes.Count - 1];
	}
}

/// <summary>
/// A named path placed in the scene.
/// </summary>
public class iTweenPath : MonoBehaviour {
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName) {
		foreach (GameObject g in Engine.scene) {
			iTweenPath p = g.GetComponent<iTweenPath>();
			if (p != null && p.pathName == requestedName)
				return p.nodes.ToArray();
		}
		return null;
	}
}
