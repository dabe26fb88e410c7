/*
 * Shifts every UV of the mesh once at Start by moveUV, then writes the array back.
 */
using System;
using UnityEngine;
[Serializable]
public class UVShift: MonoBehaviour
{
	public Vector2 moveUV;
	Mesh mesh;
	public void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		Vector2[] uv = mesh.uv;
		for (int i = 0; (i < uv.Length); i++)
		{
			uv[i] = (uv[i] + moveUV);
		}
		mesh.uv = uv;
	}
}
