/*
 * Sets up this object's camera to draw only the object's own layer, and draws a unit quad with a
 * bloom material on that layer each frame. Start copies the assigned materials so later edits
 * leave the assets unchanged, then builds the quad. If BloomRenderer supplies a lens texture,
 * Start also enables bloom with that texture. LateUpdate tints the bloom by how directly the
 * camera faces against the first light found, and picks a shader LOD for the bloom method.
 */
using UnityEngine;

public class RenderLayers : MonoBehaviour {

	public Material backgroundMaterial;
	
	public Material bgBluredMaterial;

	public Material bloomMaterial;

	public Material bloomFadeMaterial;

	public Material alphaBlendMaterial;

	public bool renderBackground;

	public bool renderBloom;

	public bool renderParticles;
	
	int layer;
	
	Mesh mesh = null;
	
	Matrix4x4 matrix;
	
	Light light = null;

	// Use this for initialization
	void Start () {

    Texture lens = BloomRenderer.instance.Create();
		
		layer = gameObject.layer;
		camera.cullingMask = (1 << gameObject.layer);
		
		if(backgroundMaterial)
			backgroundMaterial = new Material (backgroundMaterial);
		if(bloomMaterial)
			bloomMaterial = new Material (bloomMaterial);
		if(bloomFadeMaterial)
			bloomFadeMaterial = new Material (bloomFadeMaterial);
		if(alphaBlendMaterial)
			alphaBlendMaterial = new Material (alphaBlendMaterial);

		CreateQuad();

		camera.aspect = 1;

    if(lens)
    {
      // Start needs bloomMaterial assigned, since the texture scale below is set on it in every
      // case.
      bloomMaterial.mainTexture = lens;
      renderBloom = true;
    }

		// Scales _LensTex by the shorter screen side over the longer. For 1920x1080 the scale is
		// (1, 0.5625).
		if(Screen.width > Screen.height)
		{
			float ratio = (float)Screen.height / (float)Screen.width;
			bloomMaterial.SetTextureScale("_LensTex",new Vector2(1,ratio));
		}
		else
		{
			float ratio = (float)Screen.width / (float)Screen.height;
			bloomMaterial.SetTextureScale("_LensTex",new Vector2(ratio,1));
		}

	}

	void LateUpdate ()
	{
		matrix = Matrix4x4.TRS (transform.position,transform.rotation, Vector3.one);

		if (renderBloom && BloomRenderer.instance.method != BloomRenderMethod.None) {
			
			if(light != null)
			{
				Vector3 lightDir = light.transform.forward;
				lightDir.y = 0;
				lightDir.Normalize();
				// factor is 1 when the camera looks straight against the flattened light
				// direction, and 0 when it faces sideways or away. Brightness runs from 0.3 to
				// 1.0. Alpha rises to 1 at factor 0.5 and falls back to 0 at 1.
				float factor = Mathf.Max(0,Vector3.Dot(-lightDir, Camera.main.transform.forward));
				Color col = Color.white * (0.3f + factor * 0.7f);
				col.a = Mathf.PingPong(factor * 2, 1);
				bloomMaterial.color = col;
			}
			else
			{
				// Searched each frame until a light is found, so the tint applies from the
				// following frame.
				light = (Light)FindObjectOfType(typeof(Light));
			}
			
			
			if(BloomRenderer.instance.method == BloomRenderMethod.DirtLens)
				bloomMaterial.shader.maximumLOD = 100;
			else
				bloomMaterial.shader.maximumLOD = 50;
			
			Graphics.DrawMesh (mesh, matrix, bloomMaterial, layer);
		}
	}

	
	void RenderBluredBG (Matrix4x4 matrix)
	{		
		Graphics.DrawMesh (mesh, matrix, bgBluredMaterial, layer);
		
		if(renderBloom)
		{
			bloomFadeMaterial.mainTexture = bloomMaterial.mainTexture;
			
			if (BloomRenderer.instance.method != BloomRenderMethod.None)
				Graphics.DrawMesh (mesh, matrix, bloomFadeMaterial, layer);
		}
		
	}

	
	/// <summary>
	/// A unit quad centred on the origin in the XY plane, with UVs from 0 to 1 and two triangles
	/// sharing the 0-2 diagonal.
	/// </summary>
	void CreateQuad ()
	{

		Vector3[] newVertices = new Vector3[4];
		Vector2[] newUV = new Vector2[4];
		int[] newTriangles = new int[6];
		float hh = 0.5f;

		newVertices[0] = new Vector3(-hh, -hh, 0);
		newVertices[1] = new Vector3(-hh, hh, 0);
		newVertices[2] = new Vector3(hh, hh, 0);
		newVertices[3] = new Vector3(hh, -hh, 0);

		newUV[0] = new Vector2(0, 0);
		newUV[1] = new Vector2(0, 1);
		newUV[2] = new Vector2(1, 1);
		newUV[3] = new Vector2(1, 0);
		
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 2;
		newTriangles[3] = 0;
		newTriangles[4] = 2;
		newTriangles[5] = 3;

		mesh = new Mesh ();
		mesh.vertices = newVertices;
		mesh.uv = newUV;
		mesh.SetTriangles ( newTriangles , 0 );

		mesh.Optimize ();
		mesh.RecalculateBounds ();
	}
}
