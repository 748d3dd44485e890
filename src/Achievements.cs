/*
 * Unity component whose Start, Update and static Achievement method all have empty bodies.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {
	
	void Start () {
	
	}
	
	public static void Achievement(string ach_id){
		
	}
	
	void Update () {
	
	}
}
