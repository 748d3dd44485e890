using UnityEngine;

public class UpgradeOption : MonoBehaviour
{
	//button that it controls
	public GameObject option;
	// Use this for initialization
	void Start ()
	{
		IUIObject objInput = (IUIObject) GetComponent( typeof( IUIObject ) );
    	objInput.AddInputDelegate( MyDelegate );
	}
	
	/// <summary>
	/// A press passes the controlled option to Victory.SelectUpgrade. Other events are ignored.
	/// </summary>
	void MyDelegate( ref POINTER_INFO ptr ) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            Victory.SelectUpgrade(option);
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	}
}
