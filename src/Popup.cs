using UnityEngine;

/// <summary>
/// Shows a message in the game's popup, the same panel that Player.Tip uses.
/// </summary>
public class Popup {
	public static void Message(string text) {
		GameObject.Find("TextTipPopup").GetComponent<SpriteText>().Text = text;
		GameObject.Find("PopupTips").GetComponent<UIPanel>().BringIn();
	}
}
