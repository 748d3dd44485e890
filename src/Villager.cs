/*
 * Drives one villager sprite and picks the villager type for the current level. SetVillagerType
 * maps Player.level in bands of ten to a static type shared by all villagers. Levels from 80 up,
 * or below zero, fall back to Farmer. Movement goes through iTween: MoveCloser steps right toward
 * a limit that depends on scale, and RunAway sends the villager off to x = -400.
 */
using UnityEngine;
using System.Collections;

public class Villager : MonoBehaviour
{
	
	public enum villagerState 
	{
		Empty,
		Standing,
		Walking,
		RunAway,
		Attacking,
		Dead
	}
	public enum villagerType 
	{
		Empty,
		Farmer,
		Villager,
		Knight,
		Archer,
		Priest,
		Paladin,
		Hunter,
		Vampire
	}
	private villagerState _vState = villagerState.Standing;
	private float _endpoint;
	/// <summary>
	/// Base speed; GetRandomSpeed scales a random share of it.
	/// </summary>
	private float speed = 5f;
	private PackedSprite spritecontrol;
	public static villagerType curVillagerType = villagerType.Farmer;
	
	void Start()
	{
		 spritecontrol = gameObject.GetComponent<PackedSprite>();
		SetVillagerType();
	}
	
	/// <summary>
	/// Example: level 25 falls in the 20–29 band and gives Knight; level 85 matches no band and
	/// gives Farmer.
	/// </summary>
	public static void SetVillagerType()
	{
		if (Player.level >= 0 && Player.level < 10)
		{
			curVillagerType = villagerType.Farmer;
		}
		else if (Player.level >= 10 && Player.level < 20)
		{
			curVillagerType = villagerType.Villager;
		}
		else if (Player.level >= 20 && Player.level < 30)
		{
			curVillagerType = villagerType.Knight;
		}
		else if (Player.level >= 30 && Player.level < 40)
		{
			curVillagerType = villagerType.Archer;
		}
		else if (Player.level >= 40 && Player.level < 50)
		{
			curVillagerType = villagerType.Priest;
		}
		else if (Player.level >= 50 && Player.level < 60)
		{
			curVillagerType = villagerType.Paladin;
		}
		else if (Player.level >= 60 && Player.level < 70)
		{
			curVillagerType = villagerType.Hunter;
		}
		else if (Player.level >= 70 && Player.level < 80)
		{
			curVillagerType = villagerType.Vampire;
		}
		else
		{
			curVillagerType = villagerType.Farmer;
		}
	}
	public void SetSpeed(float sp)
	{
		this.speed = sp;
	}

	public float GetSpeed()
	{
		return this.speed;
	}

	public float GetRandomSpeed()
	{
		// Example: scale 0.8 and speed 5 give a range of 2.5 to 6.25, times 0.8, so a step of 2 to
		// 5 units.
		return (this.gameObject.transform.localScale.x * UnityEngine.Random.Range(this.speed * 0.5f, this.speed * 1.25f));
	}
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void SetState(villagerState st)
	{
		this._vState = st;
	}

	public void SetEndpoint(float pt)
	{
		this._endpoint = pt;
	}

	public void MoveCloser()
	{
		// The stopping line is 220 - (1 - scale) * 300 plus an integer jitter from -15 to 14. For
		// scale 0.8 that is about 160, so smaller villagers stop farther left.
		if (this.gameObject.transform.position.x < 220f - (1f - this.gameObject.transform.localScale.x) * 300f + UnityEngine.Random.Range(-15, 15))
		{
			this.spritecontrol.PlayAnim("walk");
			iTween.MoveBy(this.gameObject, new Vector3(this.GetRandomSpeed(), 0f, 0f), 3f);
		}
	}

	public void StopVillager()
	{

	}

	public void RunAway()
	{
		this.spritecontrol.PlayAnim("runaway");
		// After 0.4 s the villager moves to x = -400 at its current y and z, at a random speed of
		// 50 to 150 units per second.
		Hashtable custom_vars = iTween.Hash("delay", 0.4f, "position", new Vector3(-400f, this.gameObject.transform.position.y, this.gameObject.transform.position.z), "speed", UnityEngine.Random.Range(50f, 150f));
		iTween.MoveTo(this.gameObject, custom_vars);
	}
}
