/*
 * Animates the player's health and defense progress bars toward the current-to-max ratios held on
 * Player. References to the bars, their semi-transparent ghost copies and a reverse health bar are
 * found by name and kept in static fields, which SetBars fills lazily if they are missing. Before
 * a bar shrinks, SetBars turns it red, then tweens it over half a second. The tween callbacks set
 * the bar's length and restore its normal colour by calling methods by name.
 */
using UnityEngine;
using System.Collections;

public class Bars : MonoBehaviour {
	
	public static UIProgressBar healthbar;
	public static UIProgressBar defensebar;
	public static GameObject healthbarobj;
	public static GameObject defensebarobj;
	public static UIProgressBar healthbarghost;
	public static UIProgressBar defensebarghost;
	public static UIProgressBar antihealth;
	
	public static void Start () {
		healthbarobj = GameObject.Find("BarHealth");
		defensebarobj = GameObject.Find("BarDefense");
		
		//antihealth is hidden health bar that grows from right as player loses health
		antihealth = GameObject.Find("BarAntiHealth").GetComponent<UIProgressBar>();
		antihealth.Value = 0;

		healthbar = healthbarobj.GetComponent<UIProgressBar>();
		defensebar = defensebarobj.GetComponent<UIProgressBar>();
		healthbarghost = GameObject.Find("BarHealthGhost").GetComponent<UIProgressBar>();
		defensebarghost = GameObject.Find("BarDefenseGhost").GetComponent<UIProgressBar>();
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// These four methods are reached only by name, through the iTween onupdate and oncomplete
	/// strings in SetBars, so renaming any of them breaks the tweens without a compile error.
	/// </summary>
	private void BarLengthHealth(float w){
		healthbar.Value = w;
		// Keeps the two bars complementary: a health value of 0.7 leaves 0.3 for the reverse bar.
		antihealth.Value = 1-w;
	}
	private void BarLengthDefense(float w){
		defensebar.Value = w;
	}
		
	private void SetColorHealth(Color c){
		healthbar.Color = new Color(c.r,c.g,c.b, 1f);
		healthbarghost.Color = new Color(c.r,c.g,c.b, 0.7f);
	}
	private void SetColorDefense(Color c){
		defensebar.Color = new Color(c.r,c.g,c.b, 1f);
		defensebarghost.Color = new Color(c.r,c.g,c.b, 0.7f);
	}
	
	public static void SetBars(){
		// A missing reference to either bar triggers the lookup, so SetBars can be called before
		// any Start has run.
		if(healthbar==null || defensebar==null)
			Start();
		
		// The float casts avoid integer division: 60 of 100 health gives 0.6, not 0. When its
		// tween completes, the health bar returns to green and the defense bar to the colour (0.4,
		// 0, 0.9).
		Hashtable hpH = iTween.Hash("from",healthbar.Value, "to",(float)Player.curHealth/(float)Player.maxHealth,"time",0.5f, 
									"onupdate","BarLengthHealth",
									"oncomplete","SetColorHealth", "oncompleteparams",new Color(0f, 0.6f, 0f));
		Hashtable hpD = iTween.Hash("from",defensebar.Value, "to",(float)Player.curDefense/(float)Player.maxDefense,"time",0.5f, 
									"onupdate","BarLengthDefense",
									"oncomplete","SetColorDefense", "oncompleteparams",new Color(0.4f, 0f, 0.9f));
		
		if(healthbar.Value!=(float)Player.curHealth/(float)Player.maxHealth)
		{
			// Both ratios are rounded to two decimals before they are compared, so only a visible
			// drop turns the bar red. Going from 0.80 to 0.60 turns it red; a rise keeps the
			// current colour until the tween completes.
			if (Mathf.Round(healthbar.Value*100)/100 > Mathf.Round((float)Player.curHealth/(float)Player.maxHealth*100)/100){
				healthbar.Color = new Color(1f, 0f, 0f);
				healthbarghost.Color = new Color(1f, 0f, 0f);
			}
			iTween.ValueTo(healthbarobj, hpH);
		}
		
		// With no defense, the bar and its ghost are zeroed at once without a tween; the health
		// ghost is synced only inside this branch.
		if(Player.curDefense > 0){
			if(defensebar.Value!=(float)Player.curDefense/(float)Player.maxDefense)
			{
				if (Mathf.Round(defensebar.Value*100)/100 > Mathf.Round((float)Player.curDefense/(float)Player.maxDefense*100)/100){
					defensebar.Color = new Color(1f, 0f, 0f);
					defensebarghost.Color = new Color(1f, 0f, 0f);
				}
				iTween.ValueTo(defensebar.gameObject, hpD);
			}
				
			// The ghosts copy the bars' values as they stand at the moment the tweens are started.
			healthbarghost.Value = healthbar.Value;
			defensebarghost.Value = defensebar.Value;
		} else {
			defensebar.Value = 0;
			defensebarghost.Value = 0;
		}
	}
}
