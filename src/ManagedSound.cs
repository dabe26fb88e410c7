/*
 * Plays a sound by borrowing an AudioSource instead of owning one: it uses the child of the
 * SoundManager-tagged object that matches SampleName. Play and Stop look the source up on demand
 * if Start has not done so yet, and GetFadeCoroutine ramps its volume.
 */
using System.Collections;
using System.IO;
using UnityEngine;

[AddComponentMenu("Audio/Managed sound")]
[ExecuteInEditMode]
public class ManagedSound : MonoBehaviour
{
	public string SampleName;
	public bool PlayAfterLoad;
	
	private AudioSource m_Audio;
	
	// Properties --------------------------------------------------------------

	public AudioSource Audio
	{
		get { return m_Audio; }
	}
	
	public float Volume 
	{
		// Volume tolerates a missing source, but the other properties expect it to be loaded.
		get { return Audio != null ? Audio.volume : 0.0f; }
		set { if (Audio != null) Audio.volume = value; }
	}
	
	public float volume 
	{
		get { return Audio.volume; }
		set { Audio.volume = value; }
	}
	
	public float maxVolume
	{
		get { return Audio.maxDistance; }
		set { Audio.maxDistance = value; }
	}
	
	public bool IsPlaying
	{
		get { return Audio.isPlaying; }
	}
	
	public bool isPlaying
	{
		get { return Audio.isPlaying; }
	}
	
	// -------------------------------------------------------------------------

	[ContextMenu("Play")]
	public void Play()
	{
		if (Audio == null) Load();
		Audio.Play();
	}
	
	[ContextMenu("Stop")]
	public void Stop()
	{
		if (Audio == null) Load();
		Audio.Stop();
	}
	
	void Awake()
	{
		// The sound comes from the shared manager, so an AudioSource on this object is reported as
		// an error.
		if (audio != null) {
			Debug.LogError(name + ": Nie powinienem mieć komponentu audio!");
		}
	}
	
	void Start()
	{
		Load();
		if (PlayAfterLoad) Audio.Play();
	}
	
	// -------------------------------------------------------------------------

	public IEnumerator GetFadeCoroutine(float time, bool fadeIn)
	{
		yield return null;
 
        float fStartTime = Time.time;
        float fDurationInv = 1.0f / time;

        // Fading in goes from 0 up to the current volume; fading out goes from the current volume
        // down to 0.
        float fStartVolume = fadeIn ? 0.0f : Volume;
        float fStopVolume = !fadeIn ? 0.0f : Volume;
 
        while (true) {
            float fLerp = (Time.time - fStartTime) * fDurationInv;
            Volume = Mathf.Lerp(fStartVolume, fStopVolume, fLerp);
            // The loop ends on the first frame where progress passes 1, and because Lerp clamps,
            // the final volume is exactly the end value. For example, with a time of 2, progress
            // is 0.5 after one second.
            if (fLerp > 1.0f) break;
            yield return null;
        }
	}
	
	// -------------------------------------------------------------------------

	private void Load()
	{
		// Only the file name without folder or extension is matched; for example, "sfx/horn.wav"
		// becomes "horn".
		string sampleName = Path.GetFileNameWithoutExtension(SampleName);
	
		GameObject soundManager = Util.FindGameObjectWithTag("SoundManager");
		m_Audio = (AudioSource)Util.FindChildComponent(soundManager.transform, sampleName, typeof(AudioSource));
	}
}
