/*
 * Shows an integer as a percent label, so 45 displays as 45%.
 */
using UnityEngine;

public class Percents : MonoBehaviour {
	public SpriteText percentcount;
	// Use this for initialization
	void Start () {
	}
	
	
	void Update () {
	}
	
	void PercentUpdate(int w)
	{
		percentcount.Text=w+"%";
	}
}
