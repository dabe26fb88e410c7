/*
 * Loads an .ogg file named after the GameObject from a sounds folder under the data path into the
 * required AudioSource, and throws if no clip results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Audio/External sound loader")]
[RequireComponent(typeof(AudioSource))]
public class ExternalSoundLoader : MonoBehaviour
{
	void Awake()
	{
		StartCoroutine(Load(audio));
	}
	
	IEnumerator Load(AudioSource source)
	{
		WWW www = new WWW("file://" + Application.dataPath + "/sounds/" + source.name + ".ogg");
		yield return www;
		source.clip = www.audioClip;
		if (source.clip == null) {
			throw new Exception("Brak dźwięku: " + source.name);
		}
	}
}
