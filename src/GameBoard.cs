/*
 * Runs a 5x5 match board. It builds tiles from loaded prefabs, lets the player drag a chain
 * through neighbouring tiles of one kind, and when the touch ends it scores the chain, clears it
 * and drops new tiles in. Tiles sit in the static tiles array by id 1 to 25: ids 1-5 are the
 * leftmost column from bottom to top, so ±1 is vertical, ±5 horizontal and ±4/±6 diagonal.
 * AddTileSelected grows the shared activeTileList and the drawn line, and Update reads and clears
 * that state when the touch ends. Start must run first, since it loads the prefabs, sound and bars
 * both of them use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class GameBoard : MonoBehaviour {
	
	public const float rotate_x = 90f;
	public const float rotate_y = 180f;
	
	public Texture linemat;
	public Texture pointmat;
	
	/// <summary>
	/// Board slots indexed by id-1. After a drop, Update reassigns slots so each id still maps to
	/// the tile now shown at that place.
	/// </summary>
	public static GameObject[] tiles = new GameObject[25];
	private static GameObject health;
	private static GameObject minion;
	private static GameObject coins;
	private static GameObject defense;
	private static GameObject stone;
	public static GameObject coinicon;
	public static GameObject defenseicon;
	public static GameObject healthicon;
    /// <summary>
    /// Enemy prefabs, one for each band of ten player levels. SetTile picks from them by
    /// Player.level / 10 for levels 0-79.
    /// </summary>
    private static GameObject[] enemy = new GameObject[8];
    public static GameObject[] minionicon = new GameObject[8];
    public static GameObject[] miniontile = new GameObject[8];

    public enum TileTypes{
        Empty,
        Health,
        Defense,
        Minion,
        Coins,
        Enemy,
        Stone
    };
	
	/// <summary>
	/// Tile ids of the chain being dragged, in the order they were added. The last entry is the
	/// tile new additions must touch.
	/// </summary>
	public static ArrayList activeTileList = new ArrayList();
	/// <summary>
	/// Kind of the chain's first tile. It is Empty between chains and is set again when a chain
	/// starts.
	/// </summary>
	public static TileTypes activeTileType = TileTypes.Empty;

    /// <summary>
    /// Board position of tile id 1. Other tiles step tilewidth from here, along x by column and
    /// along y by row.
    /// </summary>
    public static float origin_x = -248.0f;
    public static float origin_y = -278.0f;
    public static float origin_z = -1.0f;
    /// <summary>
    /// Height above its final place at which a new tile spawns before it tweens down.
    /// </summary>
    private static float top_y = 500.0f;
	private static int tilewidth = 118;
	
	private static VectorLine tileline;
	private static VectorLine tilelineglow;
	private static VectorLine startpoint;
	private static VectorLine startpointoverlay;
	private static List<Vector3> linePoints = new List<Vector3>();
	private static List<Vector3> stptarray = new List<Vector3>();
	/// <summary>
	/// iTween speed used for both new tiles falling in and existing tiles dropping into gaps.
	/// </summary>
	private static float tile_move_speed=1000f;
	
	/// <summary>
	/// Preview bars that show the health or defense a chain would give while it is dragged. Update
	/// puts them back to the real values on release.
	/// </summary>
	public static UIProgressBar healthbarghost;
	public static UIProgressBar defensebarghost;
	public static SpriteText resettext;
    public static AudioSource bead1;

    public static Color32 lineGold = new Color32(220, 100, 25, 200);
    public static Color32 lineBlue = new Color32(0, 0, 255, 200);
    public static Color32 lineGreen = new Color32(0, 175, 50, 200);
    public static Color32 linePurple = new Color32(125, 0, 255, 200);
    public static Color32 lineRed = new Color32(220, 0, 0, 200);
    public static Color32 lineWhite = new Color32(255, 255, 255, 220);
    /// <summary>
    /// Current chain line colour. SetLineColor replaces it from _curColor, and the lines pick it up
    /// the next time they are drawn.
    /// </summary>
    public static Color32 linecolor = GameBoard.linePurple;
    public static Color32 blankline = new Color32(0, 0, 0, 0);
    public static ColorLine _curColor = ColorLine.purple;

    public enum ColorLine
    {
        purple=1,
        blue=2,
        green=3,
        orange=4,
        red=5,
        white=6
    }

    private static bool lineisdrawn = false;
    /// <summary>
    /// Read from saved prefs in Start. Mode 1 adds stone tiles in SelectType, and in that mode a
    /// board with no match sets health to zero instead of reshuffling.
    /// </summary>
    private static int difficultymode = 0;
    /// <summary>
    /// Odds setting used by SelectType, where a higher value means enemies appear more often.
    /// SetEnemyChance overwrites it.
    /// </summary>
    private static int enemychance = 2;

	/// <summary>
	/// Loads every prefab and finds the scene objects before CreateBoardTiles runs, because NewTile
	/// needs the prefabs and the bead1 sound.
	/// </summary>
	void Start () {
		health = Resources.Load("TileHealth") as GameObject;
		minion = Resources.Load("TileMinion") as GameObject;
		coins = Resources.Load("TileCoin") as GameObject;
		defense = Resources.Load("TileDefense") as GameObject;
		healthicon = Resources.Load("Health") as GameObject;
		coinicon = Resources.Load("Coin") as GameObject;
		defenseicon = Resources.Load("Defense") as GameObject;
		stone = Resources.Load("TileStone") as GameObject;
		
		enemy[0] = Resources.Load("TileEnemyFork") as GameObject;
		enemy[1] = Resources.Load("TileEnemyTorch") as GameObject;
		enemy[2] = Resources.Load("TileEnemySword") as GameObject;
		enemy[3] = Resources.Load("TileEnemyBow") as GameObject;
		enemy[4] = Resources.Load("TileEnemyHolyWater") as GameObject;
		enemy[5] = Resources.Load("TileEnemyHammer") as GameObject;
		enemy[6] = Resources.Load("TileEnemyStake") as GameObject;
		enemy[7] = Resources.Load("TileEnemyTorch") as GameObject;
		
		minionicon[0] = Resources.Load("bat") as GameObject;
		minionicon[1] = Resources.Load("rat") as GameObject;
		minionicon[2] = Resources.Load("spider") as GameObject;
		minionicon[3] = Resources.Load("wraith") as GameObject;
		minionicon[4] = Resources.Load("zombie") as GameObject;
		minionicon[5] = Resources.Load("skeleton") as GameObject;
		minionicon[6] = Resources.Load("wolf") as GameObject;
		minionicon[7] = Resources.Load("bat") as GameObject;
		
		miniontile[0] = Resources.Load("TileMinionBat") as GameObject;
		miniontile[1] = Resources.Load("TileMinionRat") as GameObject;
		miniontile[2] = Resources.Load("TileMinionSpider") as GameObject;
		miniontile[3] = Resources.Load("TileMinionWraith") as GameObject;
		miniontile[4] = Resources.Load("TileMinionZombie") as GameObject;
		miniontile[5] = Resources.Load("TileMinionSkeleton") as GameObject;
		miniontile[6] = Resources.Load("TileMinionWolf") as GameObject;
		miniontile[7] = Resources.Load("TileMinionBat") as GameObject;
		
		bead1 = GameObject.Find("Sound_bead1").GetComponent<AudioSource>();
		
		CreateBoardTiles();
		
		// Each line starts from an empty copy of the point list and grows as tiles join the chain.
		// Line width is 4% of screen width, so a 1280-pixel screen gives 51.2.
		tileline = new VectorLine("tileline",new List<Vector3>(linePoints),Screen.width/100f*4f,LineType.Continuous,Joins.Weld);
		tilelineglow = new VectorLine("tilelineglow",new List<Vector3>(linePoints),linemat,Screen.width/100f*4f,LineType.Continuous,Joins.Weld);
		
		tileline.SetColor(GameBoard.linecolor);
		tilelineglow.SetColor(GameBoard.linecolor);
		
		// Marker for the chain's first tile, twice the chain line's width. It is only drawn once
		// the chain has a second tile.
		startpointoverlay = new VectorLine("startpointoverlay",new List<Vector3>(stptarray),pointmat,Screen.width/100f*8f,LineType.Points);
		
		healthbarghost = GameObject.Find("BarHealthGhost").GetComponent<UIProgressBar>();
		defensebarghost = GameObject.Find("BarDefenseGhost").GetComponent<UIProgressBar>();
		
		// Sets the ghost bars to the current real values so the preview starts from what the
		// player has now.
		healthbarghost.Value = Bars.healthbar.Value;
		defensebarghost.Value = (float)Player.curDefense / (float)Player.maxDefense;
		
		resettext = GameObject.Find("txtNoMatch").GetComponent<SpriteText>();
		
        // Any value other than 1 plays the normal rules.
        difficultymode = PreviewLabs.PlayerPrefs.GetInt("difficulty");
		
		
		TouchManager.ResetAllInput();
	}

    /// <summary>
    /// Maps _curColor to one of the preset colours, with orange giving lineGold. Values outside the
    /// enum fall back to purple.
    /// </summary>
    public static void SetLineColor()
    {
        switch (_curColor)
        {
            case ColorLine.purple :
                linecolor = linePurple;
                break;
            case ColorLine.blue :
                linecolor = lineBlue;
                break;
            case ColorLine.green:
                linecolor = lineGreen;
                break;
            case ColorLine.orange:
                linecolor = lineGold;
                break;
            case ColorLine.red:
                linecolor = lineRed;
                break;
            case ColorLine.white:
                linecolor = lineWhite;
                break;
            default:
                linecolor = linePurple;
                break;
        }
    }

	/// <summary>
	/// Places a tile whose kind is drawn at random by SelectType.
	/// </summary>
	private static GameObject NewTile(int pos_id)	
	{
		return NewTile(pos_id,SelectType());
	}
	
	/// <summary>
	/// Works out the board position from pos_id: (pos_id-1)/5 is the column and (pos_id-1)%5 the
	/// row. For id 7 that is column 1, row 1, so x = -248+118 = -130 and y = -278+118 = -160. The
	/// tile spawns top_y higher, at y = 340, and tweens down. It returns null if SetTile gives no
	/// prefab.
	/// </summary>
	private static GameObject NewTile(int pos_id, TileTypes tiletype)
	{
		float x_offset = origin_x + tilewidth * ((pos_id - 1 - (pos_id - 1) % 5) / 5);
        float y_offset = origin_y + tilewidth * ((pos_id - 1) % 5);		
		
		Vector3 new_vector = new Vector3(x_offset,y_offset,origin_z);
		Vector3 offscreen_vector = new Vector3(x_offset,(top_y+y_offset),origin_z);
		
		GameObject newobject = SetTile(tiletype);
		GameObject tile = null;
		
		if (newobject != null) {
			tile = (GameObject)Instantiate(newobject,offscreen_vector,Quaternion.Euler(0,0,0));
    		tile.GetComponent<Tile>().SetID(pos_id);
    		
            // The endpoint and Dropping state are set before the tween so the Tile component knows
            // where the fall ends.
            tile.GetComponent<Tile>().SetEndpoint(new_vector.y);
            tile.GetComponent<Tile>().SetState(Tile.tileState.Dropping);
            Hashtable arguments = iTween.Hash("position",new_vector,"speed",tile_move_speed,"easetype",iTween.EaseType.easeOutExpo);
            iTween.MoveTo(tile,arguments);
            bead1.Play();
    		
    		tile.GetComponent<Tile>().SetStateCurrent();
		}
		
		return tile;
	}
	
	/// <summary>
	/// Level 1 always gets the same fixed layout, with enemies at ids 1, 9 and 22, so curEnemy is
	/// set to 3 by hand. Other levels draw every tile at random, and SelectType counts each enemy
	/// it draws in curEnemy.
	/// </summary>
	private static void CreateBoardTiles()
	{
        if (Player.level == 1)
        {
            tiles[0] = NewTile(1, TileTypes.Enemy);
            tiles[1] = NewTile(2, TileTypes.Defense);
            tiles[2] = NewTile(3, TileTypes.Health);
            tiles[3] = NewTile(4, TileTypes.Health);
            tiles[4] = NewTile(5, TileTypes.Defense);
            tiles[5] = NewTile(6, TileTypes.Health);
            tiles[6] = NewTile(7, TileTypes.Health);
            tiles[7] = NewTile(8, TileTypes.Health);
            tiles[8] = NewTile(9, TileTypes.Enemy);
            tiles[9] = NewTile(10, TileTypes.Health);
            tiles[10] = NewTile(11, TileTypes.Coins);
            tiles[11] = NewTile(12, TileTypes.Minion);
            tiles[12] = NewTile(13, TileTypes.Coins);
            tiles[13] = NewTile(14, TileTypes.Defense);
            tiles[14] = NewTile(15, TileTypes.Health);
            tiles[15] = NewTile(16, TileTypes.Coins);
            tiles[16] = NewTile(17, TileTypes.Minion);
            tiles[17] = NewTile(18, TileTypes.Defense);
            tiles[18] = NewTile(19, TileTypes.Coins);
            tiles[19] = NewTile(20, TileTypes.Minion);
            tiles[20] = NewTile(21, TileTypes.Coins);
            tiles[21] = NewTile(22, TileTypes.Enemy);
            tiles[22] = NewTile(23, TileTypes.Coins);
            tiles[23] = NewTile(24, TileTypes.Minion);
            tiles[24] = NewTile(25, TileTypes.Minion);
            Player.curEnemy = 3;
        }
        else
        {
            int count = 0;
            for (int y = 0; y <= 4; y++)
            {
                for (int x = 0; x <= 4; x++)
                {
                    tiles[count] = NewTile(count + 1);
                    count++;
                }
            }
        }
	}
	
	/// <summary>
	/// Maps an x position to enemy odds in steps. For example, -100 gives 7, 170 gives 15 and 300
	/// gives 20.
	/// </summary>
	public static void SetEnemyChance(float xpos)
	{
		enemychance = 5;
		if (xpos <= -200) { enemychance = 5; }
		else if (xpos > -200 && xpos <= 0) { enemychance = 7; }
		else if (xpos > 0 && xpos <= 150) { enemychance = 10; }
		else if (xpos > 150 && xpos <= 190) { enemychance = 15; }
		else if (xpos > 190) { enemychance = 20; }
	}
	
	/// <summary>
	/// Returns the prefab for a tile kind. Minion and enemy prefabs change with each band of ten
	/// levels: for example, level 34 picks index 3. Levels of 80 and up, or below 0, fall back to
	/// index 0. Empty falls to the default case and gives the health prefab.
	/// </summary>
	public static GameObject SetTile(TileTypes t)
	{
		GameObject returnvalue = null;
		
		switch (t) {
			case TileTypes.Health :
				returnvalue = health;
				break;
			case TileTypes.Minion :
				if (Player.level >= 0 && Player.level < 10) { returnvalue = miniontile[0]; }
				else if (Player.level >= 10 && Player.level < 20) { returnvalue = miniontile[1]; }
				else if (Player.level >= 20 && Player.level < 30) { returnvalue = miniontile[2]; }
				else if (Player.level >= 30 && Player.level < 40) { returnvalue = miniontile[3]; }
				else if (Player.level >= 40 && Player.level < 50) { returnvalue = miniontile[4]; }
				else if (Player.level >= 50 && Player.level < 60) { returnvalue = miniontile[5]; }
				else if (Player.level >= 60 && Player.level < 70) { returnvalue = miniontile[6]; }
                else if (Player.level >= 70 && Player.level < 80) { returnvalue = miniontile[7]; }
                else { returnvalue = miniontile[0]; }
				break;
			case TileTypes.Coins :
				returnvalue = coins;
				break;
			case TileTypes.Defense :
				returnvalue = defense;
				break;
			case TileTypes.Enemy:
				if (Player.level >= 0 && Player.level < 10) { returnvalue = enemy[0]; }
				else if (Player.level >= 10 && Player.level < 20) { returnvalue = enemy[1]; }
				else if (Player.level >= 20 && Player.level < 30) { returnvalue = enemy[2]; }
				else if (Player.level >= 30 && Player.level < 40) { returnvalue = enemy[3]; }
				else if (Player.level >= 40 && Player.level < 50) { returnvalue = enemy[4]; }
				else if (Player.level >= 50 && Player.level < 60) { returnvalue = enemy[5]; }
				else if (Player.level >= 60 && Player.level < 70) { returnvalue = enemy[6]; }
				else if (Player.level >= 70 && Player.level < 80) { returnvalue = enemy[7]; }
                else { returnvalue = enemy[0]; }
				break;
			case TileTypes.Stone :
				returnvalue = stone;
				break;
			default :
				returnvalue = health;
				break;
		}
		
		return returnvalue;
	}
	
	/// <summary>
	/// Draws a tile kind. The enemy roll comes first, then the stone roll on difficulty 1, and then
	/// a pick from the weighted table.
	/// </summary>
	private static TileTypes SelectType()
	{
		int rand = 0;
		int enemyTest = 0;
		
		// Stops a division by zero in the enemy roll below.
		if (enemychance <= 0) { enemychance = 1; }
		TileTypes returnValue = TileTypes.Empty;
		
		TileTypes[] tile_type_array = new TileTypes[14] {TileTypes.Health,TileTypes.Health,TileTypes.Minion,TileTypes.Minion,TileTypes.Coins,TileTypes.Coins,
                                                         TileTypes.Defense,TileTypes.Defense,TileTypes.Defense,TileTypes.Empty,TileTypes.Empty,TileTypes.Empty,
                                                         TileTypes.Empty,TileTypes.Empty};
		
		// Random.Range with ints leaves out its upper bound, so maxsize 9 draws indices 0-8: two
		// health, two minion, two coins and three defense, and no Empty.
		int maxsize = 9;
		
		// When one of these boosts is active, indices 0-12 are drawn. For example, with
		// MultiCoffins set, 7 of the 13 picks are defense.
		if (Player.MultiCoffins > 0)
		{
			tile_type_array[9] = TileTypes.Defense;
			tile_type_array[10] = TileTypes.Defense;
			tile_type_array[11] = TileTypes.Defense;
			tile_type_array[12] = TileTypes.Defense;
			tile_type_array[13] = TileTypes.Defense;
			maxsize = 13;
		}
		else if (Player.MultiMinions > 0)
		{
			tile_type_array[9] = TileTypes.Minion;
			tile_type_array[10] = TileTypes.Minion;
			tile_type_array[11] = TileTypes.Minion;
			tile_type_array[12] = TileTypes.Minion;
			tile_type_array[13] = TileTypes.Minion;
			maxsize = 13;
		}
		else if (Player.MultiVeggies > 0)
		{
			tile_type_array[9] = TileTypes.Health;
			tile_type_array[10] = TileTypes.Health;
			tile_type_array[11] = TileTypes.Health;
			tile_type_array[12] = TileTypes.Health;
			tile_type_array[13] = TileTypes.Health;
			maxsize = 13;
		}
		
		// The division is done on ints before CeilToInt. With enemychance 7 that gives 100/7 = 14,
		// so enemyTest runs from 1 to 14 and an enemy comes up 1 time in 14. With 5 it is 1 in 20,
		// and with 20 it is 1 in 5.
		enemyTest = UnityEngine.Random.Range(1,Mathf.CeilToInt(100/enemychance)+1);
		
        if (enemyTest == Mathf.CeilToInt(100 / enemychance))
        {
            returnValue = TileTypes.Enemy;
            Player.curEnemy++;
        }
        else if ((difficultymode == 1) && (UnityEngine.Random.Range(0, 50) == 25))
        {
            returnValue = TileTypes.Stone;
        }
        else
        {
            rand = UnityEngine.Random.Range(0, maxsize);
            returnValue = tile_type_array[rand];
        }
		
		return returnValue;
	}
	
	/// <summary>
	/// Turns a GameObject tag into a tile kind. Any tag not listed gives Empty.
	/// </summary>
	private static TileTypes GetTileType(String s)
	{
		TileTypes t = TileTypes.Empty;
		
		if (s == "TileCoin") { t = TileTypes.Coins; }
		if (s == "TileEnemy") { t = TileTypes.Enemy; }
		if (s == "TileHealth") { t = TileTypes.Health; }
		if (s == "TileMinion") { t = TileTypes.Minion; }
		if (s == "TileDefense") { t = TileTypes.Defense; }
		if (s == "TileStone") { t = TileTypes.Stone; }
		
		return t;
	}


    /// <summary>
    /// Called with a touched tile's id and tag while the player drags. If the id is new, it extends
    /// the chain. If the id is already in the chain but is not the last tile, it cuts the chain
    /// back to that tile. Touching the last tile again does nothing. All of this is ignored while
    /// paused.
    /// </summary>
    public static void AddTileSelected(int id, string tileTag)
    {
        if (Player._pState != Player.PlayerState.Pause)
        {
            List<Color32> colorArray = new List<Color32>();
            Vector3 newPoint = new Vector3(tiles[id - 1].gameObject.transform.position.x,
                                           tiles[id - 1].gameObject.transform.position.y,
                                           origin_z - 1);

            // The first tile sets the chain's kind. Any tile can start a chain, and no adjacency
            // check is done.
            if (activeTileList.Count == 0)
            {
                activeTileType = GetTileType(tileTag);
                activeTileList.Add(id);
                tileline.points3.Add(newPoint);
                tilelineglow.points3.Add(newPoint);
                tileline.SetColor(GameBoard.linecolor);
                tilelineglow.SetColor(GameBoard.linecolor);
                tileline.Draw();
                tilelineglow.Draw();
            }
            else if (!activeTileList.Contains(id))
            {
                // A new tile must neighbour the last tile added and either match the chain's kind
                // or pair defense with enemy in either direction.
                if (checkAdjacentTile(id))
                {
                    if ((GetTileType(tileTag) == activeTileType)
                    || ((activeTileType == TileTypes.Enemy) && (GetTileType(tileTag) == TileTypes.Defense))
                    || ((activeTileType == TileTypes.Defense) && (GetTileType(tileTag) == TileTypes.Enemy)))
                    {
                        activeTileList.Add(id);
                        tileline.points3.Add(newPoint);
                        tilelineglow.points3.Add(newPoint);
                        tileline.SetColor(GameBoard.linecolor);
                        tilelineglow.SetColor(GameBoard.linecolor);
                        tileline.Draw();
                        tilelineglow.Draw();
                        startpointoverlay.points3.Clear();
                        startpointoverlay.points3.Add(tileline.points3[0]);
                        startpointoverlay.SetColor(new Color32(GameBoard.linecolor.r, GameBoard.linecolor.g, GameBoard.linecolor.b, 255));
                        startpointoverlay.Draw();

                        if (activeTileType == TileTypes.Health)
                        {
                            // Each health tile adds (bonusHealth+1)/maxHealth to the preview. For
                            // example, with bonusHealth 1 and maxHealth 20, each tile adds 0.1.
                            healthbarghost.Value += 1 * (Player.bonusHealth + 1) / (float)Player.maxHealth;
                        }
                        // This tests the tile being added, not the chain's kind, so defense tiles
                        // in an enemy chain also raise the defense preview.
                        if (GetTileType(tileTag) == TileTypes.Defense)
                        {
                            defensebarghost.Value += 1 * (Player.bonusDefense + 1) / (float)Player.maxDefense;
                        }
                    }
                }
            }
            else if (activeTileList.IndexOf(id) != activeTileList.Count - 1)
            {
                // Keeps everything up to the touched tile. With chain [3,8,9,14] and tile 8
                // touched again, 4-(1+1) = 2 entries are removed, leaving [3,8].
                int itemsToRemove = activeTileList.Count - (activeTileList.IndexOf(id) + 1);
                activeTileList.RemoveRange(activeTileList.IndexOf(id) + 1, itemsToRemove);
                // The line's point for the touched tile is found by its position. This relies on
                // the points list being in the same order as activeTileList.
                tileline.points3.RemoveRange(tileline.points3.IndexOf(newPoint) + 1, itemsToRemove);
                tileline.SetColor(GameBoard.linecolor);
                tileline.Draw();
                tilelineglow.points3.RemoveRange(tilelineglow.points3.IndexOf(newPoint) + 1, itemsToRemove);
                tilelineglow.SetColor(GameBoard.linecolor);
                tilelineglow.Draw();

                if (tileline.points3.Count <= 1)
                {
                    startpointoverlay.SetColor(blankline);
                    startpointoverlay.points3.Clear();
                }

                // The preview is undone by the number of tiles removed, but only for the chain's
                // own kind.
                if (activeTileType == TileTypes.Health)
                {
                    healthbarghost.Value -= itemsToRemove * (Player.bonusHealth + 1) / (float)Player.maxHealth;
                }
                if (activeTileType == TileTypes.Defense)
                {
                    defensebarghost.Value -= itemsToRemove * (Player.bonusDefense + 1) / (float)Player.maxDefense;
                }
            }
        }
    }


    /// <summary>
    /// Checks whether id sits at one of the neighbour offsets of the chain's last tile.
    /// </summary>
    private static bool checkAdjacentTile(int id)
    {
        bool returnvalue = false;
        int[] checkarray = CheckTileRange((int)activeTileList[activeTileList.Count - 1]);

        foreach (int i in checkarray)
        {
            if (id == (int)activeTileList[activeTileList.Count - 1] + i)
            {
                returnvalue = true;
                break;
            }
        }

        return returnvalue;
    }
	
	/// <summary>
	/// Returns true once at least two neighbours of the tile share its tag, or pair defense with
	/// enemy. That is enough for a chain of three.
	/// </summary>
	private static bool TileHasMatch(int id)
	{
		bool returnvalue = false;
		
		int[] checkarray = CheckTileRange(id);
		
		string tilecheck = tiles[id-1].tag;
		int matchcounter = 0;
		foreach (int i in checkarray)
        {
			// The bounds test is a second guard on top of CheckTileRange, which already gives edge
			// tiles only their in-board offsets.
			if ( (id+i >= 1) && (id+i <= 25) ) {
				if ((tilecheck == tiles[(id+i)-1].tag) || tilecheck == "TileDefense" && tiles[(id+i)-1].tag == "TileEnemy" || tilecheck == "TileEnemy" && tiles[(id+i)-1].tag == "TileDefense") {
					matchcounter++;
					if (matchcounter >= 2) { returnvalue = true;
					break;  }
				}
			}
		}
		
		return returnvalue;
	}
	
	/// <summary>
	/// Gives the id offsets of a tile's in-board neighbours. Interior tiles get all eight. Tiles at
	/// the bottom of a column (6, 11, 16) leave out the offsets below, tiles at the top (10, 15,
	/// 20) leave out those above, and the first and last columns and the four corners leave out the
	/// missing side.
	/// </summary>
	private static int[] CheckTileRange(int id)
	{
		int[] returnvalue = new int[8] {-1,-4,-5,-6,1,4,5,6};
		
		if (id ==10 || id ==15 || id==20) {
			returnvalue = new int[5] {-1,-5,-6,4,5};
		} else if (id == 6 || id == 11 || id == 16) {
			returnvalue = new int[5] {-5,-4,1,6,5};
		} else if (id == 1) {
			returnvalue = new int[3] {1,5,6};
		} else if (id == 5) {
			returnvalue = new int[3] {-1,4,5};
		} else if (id == 21) {
			returnvalue = new int[3] {-5,-4,1};
		} else if (id == 25) {
			returnvalue = new int[3] {-5,-6,-1};
		} else if (id == 2 || id == 3 || id == 4) {
			returnvalue = new int[5] {-1,1,4,5,6};		
		} else if (id == 22 || id == 23 || id == 24) {
			returnvalue = new int[5] {-1,1,-4,-5,-6};
		}
		
		return returnvalue;
	}
	
	/// <summary>
	/// Runs every frame from Update. It scans tiles from the centre outward and stops at the first
	/// one that could start a chain of three.
	/// </summary>
	private static void CheckBoardMatch()
    {
		int[] checkarray = new int[25] {13,7,19,9,17,1,6,11,16,21,8,12,14,18,2,22,3,23,4,24,5,10,15,20,25};
		bool noMatch = true;
		
		foreach (int i in checkarray)
        {
			if (TileHasMatch(i))
            {
				noMatch = false;
                break;
            }
		}
		
        if (noMatch)
        {
            // On difficulty 1, a board with no match ends the run by setting health to zero
            // instead of reshuffling.
            if (difficultymode == 1)
            {
                Player.curHealth = 0;
                GameObject.Find("txtCoinLoss").GetComponent<SpriteText>().Text = "No matches were found!  " + Environment.NewLine + "Also, no coins were collected this round.";
            }
            else
            {
			    iTween.MoveFrom(resettext.gameObject,new Vector3(-10,13,-9.5f),9f);
			    ResetBoard();
		    }
        }
	}

	/// <summary>
	/// Rebuilds the whole board while the player state is Pause. Each old tile is moved away first,
	/// because Destroy only takes effect at the end of the frame.
	/// </summary>
	public static void ResetBoard() {
		Player._pState = Player.PlayerState.Pause;
		
		foreach (GameObject g in tiles) { g.transform.position = new Vector3(-2000f,0f,12f); Destroy(g); }
		
		// Reset before CreateBoardTiles, which counts the new enemies again through SelectType or
		// the level 1 setup.
		Player.curEnemy = 0;
		
		CreateBoardTiles();
		
		tiles[0].GetComponent<Tile>().SetStateCurrent();
		
		Player._pState = Player.PlayerState.Playing;
	}
	
	void Update () {
		
		// The board is checked every frame, so a board left with no match is handled even while
		// nothing is touched.
		CheckBoardMatch();
		
		TouchPhaseEnum touchPhase;
		
		TouchManager.GetTouchPhase(0,out touchPhase);
		
		// When the touch ends, the dragged chain is scored. The lines and shared chain state are
		// always cleared, even for chains too short to count.
		if ((Player._pState != Player.PlayerState.Pause) && touchPhase == TouchPhaseEnum.ENDED)
        {
			tileline.points3.Clear();
            tileline.SetColor(blankline);
			tilelineglow.points3.Clear();
            tilelineglow.SetColor(blankline);
			
			startpointoverlay.SetColor(blankline);
			startpointoverlay.points3.Clear();
			
			ArrayList tilematch = new ArrayList();
			TileTypes matchtype = activeTileType;
			
			// The chain is copied so activeTileList can be cleared before the copy is processed.
			tilematch.AddRange(activeTileList);
			
            // Records the longest chain and grants each threshold crossed for the first time. For
            // example, a best of 12 beaten by 21 grants chain15 and chain20.
            if (tilematch.Count > (int)Player.StatsData["tilechainlength"])
            {
                int cur = (int)Player.StatsData["tilechainlength"];
                Player.StatsData["tilechainlength"] = tilematch.Count;

                if (tilematch.Count >= 10 && cur < 10) { Achievements.Achievement("chain10"); }
                if (tilematch.Count >= 15 && cur < 15) { Achievements.Achievement("chain15"); }
                if (tilematch.Count >= 20 && cur < 20) { Achievements.Achievement("chain20"); }
                if (tilematch.Count >= 25 && cur < 25) { Achievements.Achievement("chain25"); }
            }
			
			activeTileList.Clear();
			activeTileType = TileTypes.Empty;

			// Only chains of three or more tiles score or clear tiles.
			if (tilematch.Count > 2)
            {
				Player.DecrementActiveBonus();
				int offset = 0;
				// Mixed chains split their count by each tile's tag. With 4 defense and 2 enemy
				// tiles, SetMeters gets 2 for Enemy, and then 4-2 = 2 for Defense. With 1 defense
				// and 3 enemies, Defense gets -2.
				if (matchtype == TileTypes.Defense || matchtype == TileTypes.Enemy)
                {
					int offsetCount = 0;
					foreach (int i in tilematch)
                    {
						if (GetTileType(tiles[i-1].gameObject.tag) == TileTypes.Enemy)
                        {
							offsetCount++;
						}
                        else
                        {
							offset++;
						}
					}
					
					if (offsetCount > 0)
                    {
						Player.SetMeters(offsetCount,TileTypes.Enemy);
						offset -= offsetCount;
					}
					Player.SetMeters(offset,TileTypes.Defense);
				}
                else
                {
					offset = tilematch.Count;
					Player.SetMeters(offset, matchtype);
				}
				
				tilematch.Sort();
				
				// Positions of the cleared tiles, saved before they are moved away, so the reward
				// icons start where the tiles were.
				Vector3[] holdpoint = new Vector3[25];
				
				// Cleared tiles are hidden with their renderer off.
				foreach (int i in tilematch)
                {
					holdpoint[i-1] = tiles[i-1].gameObject.transform.position;
					tiles[i-1].gameObject.transform.Translate(-1000,0,-50);
					tiles[i-1].gameObject.GetComponent<Renderer>().enabled = false;
				}
				
				// Works through each column from its bottom id. The matched tiles counted so far
				// give how far every tile above them must drop.
				int[] verticalcolumns = new int[] {1,6,11,16,21};
				int dropcounter = 0;
				foreach (int i in verticalcolumns)
                {
					for (int c=i; c<(i+5); c++)
                    {
						bool itemhasmatch = false;
						foreach (int d in tilematch)
                        {
							if (c == d) { itemhasmatch = true; break; }
						}
						
						// Every tile on the board that is not in the chain gets ShowDamage.
						if (!itemhasmatch) { tiles[c-1].GetComponent<Tile>().ShowDamage(); }
						
						if (itemhasmatch)
                        {
                            dropcounter++;
                            
                            // The cleared tile is destroyed 2 seconds later. Its slot is
                            // overwritten below by a dropped tile or a new one.
                            Destroy(tiles[c - 1].gameObject, 2.0f);
							
							if (matchtype == TileTypes.Minion)
                            {
								GameObject n = Instantiate(GameBoard.minionicon[ButtonMinion.curMinionType.GetHashCode()],new Vector3(holdpoint[c-1].x,holdpoint[c-1].y,-9f),Quaternion.identity) as GameObject;
								// The icon flies to a fixed screen point. iTween then calls
								// RemoveObj on the icon, passing the icon as its argument.
								Hashtable arguments = iTween.Hash("position",new Vector3(217,-413,-10f),"speed",500f,"oncompleteparams",n,"oncomplete","RemoveObj","oncompletetarget",n);
								n.transform.localScale = new Vector3(3,3,0);
								iTween.MoveTo(n,arguments);
							}
                            else if (matchtype == TileTypes.Coins)
                            {
								GameObject n = Instantiate(GameBoard.coinicon,new Vector3(holdpoint[c-1].x,holdpoint[c-1].y,-9f),Quaternion.identity) as GameObject;
								Hashtable arguments = iTween.Hash("position",new Vector3(-226,-425,-11f),"speed",500f,"oncompleteparams",n,"oncomplete","RemoveObj","oncompletetarget",n);
								n.transform.localScale = new Vector3(0.5f,0.5f,0);
								iTween.MoveTo(n,arguments);
							}
                            else if (GetTileType(tiles[c-1].gameObject.tag) == TileTypes.Defense)
                            {
								GameObject n = Instantiate(GameBoard.defenseicon,new Vector3(holdpoint[c-1].x,holdpoint[c-1].y,-9f),Quaternion.identity) as GameObject;
								Hashtable arguments = iTween.Hash("position",new Vector3(55,281,-8f),"speed",500f,"oncompleteparams",n,"oncomplete","RemoveObj","oncompletetarget",n);
								n.transform.localScale = new Vector3(0.4f,0.4f,0);
								iTween.MoveTo(n,arguments);
							}
                            else if (matchtype == TileTypes.Health)
                            {
								GameObject n = Instantiate(GameBoard.healthicon,new Vector3(holdpoint[c-1].x,holdpoint[c-1].y,-9f),Quaternion.identity) as GameObject;
								Hashtable arguments = iTween.Hash("position",new Vector3(-171,281,-5f),"speed",500f,"oncompleteparams",n,"oncomplete","RemoveObj","oncompletetarget",n);
								n.transform.localScale = new Vector3(0.4f,0.4f,0);
								iTween.MoveTo(n,arguments);
							}
							
						} else if (dropcounter > 0)
                        {
							Tile newTile = tiles[c-1].gameObject.GetComponent<Tile>(); 
							newTile.SetState(Tile.tileState.Dropping);
							newTile.SetEndpoint((tiles[c-1].gameObject.transform.position.y-(dropcounter*tilewidth)));
							newTile.SetID(c-dropcounter);
							tiles[(c-dropcounter)-1] = tiles[c-1];
							Hashtable args = iTween.Hash("amount",new Vector3(0,-(dropcounter*tilewidth),0),"speed",tile_move_speed,"oncomplete","SetStateCurrent","oncompletetarget",newTile.gameObject);
							iTween.MoveBy(tiles[c-1].gameObject,args);
						}
					}
					
					// Fills the top dropcounter slots of the column with new tiles. For column 6
					// with tiles 7 and 8 cleared, tiles 9 and 10 drop into 7 and 8, and new tiles
					// are made at ids 9 and 10.
					for (int dropcount = dropcounter; dropcount>0; dropcount--)
                    {
						int newId = i + (5-dropcount);
						tiles[newId-1] = NewTile(newId);
					}
					
					dropcounter = 0;
				}
			}
			// The ghost bars are reset to the real values, which drops the preview added while
			// dragging, whatever the chain's length.
			healthbarghost.Value = (float)Player.curHealth / (float)Player.maxHealth;
			defensebarghost.Value = (float)Player.curDefense / (float)Player.maxDefense;
		}
	}
}
