using UnityEngine;

public class CameraScript: MonoBehaviour {
    public CameraScript() {
    }
    void Start () {
		// Throws if this object has no Camera component, because GetComponent then returns null.
		Debug.Log(GetComponent<Camera>().orthographicSize.ToString());
	}
		
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {

	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {

	}
}
