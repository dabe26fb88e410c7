/*
 * Checks the mesh and texture effect components by reading the vertices, UVs, colours and material
 * values they produce. It also checks the directional emitter by counting what it hands to a
 * particle emitter over timed frames.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : TestBase
{
	// an inactive object with T and a material, woken once its fields are set, as a loaded scene does
	static T Add<T>(Mesh mesh = null) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		// Reuses a MeshFilter that T may already bring, so a second filter isn't added.
		if (mesh != null) (go.GetComponent<MeshFilter>() ?? go.AddComponent<MeshFilter>()).sharedMesh = mesh;
		(go.GetComponent<Renderer>() ?? go.AddComponent<MeshRenderer>()).sharedMaterial = new Material((Shader)null);
		return c;
	}

	/// <summary>
	/// Activating the object wakes its components with their fields already set; the mesh is read
	/// from the filter afterwards, or null when there is none.
	/// </summary>
	static Mesh Wake(Component c) { c.gameObject.SetActive(true); return c.GetComponent<MeshFilter>()?.mesh; }

	static Mesh Quad() => new Mesh { vertices = new Vector3[2], uv = new[] { Vector2.zero, Vector2.one } };

	[Fact]
	public void MeshEffects()
	{
		var rect = Add<GUIRect>();
		rect.Zaczepienie = eZaczepienie.Center;
		rect.Pozycja = new Vector2(100, 50);
		rect.Wymiary = new Vector2(20, 10);
		rect.UvEnd = new Vector2(0.5f, 0.25f);
		var m = Wake(rect);
		// Centre anchor at (100, 50) with size 20 by 10: x runs 90 to 110, and the first vertex
		// takes the higher y, 55.
		Assert.Equal(new Vector3(90, 55, 0), m.vertices[0]);
		Assert.Equal(new Vector3(110, 45, 0), m.vertices[2]);
		// UvEnd v 0.25 is expected as 0.75, and UvStart v 0 below as 1, so v comes out flipped as
		// 1 - v.
		Assert.Equal(new Vector2(0.5f, 0.75f), m.uv[2]);
		rect.SetColor(Color.red);
		Assert.All(m.colors, c => Assert.Equal(Color.red, c));
		rect.SetUvStart(new Vector2(0.25f, 0));
		rect.RefreshUV();
		Assert.Equal(new Vector2(0.25f, 1), m.uv[0]);

		var colorer = Add<MeshColorer>(new Mesh { vertices = new Vector3[3] });
		colorer.Color = Color.green;
		Assert.Equal(new[] { Color.green, Color.green, Color.green }, Wake(colorer).colors);

		var mover = Add<UVMover>(Quad());
		mover.moveUV = new Vector2(6, 0);
		var shift = Add<UVShift>(Quad());
		shift.moveUV = new Vector2(0.5f, 0.5f);
		Mesh moved = Wake(mover), shifted = Wake(shift);
		Run(1f / 6);
		// moveUV x 6 over 1/6 of a second adds 1, taking the (1, 1) corner to (2, 1).
		Assert.True(new Vector2(2, 1) == moved.uv[1]);
		Assert.Equal(new Vector2(1.5f, 1.5f), shifted.uv[1]);
	}

	[Fact]
	public void TextureEffects()
	{
		// 0.7 a frame: 0, 0.7, then 1.4 wraps to 0.4 (and -1.4 to -0.4)
		var move = Add<MoveTexture>();
		move.PredkoscWarstwy1 = new Vector2(42, -42);
		Wake(move);
		Run(3f / 60);
		var offset = move.renderer.material.GetTextureOffset("_MainTex");
		Assert.Equal(0.4f, offset.x, 4);
		Assert.Equal(-0.4f, offset.y, 4);

		// Direction left turns the texture -90 degrees about its centre
		var rot = Add<ParticleDirectionRotator>();
		rot.MaterialSource = rot.renderer;
		rot.Direction = Vector3.left;
		var p = rot.renderer.material.GetMatrix("_RotationMatrix").MultiplyPoint3x4(new Vector3(1, 0.5f, 0));
		// (1, 0.5) lies 0.5 right of the centre (0.5, 0.5); turned -90 degrees it lies 0.5 below
		// it, at (0.5, 0).
		Assert.True(Vector3.Distance(new Vector3(0.5f, 0, 0), p) < 1e-5f);
	}

	[Fact]
	public void EmitterEmitsAtItsPaceOnlyWhenOn()
	{
		var fx = new GameObject("Spray");
		var emitter = fx.AddComponent<ParticleEmitter>();
		emitter.minEmission = emitter.maxEmission = 2;
		fx.AddComponent<ParticleRenderer>().sharedMaterial = new Material((Shader)null);
		var de = new GameObject("Wind").AddComponent<DirectionalEmiitter>();
		de.Emiter = emitter;
		de.Direction = Vector3.forward;
		de.color = Color.blue;
		// Eight quarter-second steps make two seconds with emitt still off.
		for (int i = 0; i < 8; i++) Engine.Step(0.25f);
		Assert.Empty(emitter.Emitted);
		// after the first second, one every half second
		de.emitt = true;
		for (int i = 0; i < 8; i++) Engine.Step(0.25f);
		Assert.Equal(2, emitter.Emitted.Count);
		Assert.Equal(225f, emitter.Emitted[0].rotation);
		Assert.Equal(Color.blue, emitter.Emitted[0].color);
		Assert.Equal(Color.blue, emitter.renderer.material.color);
	}
}
