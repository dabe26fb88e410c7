/*
 * Slides a mesh's UVs each frame by moveUV scaled by frame time, keeping the running values in the
 * uv array copied at Start.
 */
using System;
using UnityEngine;
[Serializable]
public class UVMover: MonoBehaviour
{
	public Vector2 moveUV;
	Mesh mesh;
	public Vector2[] uv;
	public void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		uv = mesh.uv;
	}
	public void Update()
	{
		for (int i = 0; (i < uv.Length); i++)
		{
			uv[i] = (uv[i] + (moveUV * Time.deltaTime));
		}
		mesh.uv = uv;
	}
}
