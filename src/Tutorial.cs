/*
 * Re-enables the menu button and sets the player state to Playing.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	
	public void StartGame() {
		UIStateToggleBtn b = GameObject.Find("btnMenu").GetComponent<UIStateToggleBtn>();
		b.controlIsEnabled = true;
		Player._pState = Player.PlayerState.Playing;
	}
	
}
