using UnityEngine;

/// <summary>
/// Copies the engine's touches into TouchItems, one per finger, so the board reads them the same
/// way on every platform.
/// </summary>
public class TouchManager {
	private static TouchItem[] touches = new TouchItem[5];

	/// <summary>
	/// True when the finger is on the screen this frame. phase is the finger's last known phase.
	/// </summary>
	public static bool GetTouchPhase(int finger, out TouchPhaseEnum phase) {
		bool down = ReadTouch(finger);
		phase = touches[finger].phase;
		return down;
	}

	public static bool GetTouchPos(int finger, out Vector2 pos) {
		bool down = ReadTouch(finger);
		pos = touches[finger].position;
		return down;
	}

	/// <summary>
	/// Forgets the touches held so far.
	/// </summary>
	public static void ResetAllInput() {
		touches = new TouchItem[touches.Length];
	}

	private static bool ReadTouch(int finger) {
		if (finger >= Input.touchCount) {
			return false;
		}
		Touch t = Input.GetTouch(finger);
		touches[finger].position = t.position;
		touches[finger].deltaPosition = t.deltaPosition;
		touches[finger].phase = (TouchPhaseEnum)t.phase;
		return true;
	}
}
