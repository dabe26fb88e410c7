using UnityEngine;

/// <summary>
/// The menu scene's options dialog, as the scene file holds it: a DialogManager under the menu camera with
/// DialogOptions, which slides in and out through DialogAnimatedInOut. The dialog's own collider is on the
/// dialog layer; its buttons are child colliders on the default layer.
/// </summary>
public static class OptionsScene
{
	const int DialogLayer = 8;
	const float ClipLength = 0.3f;

	/// <summary>
	/// The DialogManager's object under the camera, built and still inactive: the caller activates it with
	/// its scene, so Awake runs after the fields are set.
	/// </summary>
	public static GameObject Build(Camera camera)
	{
		GameObject root = new GameObject("DialogManager");
		root.SetActive(false);
		Place(root, camera.transform, Vector3.zero);

		GameObject dialog = Box(root, "DialogOptions", new Vector3(0f, 0f, 2f), new Vector3(3.2f, 2.2f, 0.05f));
		dialog.layer = DialogLayer;

		Animation animation = dialog.AddComponent<Animation>();
		DialogAnimatedInOut inOut = dialog.AddComponent<DialogAnimatedInOut>();
		inOut._Animation = animation;
		inOut._ClipShow = Clip(animation, "DialogOptionsShow", "AnimEndShowing");
		inOut._ClipHide = Clip(animation, "DialogOptionsHide", "AnimEndHiding");

		AudioSource click = dialog.AddComponent<AudioSource>();
		click.playOnAwake = false;
		click.clip = AudioClip.Create("Click", 4410, 1, 44100, false, false);

		DialogOptions options = dialog.AddComponent<DialogOptions>();
		options._DialogInOut = inOut;
		options._SoundOn = Label(Button(dialog, "0.Sound", -1f, 0.7f), "On");
		options._CompassOn = Label(Button(dialog, "1.Compass", 0f, 0.7f), "On");
		options._MinimapOn = Label(Button(dialog, "2.Minimap", 1f, 0.7f), "On");
		options._SailorOn = Label(Button(dialog, "3.Sailor", -1f, 0.2f), "On");
		GameObject horizontal = Button(dialog, "4.1.SailHorizontal", 0f, 0.2f);
		options._SailHorizontal = Label(horizontal, "Off");
		options._SailHorizontalOn = Label(horizontal, "On");
		GameObject vertical = Button(dialog, "4.2.SailVertical", 1f, 0.2f);
		options._SailVertical = Label(vertical, "Off");
		options._SailVerticalOn = Label(vertical, "On");
		options._iCloud = Button(dialog, "5.iCloud", -1f, -0.3f);
		options._iCloudOn = Label(options._iCloud, "On");
		Button(dialog, "NoButton", 1f, -0.8f);

		DialogManager manager = root.AddComponent<DialogManager>();
		manager._Camera = camera;
		manager._DialogLayer = DialogLayer;
		manager._Dialogs = new TDialog[] { options };
		return root;
	}

	static void Place(GameObject go, Transform parent, Vector3 localPosition)
	{
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
	}

	static GameObject Box(GameObject parent, string name, Vector3 localPosition, Vector3 size)
	{
		GameObject go = new GameObject(name);
		Place(go, parent.transform, localPosition);
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	/// <summary>A button with its name as label, just in front of the dialog.</summary>
	static GameObject Button(GameObject dialog, string name, float x, float y)
	{
		GameObject button = Box(dialog, name, new Vector3(x, y, -0.1f), new Vector3(0.9f, 0.35f, 0.05f));
		button.AddComponent<TextMesh>().text = name;
		return button;
	}

	/// <summary>A state mark ("On", "Off") on a button.</summary>
	static GameObject Label(GameObject button, string text)
	{
		GameObject go = new GameObject(text);
		Place(go, button.transform, new Vector3(0.3f, 0f, -0.01f));
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	/// <summary>A clip played once whose end event calls the in/out handler.</summary>
	static AnimationClip Clip(Animation animation, string name, string endEvent)
	{
		AnimationClip clip = new AnimationClip { name = name, length = ClipLength };
		clip.AddEvent(new AnimationEvent { time = ClipLength, functionName = endEvent });
		animation.AddClip(clip, name);
		return clip;
	}
}
