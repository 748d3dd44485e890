using UnityEngine;

/// <summary>
/// Coins.
/// </summary>
public class Coins: MonoBehaviour {
	/// <summary>
	/// Static and assigned only in Start, so anything that reads it before a Coins instance starts
	/// gets null.
	/// </summary>
	public static SpriteText coincount;

    public Coins() {
    }
	void Start () {
		//get the coin text
		coincount = GameObject.Find("CoinText").GetComponent<SpriteText>();
		// The first display shows the raw number; CoinUpdate formats later values with group
		// separators.
		coincount.Text = string.Empty + Player.curCoins;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {

	}
	
	/// <summary>
	/// Coins Update.
	/// </summary>
	void CoinUpdate (int w) {
        // N0 formats with the current culture and no decimals, e.g. 12345 becomes "12,345" under
        // an English culture.
        coincount.Text = string.Empty + w.ToString("N0");
	}
}
