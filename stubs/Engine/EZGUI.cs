// Stand-in for the EZ GUI user-interface library: text, sprites, buttons, toggles, radio buttons,
// tabs, panels, progress bars and scroll lists. A small working replacement: controls take taps
// and call their delegates and their method to invoke; panels come in and go away.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public struct POINTER_INFO {
	public enum INPUT_EVENT { PRESS, TAP }
	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIObject {
	GameObject gameObject { get; }
	string name { get; set; }
	bool controlIsEnabled { get; set; }
	object Data { get; set; }
	void AddInputDelegate(EZInputDelegate del);
	void AddValueChangedDelegate(EZValueChangedDelegate del);
}

public class EZAnimation {
	public enum EASING_TYPE { Linear }
}

public class SpriteText : MonoBehaviour {
	public enum Alignment_Type { Left, Center, Right }
	public enum Anchor_Pos { Middle_Left, Middle_Right }
	public string Text = string.Empty;
	public Color color = Color.white;
	public Alignment_Type alignment;
	public Anchor_Pos anchor;
	public void SetColor(Color c) { color = c; }
	// The text as shown, without its colour tags.
	public string PlainText { get { return Regex.Replace(Text, @"RGBA\([^)]*\)", string.Empty); } }
}

public class PackedSprite : MonoBehaviour {
	public string animation = string.Empty;
	public Color Color = Color.white;
	public void PlayAnim(string name) { animation = name; }
	public void PlayAnim(int index) { animation = "#" + index; }
	public void PlayAnimInReverse(int index) { animation = "#" + index + " reversed"; }
	public void SetColor(Color c) { Color = c; }
}

/// <summary>
/// What every control shares. A tap on an enabled control makes it ACTIVE, sends PRESS to its
/// input delegates, makes its own change, sends TAP, calls its value-changed delegates and its
/// method to invoke, then returns to NORMAL.
/// </summary>
public class UIControl : MonoBehaviour, IUIObject {
	public enum CONTROL_STATE { NORMAL, ACTIVE }
	public CONTROL_STATE controlState;
	bool _enabled = true;
	public object Data { get; set; }
	public string Text = string.Empty;
	public Color color = Color.white;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();
	List<EZValueChangedDelegate> changeDelegates = new List<EZValueChangedDelegate>();

	public virtual bool controlIsEnabled { get { return _enabled; } set { _enabled = value; } }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegates.Add(del); }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegates.Add(del); }
	public void SetColor(Color c) { color = c; }

	public void Tap() {
		if (!controlIsEnabled)
			return;
		controlState = CONTROL_STATE.ACTIVE;
		SendInput(POINTER_INFO.INPUT_EVENT.PRESS);
		if (controlIsEnabled)
			Change();
		SendInput(POINTER_INFO.INPUT_EVENT.TAP);
		foreach (EZValueChangedDelegate d in changeDelegates.ToArray())
			d(this);
		if (scriptWithMethodToInvoke != null)
			Engine.Call(scriptWithMethodToInvoke, methodToInvoke, null);
		controlState = CONTROL_STATE.NORMAL;
	}

	void SendInput(POINTER_INFO.INPUT_EVENT evt) {
		POINTER_INFO ptr = new POINTER_INFO { evt = evt };
		foreach (EZInputDelegate d in inputDelegates.ToArray())
			d(ref ptr);
	}

	protected virtual void Change() { }
}

public class UIButton : UIControl {
	public SpriteText spriteText;
}

public class UIListItem : UIButton { }

public class UIListItemContainer : UIControl {
	public void AddChild(GameObject go) { go.transform.parent = transform; }
}

/// <summary>
/// Radio buttons with the same group number in the scene exclude each other.
/// </summary>
public class UIRadioBtn : UIControl {
	public int radioGroup;
	bool _value;
	public virtual bool Value {
		get { return _value; }
		set {
			_value = value;
			if (value)
				foreach (GameObject g in Engine.scene.ToArray()) {
					UIRadioBtn r = g.GetComponent<UIRadioBtn>();
					if (r != null && r != this && r.radioGroup == radioGroup && r.GetType() == GetType())
						r._value = false;
				}
		}
	}
	protected override void Change() { Value = true; }
}

/// <summary>
/// A tab brings in its panel through the panel manager that holds the panel.
/// </summary>
public class UIPanelTab : UIRadioBtn {
	public UIPanel panel;
	protected override void Change() {
		Value = true;
		UIPanelManager manager = panel.transform.parent != null ? panel.transform.parent.GetComponent<UIPanelManager>() : null;
		if (manager != null)
			manager.BringInImmediate(panel);
		else
			panel.BringIn();
	}
}

/// <summary>
/// A toggle shows one of its states. The state named "Disabled" goes with a disabled control.
/// </summary>
public class UIStateToggleBtn : UIControl {
	public string[] states = { "On", "Off" };
	int state;

	public int StateNum { get { return state; } }
	public string StateName { get { return states[state]; } }

	public override bool controlIsEnabled {
		get { return base.controlIsEnabled; }
		set {
			base.controlIsEnabled = value;
			int disabled = System.Array.IndexOf(states, "Disabled");
			if (!value && disabled >= 0)
				state = disabled;
			else if (value && state == disabled)
				state = 0;
		}
	}

	public void SetToggleState(string name) {
		int i = System.Array.IndexOf(states, name);
		if (i >= 0)
			SetToggleState(i);
	}
	public void SetToggleState(int s) {
		state = s;
		base.controlIsEnabled = StateName != "Disabled";
	}

	protected override void Change() {
		do
			state = (state + 1) % states.Length;
		while (StateName == "Disabled");
	}
}

public class UIProgressBar : UIControl {
	public float Value;
	public Color Color = Color.white;
}

/// <summary>
/// A panel shows while it is on the screen: Dismiss moves it away, BringIn back to where it stood
/// when first brought in or dismissed.
/// </summary>
public class UIPanel : MonoBehaviour {
	public int index;
	public bool controlIsEnabled = true;
	bool homeSet;
	Vector3 home;

	public bool showing { get { return OnScreen(transform.position); } }

	public static bool OnScreen(Vector3 p) { return Mathf.Abs((int)p.x) <= 500 && Mathf.Abs((int)p.y) <= 700; }

	void SetHome() {
		if (!homeSet) {
			home = transform.position;
			homeSet = true;
		}
	}
	public void BringIn() {
		SetHome();
		transform.position = home;
	}
	public void Dismiss() {
		SetHome();
		if (showing)
			transform.position += new Vector3(2000f, 0f, 0f);
	}
}

/// <summary>
/// Shows one of the panels that it holds at a time.
/// </summary>
public class UIPanelManager : MonoBehaviour {
	List<UIPanel> Panels() {
		List<UIPanel> list = new List<UIPanel>();
		foreach (Transform t in transform)
			if (t.GetComponent<UIPanel>() != null)
				list.Add(t.GetComponent<UIPanel>());
		return list;
	}
	public void BringInImmediate(UIPanel panel) {
		foreach (UIPanel p in Panels())
			if (p != panel)
				p.Dismiss();
		panel.BringIn();
	}
	public void BringInImmediate(string name) { BringInImmediate(Panels().Find(p => p.name == name)); }
	public void BringInImmediate(int index) { BringInImmediate(Panels().Find(p => p.index == index)); }
	public void Dismiss() {
		foreach (UIPanel p in Panels())
			p.Dismiss();
	}
}

/// <summary>
/// Lists the items placed in the scene and those it creates from a prefab, one under another.
/// </summary>
public class UIScrollList : MonoBehaviour {
	public List<GameObject> sceneItems = new List<GameObject>();
	List<GameObject> items = new List<GameObject>();
	public float ScrollPosition;

	public int Count { get { return sceneItems.Count + items.Count; } }

	public IUIObject CreateItem(GameObject prefab) { return CreateItem(prefab, null); }
	public IUIObject CreateItem(GameObject prefab, string text) {
		GameObject item = (GameObject)Instantiate(prefab, transform.position - new Vector3(0f, 40f * Count, 0f), Quaternion.identity);
		item.transform.parent = transform;
		items.Add(item);
		IUIObject control = item.GetComponent<IUIObject>();
		if (text != null)
			((UIControl)control).Text = text;
		return control;
	}
	public void ClearList(bool destroy) {
		if (destroy)
			foreach (GameObject item in items)
				Destroy(item);
		items.Clear();
	}
	public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing) {
		ScrollPosition = Count > 1 ? (float)index / (Count - 1) : 0f;
	}
}
