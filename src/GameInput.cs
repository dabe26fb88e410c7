using UnityEngine;

public static class GameInput
{
	/// <summary>
	/// The screen position of touch n, or of the mouse when there is no such touch.
	/// </summary>
	public static Vector3 GetPosition(int n)
	{
		if (n < Input.touchCount) return Input.GetTouch(n).position;
		return Input.mousePosition;
	}
}
