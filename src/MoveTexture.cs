/*
 * Scrolls four texture layers of the renderer's material every frame. _MainTex and _Odbicie follow
 * offsets that accumulate from the two speed fields. _Alfa and _Alfa2 are computed directly from
 * elapsed time at fixed rates.
 */
using System;
using UnityEngine;
[Serializable]
public class MoveTexture: MonoBehaviour
{
	Vector2 offset1;
	Vector2 offset2;
	public Vector2 PredkoscWarstwy1;
	public Vector2 PredkoscWarstwy2;
	public Vector2 Offset;
	public void Update()
	{
		(GetComponent<Renderer>()).material.SetTextureOffset("_MainTex", offset1);
		(GetComponent<Renderer>()).material.SetTextureOffset("_Odbicie", offset2);
		// Offsets are set before being advanced, so each frame shows the previous frame's value.
		offset1 = (offset1 + (PredkoscWarstwy1 * Time.deltaTime));
		offset2 = (offset2 + (PredkoscWarstwy2 * Time.deltaTime));
		// Wrapping by one keeps each component within -1..1 without a visible jump on a repeating
		// texture, so 1.02 becomes 0.02.
		if ((offset1.x > 1)) offset1.x = (offset1.x - 1);
		if ((offset1.x < -1)) offset1.x = (offset1.x + 1);
		if ((offset1.y > 1)) offset1.y = (offset1.y - 1);
		if ((offset1.y < -1)) offset1.y = (offset1.y + 1);
		if ((offset2.x > 1)) offset2.x = (offset2.x - 1);
		if ((offset2.x < -1)) offset2.x = (offset2.x + 1);
		if ((offset2.y > 1)) offset2.y = (offset2.y - 1);
		if ((offset2.y < -1)) offset2.y = (offset2.y + 1);
		// These are derived fresh from Time.time, so they keep no state.
		Vector2 offset = new Vector2((-Time.time * 0.004f), (Time.time * 0.003f));
		(GetComponent<Renderer>()).material.SetTextureOffset("_Alfa", offset);
		offset = new Vector2((Time.time * 0.002f), (-Time.time * 0.005f));
		(GetComponent<Renderer>()).material.SetTextureOffset("_Alfa2", offset);
	}
	public void SetOffset(Vector2 offset)
	{
		Offset = offset;
	}
}
