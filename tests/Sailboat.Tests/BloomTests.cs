/*
 * Checks the bloom renderer and the render layers frame by frame through Engine.Step. It reads the
 * sizes of the targets made on the first frame, then the passes and material values recorded in
 * Graphics.Blits on the second. It also checks the layer quad drawn with its colour, the shader
 * LODs, and how the Off and DirtLens methods switch bloom off and back on. A second test expects
 * NormalizeKernel to hand one particular kernel back unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BloomTests : TestBase
{
	[Fact]
	public void BloomRendersPassesAndLayerQuad()
	{
		var main = new GameObject("Main") { tag = "MainCamera" };
		main.AddComponent<Camera>();
		var bloom = new GameObject("Bloom").AddComponent<BloomRenderer>();
		bloom.DefaultKernels();
		// Each default kernel value is rounded to three decimals before the compare, so float
		// noise can't fail it.
		Assert.Equal(new[] { 0.364f, 0.155f, 0.1f, 0.064f }, bloom.gaussKernelDefault.Select(k => (float)System.Math.Round(k, 3)));
		var layers = new GameObject("Layers") { layer = 8 };
		layers.AddComponent<Camera>();
		var rl = layers.AddComponent<RenderLayers>();
		rl.bloomMaterial = new Material(Shader.Find("Bloom"));
		new GameObject("Sun").AddComponent<Light>().transform.rotation = Quaternion.Euler(0, 120, 0);

		// first frame: Create makes the targets; the bloom camera has nothing rendered yet
		Engine.Step(1f / 60f);
		var bloomCam = bloom.GetComponent<Camera>();
		Assert.True(bloomCam.enabled);
		Assert.Equal(256, bloomCam.targetTexture.width);
		Assert.Equal(128, rl.bloomMaterial.mainTexture.width);
		Assert.Equal(32, bloom.blurMaterial.GetTexture("_MergeTex").width);
		Assert.Equal(8, bloom.blurMaterial.GetTexture("_MergeTex2").width);
		Assert.Empty(Graphics.Blits);

		// Cleared so the single draw asserted below can only be one made by the second frame.
		Graphics.DrawMeshCalls.Clear();
		Engine.Step(1f / 60f);
		Assert.Equal(new[] { 0, 1, 0, 1, 0, 1, 6 }, Graphics.Blits.Select(b => b.pass));
		Assert.Same(bloomCam.targetTexture, Graphics.Blits[0].source);
		Assert.Equal(1f / 192f, Graphics.Blits[0].materialState.GetFloat("OFFSET_1"), 5);
		Assert.Equal(bloom.gaussKernelDefault[0], Graphics.Blits[0].materialState.GetFloat("k1"));
		Assert.Equal(1000, Shader.globalMaximumLOD);
		// the camera faces 60 degrees off the light: factor 0.5 gives 0.3 + 0.35 and alpha 1
		var draw = Assert.Single(Graphics.DrawMeshCalls);
		Assert.Equal(8, draw.layer);
		Assert.Equal(0.65f, draw.materialState.color.g, 4);
		Assert.Equal(1f, draw.materialState.color.a, 4);
		Assert.Equal(50, rl.bloomMaterial.shader.maximumLOD);

		bloom.method = BloomRenderMethod.Off;
		Graphics.Blits.Clear();
		Graphics.DrawMeshCalls.Clear();
		// With the method Off, a run of frames should leave no blit and no mesh draw at all.
		Run(0.1f);
		Assert.False(rl.renderBloom);
		Assert.Empty(Graphics.Blits);
		Assert.Empty(Graphics.DrawMeshCalls);
		bloom.method = BloomRenderMethod.DirtLens;
		Run(0.1f);
		Assert.True(rl.renderBloom);
		Assert.Equal(100, rl.bloomMaterial.shader.maximumLOD);
	}

	[Fact]
	public void NormalizeKernelLeavesZeroSumAlone()
	{
		// The same literals are written again in the assert, so any change NormalizeKernel makes
		// to any element fails the test.
		var k = new float[] { 0.5f, 0.25f, -0.5f, 0f };
		new GameObject("Bloom").AddComponent<BloomRenderer>().NormalizeKernel(k);
		Assert.Equal(new float[] { 0.5f, 0.25f, -0.5f, 0f }, k);
	}
}
