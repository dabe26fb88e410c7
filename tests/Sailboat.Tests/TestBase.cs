using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with fresh time, input, prefs and modes.
/// </summary>
public abstract class TestBase
{
	protected TestBase()
	{
		Engine.Reset();
		GlobalGameData.Get().Restore();
		PlatformInput.IsEnabled = true;
	}
	
	/// <summary>
	/// Runs frames at 60 fps for the given seconds.
	/// </summary>
	protected static void Run(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) Engine.Step(1f / 60f);
	}
	
	/// <summary>
	/// Clicks the object's collider through the camera: mouse down one frame, up the next.
	/// </summary>
	protected static void Click(Component target, Camera camera)
	{
		Input.SetMousePosition(camera.WorldToScreenPoint(target.transform.position));
		Input.SetMouseButton(0, true);
		Engine.Step(1f / 60f);
		Input.SetMouseButton(0, false);
		Engine.Step(1f / 60f);
	}
	
	/// <summary>
	/// Presses on the object, moves by the offset and holds a while, then releases.
	/// </summary>
	protected static void Drag(Component target, Vector3 move, Camera camera)
	{
		Vector3 p = camera.WorldToScreenPoint(target.transform.position);
		Input.SetMousePosition(p);
		Input.SetMouseButton(0, true);
		Engine.Step(1f / 60f);
		Input.SetMousePosition(p + move);
		Run(10f / 60f);
		Input.SetMouseButton(0, false);
		Engine.Step(1f / 60f);
	}
}
