/*
 * Unity component that exposes a banner position flag and a publisher id as public fields settable
 * in the Inspector.
 */
using UnityEngine;

public class AdWhirlAdapter : MonoBehaviour 
{
	public bool bannerOnTop = false;
	public string publisherId = "YOUR_ADWHIRL_PUBLISHER_ID";

}
