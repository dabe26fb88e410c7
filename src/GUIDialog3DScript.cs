using UnityEngine;

/// <summary>
/// A dialog made of 3D objects. Its buttons are the colliders under it; a press and release on
/// the same button, seen through the GUI camera, is a click.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUIDialog3DScript")]
public class GUIDialog3DScript : MonoBehaviour
{
	public delegate void ButtonClickedDelegate(GUIDialog3DScript dialog);
	
	public event ButtonClickedDelegate ButtonClicked;
	
	/// <summary>
	/// The camera the dialog is seen through; the main camera when unset.
	/// </summary>
	[NullIsOK]
	public Camera GUICamera;
	public Collider[] CustomButtons = new Collider[0];
	
	private GUIDialogResult m_eResult;
	private Collider m_PressedButton;
	private Collider m_DownButton;
	private System.Collections.Generic.Dictionary<TextMesh, string> m_LabelFormats = new System.Collections.Generic.Dictionary<TextMesh, string>();
	
	public GUIDialogResult Result
	{
		get { return m_eResult; }
		set { m_eResult = value; }
	}
	
	public Collider PressedButton
	{
		get { return m_PressedButton; }
		set { m_PressedButton = value; }
	}
	
	/// <summary>
	/// The pressed button's index in CustomButtons, or -1.
	/// </summary>
	public int PressedButtonIndex
	{
		get { return System.Array.IndexOf(CustomButtons, m_PressedButton); }
	}
	
	public KineticScroll Scroll
	{
		get { return GetComponent<KineticScroll>(); }
	}
	
	public GUICtrlAnim Anim
	{
		get { return GetComponent<GUICtrlAnim>(); }
	}
	
	public Transform this[string path]
	{
		get { return transform.FindChild(path); }
	}
	
	void Update()
	{
		if (!PlatformInput.IsEnabled)
		{
			m_DownButton = null;
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			m_DownButton = GetButtonAt(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Collider button = GetButtonAt(Input.mousePosition);
			// A press the DialogManager took belongs to the dialog in front.
			DialogManager manager = TSingleton<DialogManager>.singleton;
			if (button != null && button == m_DownButton && !(manager && manager.PressCaptured))
			{
				m_PressedButton = button;
				m_eResult = GUIDialogResult.None;
				if (ButtonClicked != null) ButtonClicked(this);
			}
			m_DownButton = null;
		}
	}
	
	/// <summary>
	/// The nearest enabled button under the screen point, or null.
	/// </summary>
	private Collider GetButtonAt(Vector3 screenPoint)
	{
		Camera cam = GUICamera != null ? GUICamera : Camera.main;
		return Util.RaycastChildren(transform, cam.ScreenPointToRay(screenPoint));
	}
	
	public void Show()
	{
		Show(true);
	}
	
	/// <summary>
	/// Shows the dialog with all its children, or only its own object when recursive is false. A
	/// shown dialog takes clicks, even one the pause menu had disabled.
	/// </summary>
	public void Show(bool recursive)
	{
		ClearResult();
		enabled = true;
		if (recursive) gameObject.SetActiveRecursively(true);
		else gameObject.active = true;
	}
	
	public void Close()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void ClearResult()
	{
		m_PressedButton = null;
		m_eResult = GUIDialogResult.None;
	}
	
	public Control GetCtrl(string path)
	{
		return new Control(this[path]);
	}
	
	public void SetLabel(Transform label, string text)
	{
		label.GetComponent<TextMesh>().text = text;
	}
	
	public void FormatLabel(string path, params object[] args)
	{
		FormatLabel(this[path], args);
	}
	
	/// <summary>
	/// The label's first text is its format, e.g. "{0}/{1}"; each call formats it anew.
	/// </summary>
	public void FormatLabel(Transform label, params object[] args)
	{
		TextMesh text = label.GetComponent<TextMesh>();
		if (!m_LabelFormats.ContainsKey(text)) m_LabelFormats[text] = text.text;
		text.text = string.Format(m_LabelFormats[text], args);
	}
	
	public void DisableButton(Collider button)
	{
		button.enabled = false;
	}
	
	/// <summary>
	/// A control of the dialog: its object, button and label.
	/// </summary>
	public class Control
	{
		private Transform m_Transform;
		
		public Control(Transform transform)
		{
			m_Transform = transform;
		}
		
		public Control SetClickable(bool clickable)
		{
			if (m_Transform.collider != null) m_Transform.collider.enabled = clickable;
			return this;
		}
		
		public void SetActiveRecursively(bool active)
		{
			m_Transform.gameObject.SetActiveRecursively(active);
		}
		
		public void SetMaterial(Material material)
		{
			foreach (Renderer renderer in m_Transform.GetComponentsInChildren<Renderer>()) renderer.sharedMaterial = material;
		}
	}
}
