/*
 * Plays the fade-in clip at Start; EvEndFadeIn then marks it done and switches to the active clip.
 * StartFadeOut plays the fade-out at most once and only after the fade-in has ended, and
 * EvEndFadeOut then deactivates the object and disables this script.
 */
using UnityEngine;

public class TutorialFinger : MonoBehaviour 
{
	#region Fields
	
	/*******************************************************************/
	
	public AnimationClip _AnimFadeIn;
	public AnimationClip _AnimActive;
	public AnimationClip _AnimFadeOut;

	private Animation	m_COAnimation;

	private bool		m_bFadeOutActive;
	private bool		m_bFadeInEnded;

	/*******************************************************************/
	
	#endregion
	
	#region Methods
	
	/*******************************************************************/
	
	private void Awake()
	{
		m_COAnimation = animation;
	}
	
	private void Start()
	{
		m_COAnimation.clip = _AnimFadeIn;
		m_COAnimation.Play();
	}
	
	public void StartFadeOut()
	{
		// Calls that come before the fade-in ends, or after a fade-out has started, are ignored,
		// so the fade-out cannot restart partway through.
		if ((m_bFadeOutActive == false) && (m_bFadeInEnded))
		{
			m_COAnimation.clip = _AnimFadeOut;
			m_COAnimation.Play();
			
			m_bFadeOutActive = true;
		}
	}
	
	/*******************************************************************/
	
	#endregion
	
	#region Events
	
	/*******************************************************************/
	
	public void EvEndFadeIn()
	{
		m_bFadeInEnded = true;
		
		m_COAnimation.clip = _AnimActive;
		m_COAnimation.Play();
	}
	
	public void EvEndFadeOut()
	{
		// m_bFadeOutActive stays true afterwards, so later StartFadeOut calls do nothing.
		gameObject.SetActive(false);
		enabled = false;
	}	
	
	/*******************************************************************/
	
	#endregion
}
