/*
 * Moves a dialog through hidden, moving-in, active and moving-out states by playing a show or hide
 * clip on an Animation component. Setting Visible starts a move. AnimEndShowing or AnimEndHiding
 * ends it: each sets the final state and calls the base class's end callback, and hiding also
 * deactivates the GameObject.
 */
using UnityEngine;

public class DialogAnimatedInOut : DialogInOut {

	
	public Animation _Animation = null;
	public AnimationClip _ClipShow = null;
	public AnimationClip _ClipHide = null;
	public bool _HideOnAwake = true;
	
	protected enum EState{
		HIDE,
		MOVE_IN,
		ACTIVE,
		MOVE_OUT
	};
	
	protected EState m_eState;
	
	
    public override bool Visible
	{
            get{ return m_eState!=EState.HIDE; }
            set{
				// Requests made while any clip is playing are dropped. A show starts only from
				// HIDE, and a hide only from ACTIVE.
				if(_Animation.isPlaying == false)
				{
					if(value==true)
					{
						gameObject.SetActive(true);
						
						if(m_eState == EState.HIDE)
						{
							m_eState = EState.MOVE_IN;
							_Animation.Rewind(_ClipShow.name);	
							_Animation.Play(_ClipShow.name);	
						}
					}
					else
					{
						if(m_eState == EState.ACTIVE)
						{
							m_eState = EState.MOVE_OUT;
							_Animation.Rewind(_ClipHide.name);
							_Animation.Play(_ClipHide.name);
						}
					}
				}
		}
	}

    public override bool IsActive
	{
            get{ return m_eState==EState.ACTIVE; }
	}
	
	protected Transform m_COTransform = null;
	
	void Awake ()
	{
		m_COTransform = this.transform;
		SetVisible(!_HideOnAwake);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetVisible(bool bVisible)
	{
		if(bVisible == true)
		{
			m_eState = EState.ACTIVE;
			gameObject.SetActive(true);
			
			// At 0.99999 the clip sits on its last frame, so playing it shows the end pose at
			// once. The hidden case is left in MOVE_OUT, not HIDE.
			_Animation[_ClipShow.name].normalizedTime = 0.99999f;
			_Animation.Play(_ClipShow.name);
		}
		else
		{
			_Animation[_ClipHide.name].normalizedTime = 0.99999f;
			_Animation.Play(_ClipHide.name);
			m_eState = EState.MOVE_OUT;
		}
	}
	
	public override void Reset ()
	{
		SetVisible(false);
	}
		
	public void AnimEndShowing()
	{
		_Animation.Stop (_ClipShow.name);
		m_eState = EState.ACTIVE;
		if(_EvShowingEnd!=null)
			_EvShowingEnd();
	}
	
	public void AnimEndHiding()
	{
		_Animation.Stop (_ClipHide.name);
		m_eState = EState.HIDE;
		if(_EvHidingEnd!=null)
			_EvHidingEnd();
		gameObject.SetActive(false);
	}
	
}
