using UnityEngine;

public static class Util
{
	public static T GetComponent<T>(Component component) where T : Component
	{
		return component.GetComponent<T>();
	}
	
	public static GameObject FindGameObjectWithTag(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag);
	}
	
	/// <summary>
	/// Searches the whole hierarchy under parent for an object with the given name that holds a
	/// component of the given type; null when none does.
	/// </summary>
	public static Component FindChildComponent(Transform parent, string name, System.Type type)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			Component found = child.name == name ? child.GetComponent(type) : null;
			if (found == null) found = FindChildComponent(child, name, type);
			if (found != null) return found;
		}
		return null;
	}
	
	/// <summary>
	/// The nearest collider under root, other than root's own, that the ray hits; null when none.
	/// </summary>
	public static Collider RaycastChildren(Transform root, Ray ray)
	{
		Collider nearest = null;
		float distance = Mathf.Infinity;
		foreach (Collider child in root.GetComponentsInChildren<Collider>())
		{
			RaycastHit hit;
			if (child.transform != root && child.Raycast(ray, out hit, distance))
			{
				nearest = child;
				distance = hit.distance;
			}
		}
		return nearest;
	}
	
	public static Object FindObjectOfType(System.Type type)
	{
		return Object.FindObjectOfType(type);
	}
}
