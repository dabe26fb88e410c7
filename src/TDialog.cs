using UnityEngine;

/// <summary>
/// A dialog of the DialogManager. Showing and hiding go through its in/out handler, or switch
/// its object when it has none. A click on one of its child colliders calls ButtonPressed with
/// that button's name.
/// </summary>
public class TDialog : MonoBehaviour
{
	[NullIsOK]
	public DialogInOut _DialogInOut = null;
	public bool _IsModal = false;
	
	public event System.Action<string> EvDialogEndHiding;
	public event System.Action<string> EvDialogDestroyed;
	
	public virtual bool Visible
	{
		get { return _DialogInOut ? _DialogInOut.Visible : gameObject.activeSelf; }
		set
		{
			if (_DialogInOut)
			{
				_DialogInOut.Visible = value;
			}
			else
			{
				gameObject.SetActive(value);
				if (!value) EvHidingEnd();
			}
		}
	}
	
	public virtual bool IsActive
	{
		get { return _DialogInOut ? _DialogInOut.IsActive : gameObject.activeSelf; }
	}
	
	public bool IsModal
	{
		get { return _IsModal; }
	}
	
	void Awake()
	{
		if (_DialogInOut) _DialogInOut._EvHidingEnd += EvHidingEnd;
	}
	
	void OnDestroy()
	{
		if (EvDialogDestroyed != null) EvDialogDestroyed(name);
	}
	
	private void EvHidingEnd()
	{
		if (EvDialogEndHiding != null) EvDialogEndHiding(name);
	}
	
	protected virtual void ButtonPressed(string strName)
	{
	}
	
	public virtual void EvKeyESCPressed()
	{
	}
	
	public virtual void EvGotFocus()
	{
	}
	
	public virtual void EvLostFocus()
	{
	}
	
	public virtual void EvMouseButtonDown(int nID, Vector3 vPos, Camera coCamera)
	{
	}
	
	public virtual void EvMouseButton(int nID, Vector3 vPos, Camera coCamera)
	{
	}
	
	public virtual void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
	}
	
	/// <summary>
	/// Presses the nearest button under the point; the dialog's own collider is not a button.
	/// </summary>
	public virtual void EvMouseClick(int nID, Vector3 vPos, Camera coCamera)
	{
		Collider button = Util.RaycastChildren(transform, coCamera.ScreenPointToRay(vPos));
		if (button != null) ButtonPressed(button.name);
	}
}
