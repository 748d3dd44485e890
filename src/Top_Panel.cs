/*
 * Builds the crowd of enemy villagers on the top panel and counts how many remain. Start loads the
 * villager prefabs, spawns the level's crowd and tints the panel by the saved difficulty.
 * Villagers are removed from the front as they run away, and Update calls Player.WinLevel whenever
 * the count is at or below zero.
 */
using UnityEngine;

public class Top_Panel : MonoBehaviour {
	
	const int maxVillagers = 200;
	public UIPanel eviltrees;
	public PackedSprite top_panel;
	/// <summary>
	/// These are static slots; a non-null first slot means the crowd already exists, so it is not
	/// rebuilt.
	/// </summary>
	public static GameObject[] villagers = new GameObject[maxVillagers];
	public static int num_villagers = 10;
	public static int lvlnumvillagers = 0;
	public static GameObject[] enemy_villagers = new GameObject[8];
	public static float toppanel_z = -7.0f;
	
	void Start () {

		enemy_villagers[0] = (GameObject)Resources.Load("farmer");
		enemy_villagers[1] = (GameObject)Resources.Load("villager");
		enemy_villagers[2] = (GameObject)Resources.Load("swordsman");
		enemy_villagers[3] = (GameObject)Resources.Load("archer");
		enemy_villagers[4] = (GameObject)Resources.Load("priest");
		enemy_villagers[5] = (GameObject)Resources.Load("paladin");
		enemy_villagers[6] = (GameObject)Resources.Load("hunter");
		enemy_villagers[7] = (GameObject)Resources.Load("villager");
		
		CreateVillagersForLevel(Player.level);
		
		int curdiff = PreviewLabs.PlayerPrefs.GetInt("difficulty");
		if(curdiff == 1) {
			eviltrees.BringIn();
			top_panel.Color = new Color(1.0f, 0.3f, 0.0f, 1);
		}
		else {
			eviltrees.Dismiss();
			top_panel.Color = Color.white;
		}
	}
	
	public static void CreateVillagersForLevel(int level) {
		//only create new ones if they don't exist
		if(villagers[0] == null) {
			if(level <= 0)
				num_villagers = 10;
			else if(level < 10) {
				// Levels 1 to 9 give ten villagers per level, so 3 gives 30. From level 10 on the
				// count is 80 plus ten times the last digit, so 10 gives 80 and 27 gives 150.
				num_villagers = level % 10 * 10;
			}
			else {
				num_villagers = 80 + level % 10 * 10;
			}
			lvlnumvillagers = num_villagers;
			for(int i=0; i<num_villagers; i++) {
				// Picks one of five depth bands from 1 to 5. Higher bands sit further right and
				// up, at larger z, and smaller.
				int j = Random.Range(1, 6);
				int ypos = 0;
				int xpos = 350;
				float zpos = 0;
				float size = 1.0f;
				if(j == 1) {
					xpos = Random.Range(-320, -280);
					ypos = 302;
					zpos = toppanel_z;
					size = 1.0f;
				}
				else if(j == 2) {
					xpos = Random.Range(-300, -260);
					ypos = 311;
					zpos = toppanel_z + 0.1f;
					size = 0.8f;
				}
				else if(j == 3) {
					xpos = Random.Range(-290, -250);
					ypos = 318;
					zpos = toppanel_z + 0.2f;
					size = 0.7f;
				}
				else if(j == 4) {
					xpos = Random.Range(-270, -230);
					ypos = 328;
					zpos = toppanel_z + 0.25f;
					size = 0.6f;
				}
				else if(j == 5) {
					xpos = Random.Range(-250, -225);
					ypos = 333;
					zpos = toppanel_z + 0.35f;
					size = 0.5f;
				}
				// The current villager type's hash code minus one indexes the prefab table, so
				// that value must be from 1 to 8.
				villagers[i] = (GameObject)Instantiate(enemy_villagers[Villager.curVillagerType.GetHashCode()-1], new Vector3(xpos, ypos, zpos), Quaternion.identity);
				iTween.ScaleTo(villagers[i], new Vector3(size, size, 0.0f), 0.1f);
			}
			
			GameBoard.SetEnemyChance(villagers[0].transform.position.x);
		}
		
		GameObject tvillagers = GameObject.Find("TextVillager");
		SpriteText tt = tvillagers.GetComponent<SpriteText>();
		tt.Text = Villager.curVillagerType.ToString() + "s: " + num_villagers;
	}
	
	// Update is called once per frame
	void Update () {
		if(num_villagers <= 0) {
			Player.WinLevel();
		}
	}
	
	public static void VillagersRunAway(int numrun) {
		int i = 0;
		// Finds the first occupied slot and updates the enemy chance from its x. Then each
		// occupied slot among the next numrun slots runs away, is cleared and lowers the count.
		foreach(GameObject villager in villagers) {
			if(villager != null) {
				GameBoard.SetEnemyChance(villager.transform.position.x);
				break;
			}
			i++;
		}
		if(i < maxVillagers) {
			for(int j=i;j<(i+numrun);j++) {
				if(villagers[j] != null) {
					villagers[j].GetComponent<Villager>().RunAway();
					villagers[j] = null;
					num_villagers--;
				}
			}
		}
	}
	
}
