using UnityEngine;
/// <summary>
/// Common.
/// </summary>
public class Common : MonoBehaviour {
	public Common () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Resizes the array.
	/// </summary>
	public static System.Array ResizeArray(System.Array oldArray, int newSize) {
		int oldSize = oldArray.Length;
		System.Type elementType = oldArray.GetType().GetElementType();
		// The new array keeps the old element type, so callers can cast the result back to the
		// same typed array.
		System.Array newArray = System.Array.CreateInstance(elementType, newSize);
		// Shrinking drops the tail and growing leaves default values, e.g. resizing 5 elements to
		// 3 copies 3.
		int preserveLength = System.Math.Min (oldSize, newSize);
		if (preserveLength > 0)
			System.Array.Copy (oldArray, newArray, preserveLength);
		return newArray;
	}
}
