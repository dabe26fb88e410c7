/*
 * Checks the following camera and the cinematic camera by setting their fields on fresh objects,
 * driving frames, and reading back positions, heights, parents and enabled flags. Keys and the
 * scroll axis are fed through Input's host setters, so each press or scroll acts for exactly one
 * frame.
 */
using UnityEngine;
using Xunit;

public class CameraTests : TestBase
{
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// PressKey marks the key down for this one Step; the release comes after EndFrame has already
	/// run, so it is seen as an up only in the next frame.
	/// </summary>
	static void Key(KeyCode key) { Input.PressKey(key); Engine.Step(1f / 60f); Input.ReleaseKey(key); }

	[Fact]
	public void FallowTrailsLiftsAndFitsRect()
	{
		var go = new GameObject("Cam");
		// Kept inactive while LookAt and the distances are set, so the component wakes with them
		// in place.
		go.SetActive(false);
		var f = go.AddComponent<FallowCameraScript>();
		f.LookAt = new GameObject("Boat").transform;
		f.LookAtHelper = new GameObject("Helper").transform;
		f.Distance = 10; f.Height = 5; f.HeightDamping = 10;
		go.SetActive(true);
		for (int i = 0; i < 60; i++) { f.LookAt.position += Vector3.right; Engine.Step(1f / 60f); }
		// Sixty steps move the target to x = 60; with Height 5 and Distance 10 the camera should
		// trail it at (60, 5, -10).
		Assert.True(Vector3.Distance(new Vector3(60, 5, -10), go.transform.position) < 0.01f);

		// inside a CameraUP trigger 20 units away the camera's box weighs 0.5 of 30; it wears off once left
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().isKinematic = true;
		var up = Make<BoxCollider>("Up");
		up.tag = "CameraUP";
		up.isTrigger = true;
		// Size 10 by 44 centred on x 60, z 10 spans x 55 to 65 and z -12 to 32, which takes in the
		// camera at (60, 5, -10).
		up.size = new Vector3(10, 100, 44);
		up.transform.position = new Vector3(60, 0, 10);
		Run(1);
		Assert.Equal(20f, f.Height, 2);
		Assert.Equal(20f, go.transform.position.y, 1);
		up.enabled = false;
		Run(2);
		Assert.Equal(5f, f.Height, 2);

		// a tall rect: its depth times the aspect (1.5) sets the half width, 30 / tan(60 / 1.5)
		f.LookAtRect(new Rect(0, 0, 20, 40), 0);
		Run(1);
		// The rect's centre, 0 + 20 / 2 and 0 + 40 / 2, becomes the target's x and z.
		Assert.Equal(new Vector3(10, 0, 20), f.LookAt.position);
		Assert.Equal(30f / Mathf.Tan(40 * Mathf.Deg2Rad), go.transform.position.y, 2);
	}

	[Fact]
	public void CinematicTogglesRetargetsAndZooms()
	{
		var main = Make<Skybox>("Main");
		main.material = new Material((Shader)null);
		var a = new GameObject("A").transform;
		var b = new GameObject("B").transform;
		b.position = new Vector3(50, 0, 0);
		var d0 = new GameObject("D0").transform;
		var d1 = new GameObject("D1").transform;
		d1.parent = d0;
		var cam = Make<Camera>("Cinematic", d1);
		cam.gameObject.AddComponent<Skybox>();
		cam.enabled = false;
		cam.transform.localPosition = new Vector3(0, 0, 20);
		var cc = Make<CinematicCamera>("Director");
		cc._CinematicCamera = cam;
		cc._MainCameraSkybox = main;
		cc._Dummies = new[] { d0, d1 };
		cc._MaxCameraDistance = 40;
		cc._Targets = new[] {
			new CinematicCamera.TargetAndKey { _Target = a, _Key = KeyCode.Alpha1 },
			new CinematicCamera.TargetAndKey { _Target = b, _Key = KeyCode.Alpha2 } };

		Key(KeyCode.C);
		Assert.True(cam.enabled);
		Assert.Same(main.material, cam.GetComponent<Skybox>().material);
		Key(KeyCode.Alpha2);
		Run(0.1f);
		Assert.Same(b, d0.parent);
		Assert.True(Vector3.Distance(b.position, d0.position) < 0.01f);

		// An axis named "Mouse ..." is removed when the frame ends, so each scroll value acts only
		// in the one Step after it.
		Input.SetAxis("Mouse ScrollWheel", 0.25f);
		Engine.Step(1f / 60f);
		Assert.Equal(10f, cam.transform.localPosition.z, 3);
		Input.SetAxis("Mouse ScrollWheel", -5f);
		Engine.Step(1f / 60f);
		// The large negative scroll stops at _MaxCameraDistance, 40.
		Assert.Equal(40f, cam.transform.localPosition.z, 3);

		Key(KeyCode.C);
		Assert.False(cam.enabled);
	}
}
