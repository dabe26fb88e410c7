using UnityEngine;

/// <summary>
/// A behaviour with one instance in the scene, set when it wakes.
/// </summary>
public class TSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T singleton;
	
	public virtual void Awake()
	{
		singleton = this as T;
	}
}
