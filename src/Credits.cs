using UnityEngine;

public class Credits: MonoBehaviour {
	public Credits() {
	}
	// Use this for initialization
	void Start () {
		// Runs once when the object starts; RollCredits has an empty body.
		RollCredits();
	}
	
	public void RollCredits () {

	}
}
