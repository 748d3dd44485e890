using UnityEngine;

public class VillagerText : MonoBehaviour
{
	public static SpriteText villagertext;

	// Use this for initialization
	void Start ()
	{
		villagertext = GameObject.Find("TextVillager").GetComponent<SpriteText>();
		villagertext.Text = Villager.curVillagerType.ToString() + "s: " + Top_Panel.num_villagers;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// The count is passed in rather than read from Top_Panel, so the caller chooses the value
	/// shown.
	/// </summary>
	void VillagerUpdate(int w)
	{
		villagertext.Text = Villager.curVillagerType.ToString() + "s: " + w;
	}

}
