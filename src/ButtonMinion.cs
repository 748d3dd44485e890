/*
 * Drives the minion release button. NewLevel picks the minion type, its meter cost and its scare
 * strength from the player's level band, then dims and disables the button. CheckMinionReady
 * enables the button once the minion meter reaches the cost. A press spends the cost, spawns a
 * swarm of animated sprites that tween away to the left, and tells the villagers to run. Prefabs
 * and release sounds live in arrays indexed by the minion type's enum value, so their order must
 * match the enum.
 */
using UnityEngine;
using System.Collections;

public class ButtonMinion : MonoBehaviour {
	
	/// <summary>
	/// Assigned in NewLevel, so CheckMinionReady and ReleaseMinion depend on NewLevel having run
	/// first, which Start ensures.
	/// </summary>
	UIStateToggleBtn minionbutton;
	
	/// <summary>
	/// Static, so every button instance shares it; NewLevel replaces it at each level.
	/// </summary>
	public static Material btnmat;

    /// <summary>
    /// Indexed by (int)minionType; slot 7 (Garlic) reuses the bat prefab.
    /// </summary>
    GameObject[] anim_prefab = new GameObject[8];
	/// <summary>
	/// Holds at most 50 spawned minions; the largest spawn count, for bats, is exactly 50.
	/// </summary>
	GameObject[] minions = new GameObject[50];
	/// <summary>
	/// The enum order carries meaning: it indexes anim_prefab and release and sets the spawn count
	/// in ReleaseMinion.
	/// </summary>
	public enum minionType {Bat, Rat, Spider, Wraith, Zombie, Skeleton, DireWolf, Garlic}
	
    public static minionType curMinionType = minionType.Bat;
    /// <summary>
    /// Minion meter cost of one release, and also the threshold that CheckMinionReady compares
    /// against.
    /// </summary>
    public static int curNumFill = 6;
    /// <summary>
    /// Passed to Top_Panel.VillagersRunAway on each release.
    /// </summary>
    public static int curScareLvl = 4;
    /// <summary>
    /// Indexed the same way as anim_prefab; Garlic reuses the bat sound.
    /// </summary>
    public static AudioSource[] release = new AudioSource[8];
	
	void Start () {
		IUIObject v = GetComponent<IUIObject>();
		v.AddInputDelegate(MyDelegate);
		
		anim_prefab[0] = Resources.Load("bat") as GameObject;
		anim_prefab[1] = Resources.Load("rat") as GameObject;
		anim_prefab[2] = Resources.Load("spider") as GameObject;
		anim_prefab[3] = Resources.Load("wraith") as GameObject;
		anim_prefab[4] = Resources.Load("zombie") as GameObject;
		anim_prefab[5] = Resources.Load("skeleton") as GameObject;
		anim_prefab[6] = Resources.Load("wolf") as GameObject;
		anim_prefab[7] = Resources.Load("bat") as GameObject;
		
		// NewLevel must run before any press because it assigns minionbutton; it does not use the
		// sounds looked up below.
		NewLevel ();
		
		release[0] = GameObject.Find("Sound_bats").GetComponent<AudioSource>();
		release[1] = GameObject.Find("Sound_rats").GetComponent<AudioSource>();
		release[2] = GameObject.Find("Sound_spider").GetComponent<AudioSource>();
		release[3] = GameObject.Find("Sound_wraith").GetComponent<AudioSource>();
		release[4] = GameObject.Find("Sound_zombie").GetComponent<AudioSource>();
		release[5] = GameObject.Find("Sound_skeleton").GetComponent<AudioSource>();
		release[6] = GameObject.Find("Sound_wolf").GetComponent<AudioSource>();
		release[7] = GameObject.Find("Sound_bats").GetComponent<AudioSource>();
	}
	
	public void CheckMinionReady(){
		// Outside the three blocked states, the button is enabled once Player.curMinion reaches
		// curNumFill, for example 6 of 6 for bats. In Pause, Win or Lose, the button keeps
		// whatever state it had.
		if(Player._pState != Player.PlayerState.Pause 
				&& Player._pState != Player.PlayerState.Win
				&& Player._pState != Player.PlayerState.Lose)
		{
			if(Player.curMinion >= curNumFill){
				minionbutton.controlIsEnabled = true;
				// Full grey when ready; dimmer and 40% opaque when not.
				GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			} else {
				minionbutton.controlIsEnabled = false;
				GetComponent<Renderer>().material.color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
			}
		}
	}
	
	private void MyDelegate(ref POINTER_INFO ptr){
		// Only the press event releases minions; all other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ){
			ReleaseMinion();
		}
	}
	
	public void NewLevel(){
		
		// Each minion type covers ten levels, and cost and scare strength grow from 6 and 4 for
		// bats to 18 and 18 for garlic. Levels below 0 or from 80 up fall back to rats with the
		// bat band's cost and scare strength.
		if(Player.level >= 0 && Player.level < 10){
			curMinionType = ButtonMinion.minionType.Bat;
			curScareLvl = 4;
			curNumFill = 6;
			btnmat = Resources.Load("btnMinion_bat") as Material;
		} else if(Player.level >= 10 && Player.level < 20){
			curMinionType = ButtonMinion.minionType.Rat;
			curScareLvl = 6;
			curNumFill = 6;
			btnmat = Resources.Load("btnMinion_rat") as Material;
		} else if(Player.level >= 20 && Player.level < 30){
			curMinionType = ButtonMinion.minionType.Spider;
			curScareLvl = 6;
			curNumFill = 9;
			btnmat = Resources.Load("btnMinion_spider") as Material;
		} else if(Player.level >= 30 && Player.level < 40){
			curMinionType = ButtonMinion.minionType.Wraith;
			curScareLvl = 9;
			curNumFill = 9;
			btnmat = Resources.Load("btnMinion_wraith") as Material;
		} else if(Player.level >= 40 && Player.level < 50){
			curMinionType = ButtonMinion.minionType.Zombie;
			curScareLvl = 9;
			curNumFill = 12;
			btnmat = Resources.Load("btnMinion_zombie") as Material;
		} else if(Player.level >= 50 && Player.level < 60){
			curMinionType = ButtonMinion.minionType.Skeleton;
			curScareLvl = 12;
			curNumFill = 12;
			btnmat = Resources.Load("btnMinion_skeleton") as Material;
		} else if(Player.level >= 60 && Player.level < 70){
			curMinionType = ButtonMinion.minionType.DireWolf;
			curScareLvl = 15;
			curNumFill = 15;
			btnmat = Resources.Load("btnMinion_wolf") as Material;

		} else if(Player.level >= 70 && Player.level < 80){
			curMinionType = ButtonMinion.minionType.Garlic;
			curScareLvl = 18;
			curNumFill = 18;
			// Garlic has no material of its own and reuses the bat one.
			btnmat = Resources.Load("btnMinion_bat") as Material;

		} else {
			//default to rats
			curMinionType = ButtonMinion.minionType.Rat;
			curScareLvl = 4;
			curNumFill = 6;
			btnmat = Resources.Load("btnMinion_rat") as Material;
		}
	    
        minionbutton = GetComponent<UIStateToggleBtn>();
        gameObject.GetComponent<Renderer>().material = btnmat;

        // Each new level starts with the button disabled and dimmed until CheckMinionReady sees a
        // full meter.
        minionbutton.controlIsEnabled = false;
        GetComponent<Renderer>().material.color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
		
	}
	
	public void ReleaseMinion(){ 
        release[(int)curMinionType].Play();
        if (Player._pState != Player.PlayerState.Pause
                && Player._pState != Player.PlayerState.Win
                && Player._pState != Player.PlayerState.Lose)
        {
            // Spends the full cost from the minion meter before spawning.
            Player.SetMeters(-curNumFill, GameBoard.TileTypes.Minion);

            // Later types spawn fewer minions: Bat (0) gives 50, Rat (1) 42, Skeleton (5) 10 and
            // DireWolf (6) 2. From Garlic (7) on, the count is below one, so neither loop runs.
            int num_minions = 50 - ((int)curMinionType * 8);
			//instantiate the minions
			for (int i=0; i<num_minions; i++)
			{
				// Each type gets its own spawn box and scale; x, y and z are drawn from integer
				// ranges.
				if (curMinionType == minionType.Bat)		//bats
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(500, 800), UnityEngine.Random.Range(350, 450), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(1.5f, 1.5f, 0);
				}
				else if (curMinionType == minionType.Spider)			// Spiders
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(500, 600), UnityEngine.Random.Range(335, 340), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(1.5f, 1.5f, 0);
				}
				else if (curMinionType == minionType.Rat)		//rats
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(450, 600), UnityEngine.Random.Range(320, 330), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(2.5f, 1f, 0);
				}
				else if (curMinionType == minionType.Wraith)		//wraiths
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(500, 800), UnityEngine.Random.Range(340, 380), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(2.5f, 2.5f, 0);
				}
				else if (curMinionType == minionType.DireWolf)
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(500, 600), UnityEngine.Random.Range(335, 340), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(3f, 2f, 0);
				}
				else if (curMinionType == minionType.Skeleton)
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(400, 500), UnityEngine.Random.Range(335, 340), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(3f, 2f, 0);
				}
				else if (curMinionType == minionType.Zombie)
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(400, 450), UnityEngine.Random.Range(335, 340), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(3f, 2f, 0);
				}
				else
				{
					minions[i] = (GameObject)Instantiate(anim_prefab[(int)curMinionType], new Vector3(UnityEngine.Random.Range(500, 800), UnityEngine.Random.Range(360, 460), UnityEngine.Random.Range(-8, -7)), Quaternion.identity);
					minions[i].transform.localScale = new Vector3(1.5f, 1.5f, 0);
				}
				PackedSprite spr = minions[i].GetComponent<PackedSprite>();
				// The integer Range(-1, 1) returns -1 or 0, so about half the minions play their
				// animation in reverse.
				if(UnityEngine.Random.Range(-1, 1) == 0){  spr.PlayAnimInReverse(0); }
				else { spr.PlayAnim(0);	}
			}
			
			// Declared outside the loop and set only in the rat branch, so for the other types it
			// stays false and they move with MoveBy.
			bool usehop = false;
			//send them off the screen
			for(int i=0; i<num_minions; i++)
			{
				Hashtable ani = null;
				
				if (curMinionType == minionType.Bat)		//bats
				{
					ani = iTween.Hash("amount", new Vector3(-1400f, UnityEngine.Random.Range(-25, 25), 0), "speed", UnityEngine.Random.Range(100f, 300f));
				}
				else if (curMinionType == minionType.Spider)			// Spiders
				{
					ani = iTween.Hash("amount", new Vector3(-1400f, 0, 0), "speed", UnityEngine.Random.Range(50f, 100f));
				}
				else if (curMinionType == minionType.Rat)		//rats
				{
					// The integer Range(1, 4) yields 1, 2 or 3, so about one rat in three follows
					// the RatHop path instead of running straight.
					if(UnityEngine.Random.Range(1,4) == 3)
					{
						usehop = true;
						ani = iTween.Hash("path", iTweenPath.GetPath("RatHop"), "speed", UnityEngine.Random.Range(80f, 120f)); //hop
					} else
					{
						usehop = false;
						ani = iTween.Hash("amount", new Vector3(-1400f, 0, 0), "speed", UnityEngine.Random.Range(40f, 80f));  //rats
					}
				}
				else if (curMinionType == minionType.Wraith)		//wraiths
				{
					ani = iTween.Hash("amount", new Vector3(-1400f, 0, 0), "speed", UnityEngine.Random.Range(75f, 125f));  
				}
				else if (curMinionType == minionType.DireWolf)
				{
					ani = iTween.Hash("amount", new Vector3(-1400f, 0, 0), "speed", UnityEngine.Random.Range(50f, 75f));  
				}
				else if (curMinionType == minionType.Zombie)
				{
					ani = iTween.Hash("amount", new Vector3(-1400f, 0, 0), "speed", UnityEngine.Random.Range(20f, 40f)); 
				}
				else if (curMinionType == minionType.Skeleton)
				{
					ani = iTween.Hash("amount", new Vector3(-1400f, 0, 0), "speed", UnityEngine.Random.Range(40f, 60f));  
				}

				// Path hashes go to MoveTo and amount hashes to MoveBy; an amount of -1400 on x
				// shifts each minion 1400 units left of where it spawned.
				if(usehop)
					iTween.MoveTo(minions[i], ani);
				else
					iTween.MoveBy(minions[i], ani); 
			}
			
			// Rechecks readiness after the meter was spent so the button reflects the reduced
			// meter, then scares the villagers by curScareLvl and refreshes their text.
			CheckMinionReady();
			Top_Panel.VillagersRunAway(curScareLvl);
            Player.SetVillagerText();
        }
	}
}
