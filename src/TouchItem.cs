/*
 * Carries one touch sample: its position, movement delta and phase.
 */
using UnityEngine;
public struct TouchItem
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhaseEnum phase;
}
public enum TouchPhaseEnum {BEGAN,MOVED,STATIONARY,ENDED,CANCELED}
