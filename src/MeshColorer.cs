using UnityEngine;

[RequireComponent( typeof(MeshFilter) )]
public class MeshColorer : MonoBehaviour {

  public Color Color = Color.white;

  public static void ColorMesh(MeshFilter meshFilter, Color color)
  {
    if(meshFilter == null)
      throw new System.NullReferenceException("meshFilter == null");
    // Reading mesh gives this filter its own mesh instance.
    var mesh = meshFilter.mesh;
    Color[] colors = null;
    ColorMesh(mesh, color, ref colors);
  }

  /// <summary>
  /// Helper function that colors an arbitrary mesh
  /// </summary>
  /// <param name="renderer">The skinned mesh renderer to color the mesh of.</param>
  public static void ColorMesh(SkinnedMeshRenderer renderer, Color color)
  {
    if(renderer == null)
      throw new System.NullReferenceException("renderer == null");
    Color[] colors = null;
    // This writes into sharedMesh, so every renderer sharing that mesh changes colour.
    ColorMesh(renderer.sharedMesh, color, ref colors);
  }
	
  /// <summary>
  /// Fills every vertex colour with one colour. When colorsBuffer is null it is taken from the
  /// mesh, or sized to vertexCount if the mesh has no colours; a buffer passed in is reused as is
  /// and must match vertexCount.
  /// </summary>
  public static void ColorMesh(Mesh mesh, Color color, ref Color[] colorsBuffer)
  {
    if(mesh == null)
      throw new System.ArgumentException("mesh == null");
    if(colorsBuffer == null)
    {
      colorsBuffer = mesh.colors;
      if(colorsBuffer.Length == 0)
        colorsBuffer = new Color[mesh.vertexCount];
    }
    for(int i = 0; i < colorsBuffer.Length; i++)
      colorsBuffer[i] = color;
    mesh.colors = colorsBuffer;
  }

  [ContextMenu("Color mesh now")]
  public void ColorMesh()
  {
    MeshFilter meshFilter = GetComponent<MeshFilter>();
    ColorMesh(meshFilter, Color);
  }
  /// <summary>
  /// Colours the mesh on load, so the Color field applies without using the context menu.
  /// </summary>
  void Awake()
  {
    ColorMesh();
  }
}
