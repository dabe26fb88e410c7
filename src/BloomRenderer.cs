/*
 * Renders a second camera, parented to the main camera, into a square render texture (256 pixels
 * by default) and blurs the result each frame through a chain of smaller render textures for
 * bloom. Create must be called before this camera draws; it builds the textures and the material,
 * binds the two smallest results as merge textures, and returns the first-level texture.
 * OnPreRender matches the camera to the main camera and temporarily lowers the global shader LOD.
 * OnPostRender restores the LOD before running the blur passes chosen by method and kernelType.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BloomRenderer : MonoBehaviour {

	public BloomGaussKernel kernelType;
	[HideInInspector]
	public Shader bloomShader;
	
	float[] gaussKernel;
	public float[] gaussKernelDefault;
	public float[] gaussKernelMedium;
	public float[] gaussKernelSoft;
		
	Color prevFilterColor;
	Color prevCutoffColor;
	
	public	int textureSize = 256;
	RenderTexture renderTexture;
	RenderTexture tempTexture;
	RenderTexture tempTexture2;
	RenderTexture tempTexture3;
	RenderTexture horizontalPassTexture;
	RenderTexture bloomTexture;
	RenderTexture bloomTexture2;
	RenderTexture bloomTexture3;
	bool initialized = false;
	int previousLOD;

	public Material	blurMaterial;

	public BloomRenderMethod method = BloomRenderMethod.Bloom;
	public bool reduceShaderLOD = true;

	public Color filterColor = Color.white;
	public Color cutoffColor = Color.black;

	RenderLayers bloomLayer;
	
	public static BloomRenderer instance;
	
	void Awake () {
		instance = this;
		// The camera stays off until Create has allocated its target texture and material.
		camera.enabled = false;
	}
	
	void Start () {
		// Sets the global shader LOD to 1000 and records it as the value to restore.
		previousLOD = Shader.globalMaximumLOD = 1000;
		transform.parent = Camera.main.transform;
		transform.localPosition = Vector3.zero;	
		transform.localRotation = Quaternion.identity; 		
		prevFilterColor = filterColor;
		prevCutoffColor = cutoffColor;
		bloomLayer = FindObjectOfType(typeof(RenderLayers)) as RenderLayers;
	}
	
	public Texture Create () {
		print("BloomRenderer: Create");
		if(blurMaterial) {
			blurMaterial = new Material(blurMaterial);
		} else {
			blurMaterial = new Material(bloomShader);
		}

		// Render camera dimensions		
		renderTexture = new RenderTexture(textureSize, textureSize,16, RenderTextureFormat.ARGB32);
		renderTexture.useMipMap = false;
		renderTexture.Create();

		// With the default 256, the sizes become 128 here, then 32 and 8 for the second and third
		// levels.
		int size = textureSize / 2;
		
		// First pass texture
		tempTexture = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		tempTexture.useMipMap = false;
		tempTexture.Create();
		
		// First pass final texture
		bloomTexture = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		bloomTexture.useMipMap = false;		
		bloomTexture.Create();
		
		size = size / 4;
		
		// Second pass texture
		tempTexture2 = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		tempTexture2.useMipMap = false;		
		tempTexture2.Create();
		
		// Second pass final texture
		bloomTexture2 = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		bloomTexture2.useMipMap = false;		
		bloomTexture2.Create();	
		
		size = size / 4;
		// Additional passes
		// Third pass texture
		tempTexture3 = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		tempTexture3.useMipMap = false;		
		tempTexture3.Create();
		
		// Third pass final texture
		bloomTexture3 = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		bloomTexture3.useMipMap = false;		
		bloomTexture3.Create();	

		horizontalPassTexture = new RenderTexture(1, textureSize / 4, 0, RenderTextureFormat.ARGB32);
		horizontalPassTexture.useMipMap = false;		
		horizontalPassTexture.Create();		
			
		// These two textures are bound once here; the same texture objects are rewritten every
		// frame, so the shader sees new results without rebinding.
		blurMaterial.SetTexture("_MergeTex", bloomTexture2);
		blurMaterial.SetTexture("_MergeTex2", bloomTexture3);		
		
		blurMaterial.SetColor("_Color", filterColor);
		blurMaterial.SetColor("_ColorSubstract", cutoffColor);
		
		
		camera.enabled = true;
		camera.targetTexture = renderTexture;
		
		camera.fieldOfView	= Camera.main.fieldOfView;
		camera.nearClipPlane	= Camera.main.nearClipPlane;
		camera.farClipPlane	= Camera.main.farClipPlane;
		
		// Only the 128-pixel level is handed back; the smaller levels reach the shader through the
		// merge textures.
		return bloomTexture;
	}
	
	void OnPreRender()
	{
		camera.aspect = Camera.main.aspect;
		if(camera.fieldOfView	!= Camera.main.fieldOfView) {
			camera.fieldOfView	= Camera.main.fieldOfView;
		}
		// Lowering the global LOD to 50 makes the bloom camera pick cheaper shader variants. The
		// previous value is restored in OnPostRender, or in OnDisable if the component is switched
		// off in between.
		if(reduceShaderLOD) {
			previousLOD = Shader.globalMaximumLOD;
			Shader.globalMaximumLOD = 50;
		}
		// Material colors are set only when the public fields have changed, for example through
		// SetColors or the inspector.
		if(prevFilterColor != filterColor) {
			prevFilterColor = filterColor;
			blurMaterial.SetColor("_Color", filterColor);
		}
		if(prevCutoffColor != cutoffColor) {
			prevCutoffColor = cutoffColor;
			blurMaterial.SetColor("_ColorSubstract", cutoffColor);
		}
	}
	
	void OnDisable()
	{
		if (reduceShaderLOD && previousLOD > 0)
			Shader.globalMaximumLOD = previousLOD;
	}
	
	void SetPassResolution (float size, float brightness, float[] k)
	{
		// Offsets are in texture coordinates. For the 128-pixel level, size is 192, so the taps
		// sit 1/192, 2/192 and 3/192 apart.
		blurMaterial.SetFloat ("OFFSET_1", 1/size);
		blurMaterial.SetFloat ("OFFSET_2", 2/size);
		blurMaterial.SetFloat ("OFFSET_3", 3/size);
		
		// The brightness factor scales all four weights, so values above 1 brighten that level.
		blurMaterial.SetFloat ("k1", k[0] * brightness);
		blurMaterial.SetFloat ("k2", k[1] * brightness);
		blurMaterial.SetFloat ("k3", k[2] * brightness);
		blurMaterial.SetFloat ("k4", k[3] * brightness);
	}
	
	void OnPostRender () 
	{
		// Reset LOD:
		if (reduceShaderLOD)
			Shader.globalMaximumLOD = previousLOD;
		
		// On the first post-render this flag is still false, so that frame only updates the bloom
		// layer flag and then sets it.
		if (initialized) {
			
			// Any kernelType other than Medium or Soft falls back to the default kernel.
			float[] kernel = gaussKernelDefault; 
			switch (this.kernelType)
			{
			case BloomGaussKernel.Medium:
				kernel = this.gaussKernelMedium;
				break;
			case BloomGaussKernel.Soft:
				kernel = this.gaussKernelSoft;
				break;
			}
			
			
			switch(method)
			{
			case BloomRenderMethod.Bloom:
		
				// First pass
				SetPassResolution(bloomTexture.width * 1.5f, 1.0f, kernel);
				// Each level runs material pass 0 into its temporary texture and pass 1 into the
				// level's result. Each level reads the previous level's result, so the chain goes
				// 256, 128, 32, 8.
				Graphics.Blit (renderTexture, tempTexture, blurMaterial, 0);
				Graphics.Blit (tempTexture, bloomTexture, blurMaterial, 1);
				
				SetPassResolution(bloomTexture2.width * 1.5f, 1.0f, kernel);
				Graphics.Blit (bloomTexture, tempTexture2, blurMaterial, 0);
				Graphics.Blit (tempTexture2, bloomTexture2, blurMaterial, 1);
				
				// Third pass
				SetPassResolution(bloomTexture3.width * 1.5f , 1.0f, kernel);
				Graphics.Blit (bloomTexture2, tempTexture3, blurMaterial, 0);
				Graphics.Blit (tempTexture3, bloomTexture3, blurMaterial, 1);
				
				// Simple blur on the first pass texture
				Graphics.Blit (bloomTexture, bloomTexture, blurMaterial, 6);		
				break;
			case BloomRenderMethod.BloomSoft:
				
				// First pass
				SetPassResolution(bloomTexture.width * 1.5f, 1.3f, kernel);
				// BloomSoft uses the same chain with the weights scaled by 1.3, 2.5 and 2.6 and a
				// final pass 5; DirtLens below repeats it step for step.
				Graphics.Blit (renderTexture, tempTexture, blurMaterial, 0);
				Graphics.Blit (tempTexture, bloomTexture, blurMaterial, 1);
				
				// Second pass
				SetPassResolution(bloomTexture2.width * 1.5f, 2.5f, kernel);
				Graphics.Blit (bloomTexture, tempTexture2, blurMaterial, 0);
				Graphics.Blit (tempTexture2, bloomTexture2, blurMaterial, 1);
				
				// Third pass
				SetPassResolution(bloomTexture3.width * 1.5f , 2.6f, kernel);
				Graphics.Blit (bloomTexture2, tempTexture3, blurMaterial, 0);
				Graphics.Blit (tempTexture3, bloomTexture3, blurMaterial, 1);
				
				// Simple blur on the first pass texture
				Graphics.Blit (bloomTexture, bloomTexture, blurMaterial, 5);
				break;
			case BloomRenderMethod.DirtLens:
				
				// First pass
				SetPassResolution(bloomTexture.width * 1.5f, 1.3f, kernel);
				Graphics.Blit (renderTexture, tempTexture, blurMaterial, 0);
				Graphics.Blit (tempTexture, bloomTexture, blurMaterial, 1);
				
				// Second pass
				SetPassResolution(bloomTexture2.width * 1.5f, 2.5f, kernel);
				Graphics.Blit (bloomTexture, tempTexture2, blurMaterial, 0);
				Graphics.Blit (tempTexture2, bloomTexture2, blurMaterial, 1);
				
				// Third pass
				SetPassResolution(bloomTexture3.width * 1.5f , 2.6f, kernel);
				Graphics.Blit (bloomTexture2, tempTexture3, blurMaterial, 0);
				Graphics.Blit (tempTexture3, bloomTexture3, blurMaterial, 1);
				
				// Simple blur on the first pass texture
				Graphics.Blit (bloomTexture, bloomTexture, blurMaterial, 5);
				break;
			case BloomRenderMethod.Off:
				break;
			}
		}
		
		// Disable bloom in layer system
		if(bloomLayer) {
			
			// The RenderLayers component, if one was found, is told whether to draw bloom. With
			// Off the textures simply keep their last contents.
			if(method == BloomRenderMethod.Off) {
				bloomLayer.renderBloom = false;
			} else {
				bloomLayer.renderBloom = true;
			}
		}
		
		initialized = true;
	}
	
	public void SetColors(Color filter, Color cutoff)
	{
		filterColor = filter;
		cutoffColor = cutoff;
	}

	[ContextMenu("DefaultKernels")]
	public void DefaultKernels()
	{
		
		// Each array holds a center weight followed by three side weights.
		gaussKernelDefault = new float[] {0.4f, 0.17f, 0.11f, 0.07f};
		gaussKernelMedium = new float[] {0.35f, 0.15f, 0.11f, 0.065f};
		gaussKernelSoft = new float[] {0.23f, 0.17f, 0.125f, 0.009f};		
		NormalizeKernels();
	}

	[ContextMenu("NormalizeKernels")]
	public void NormalizeKernels() 
	{
		NormalizeKernel(gaussKernelDefault);
		NormalizeKernel(gaussKernelMedium);
		NormalizeKernel(gaussKernelSoft);
	}
	
	public void NormalizeKernel(float[] k) 
	{
		// normalize a half kernel...
		float	sum = k[0];
		// The three side weights count twice because each is applied on both sides of the center.
		// For the default kernel the sum is 0.4 + 2 × 0.35 = 1.1, so the weights become about
		// 0.364, 0.155, 0.100 and 0.064.
		for (int i = 1; i <4; i++)
			sum += k[i] * 2.0F;
		// A zero sum leaves the array unchanged instead of dividing by zero. Each array needs at
		// least four entries.
		if (sum != 0)
			sum= 1.0f / sum;
		else
			sum = 1.0f;
		for (int i = 0; i < 4 ; i++)
			k[i] *= sum;
	}
}
