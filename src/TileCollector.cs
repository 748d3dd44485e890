using UnityEngine;

public class TileCollector : MonoBehaviour {
	
	
	void Start(){
	}
	
	void Update() {
	}
	
	//-------------------------------------------------
    // This gets called by iTween when the particleEffect animation is done
    //-------------------------------------------------
    void RemoveObj(GameObject g)
	{
		Destroy(g);
	}
}
