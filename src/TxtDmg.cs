using UnityEngine;
using System.Collections;

public class TxtDmg : MonoBehaviour
{
	public static SpriteText txtdmg;
	// Use this for initialization
	void Start ()
	{
		//need resources folder for loading at runtime if the object will eventually be removed
		GameObject _prefab = (GameObject)Resources.Load("TextDamage");
		// The text is set on the prefab's own SpriteText, so copies made later start with "-" plus
		// the villager type's hash code.
		txtdmg = _prefab.GetComponent<SpriteText>();
		txtdmg.Text = "-" + Villager.curVillagerType.GetHashCode();
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public static void SetDmgTxt() {
		txtdmg.Text = "-" + Villager.curVillagerType.GetHashCode();
	}

	void RemoveDmg(Hashtable t) {
		//if allowed to get past pause screen, need this
		//should show disco damage until unpaused
		if(Player._pState != Player.PlayerState.Pause && 
			t != null && t.ContainsKey("tile") && t["tile"] != null)
			if((Tile)t["tile"] != null)
				((Tile)t["tile"]).GetComponent<PackedSprite>().SetColor(Color.white);
		// The damage object is destroyed even while paused. Only the tile colour reset waits for
		// unpause.
		if(t != null && t.ContainsKey("dmg") && t["dmg"] != null)
			Destroy((GameObject)t["dmg"]);
	}

	void DmgUpdate(string w) {
		txtdmg.Text = w;
	}
}
