using UnityEngine;

/// <summary>
/// Shows a ratio from 0 to 1 as the width of Bar.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUIProgressBar")]
public class GUIProgressBar : MonoBehaviour
{
	public Transform Bar;
	
	public float Ratio
	{
		set
		{
			Vector3 scale = Bar.localScale;
			scale.x = Mathf.Clamp01(value);
			Bar.localScale = scale;
		}
	}
}
