/*
 * Builds one flat quad mesh for the attached MeshFilter from the inspector's anchor, position,
 * size and UV rectangle. Build fills the vertex, UV, color and normal arrays and shifts the quad
 * so the chosen anchor lands on Pozycja. It then writes everything into a single Mesh that is
 * created on the first call and reused after that. Awake and OnDrawGizmos both call Build, so
 * inspector edits appear in the editor. SetColor and RefreshUV rewrite only the existing mesh, so
 * Build must have run before them.
 */
using System;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class GUIRect : MonoBehaviour
{
    public Vector2 UvStart;
    public Vector2 UvEnd;
    public eZaczepienie Zaczepienie;
    public Vector2 Pozycja;
    public Vector2 Wymiary;
    Vector3[] newVertices;
    int[] newTriangles;
    Vector2[] newUVs;
    Color[] newColors;
    Mesh mesh;
    float org_pos;
    Vector3[] newNormals;
    public void Awake()
    {
        Build();
    }
    public void Build()
    {
        newVertices = new Vector3[4];
        newColors = new Color[4];
        newNormals = new Vector3[4];
        newUVs = new Vector2[4];
        newTriangles = new int[4];
        // Corners run clockwise from the top-left, with y going negative downward, so the quad
        // spans x 0..Wymiary.x and y 0..-Wymiary.y before it is offset.
        newVertices[0] = new Vector3(0, 0, 0);
        newVertices[1] = new Vector3(Wymiary.x, 0, 0);
        newVertices[2] = new Vector3(Wymiary.x, -Wymiary.y, 0);
        newVertices[3] = new Vector3(0, -Wymiary.y, 0);
        newNormals[0] = Vector3.back;
        newNormals[1] = Vector3.back;
        newNormals[2] = Vector3.back;
        newNormals[3] = Vector3.back;
        newColors[0] = Color.white;
        newColors[1] = Color.white;
        newColors[2] = Color.white;
        newColors[3] = Color.white;
        // Pozycja is the top-left corner as given, and the checks below move it so that Pozycja
        // becomes the named point. For example, Center with Pozycja (10,10) and Wymiary (4,2)
        // gives topLeft (8,11), a quad spanning x 8..12 and y 11..9.
        Vector2 topLeft = Pozycja;
        if ((Zaczepienie == eZaczepienie.Center))
        {
            topLeft.x = (topLeft.x - (Wymiary.x / 2));
            topLeft.y = (topLeft.y + (Wymiary.y / 2));
        }
        if ((Zaczepienie == eZaczepienie.PrawyGorny)) topLeft.x = (topLeft.x - Wymiary.x);
        if ((Zaczepienie == eZaczepienie.LewyDolny)) topLeft.y = (topLeft.y + Wymiary.y);
        if ((Zaczepienie == eZaczepienie.PrawyDolny))
        {
            topLeft.x = (topLeft.x - Wymiary.x);
            topLeft.y = (topLeft.y + Wymiary.y);
        }
        newVertices[0].x = (newVertices[0].x + topLeft.x);
        newVertices[0].y = (newVertices[0].y + topLeft.y);
        newVertices[1].x = (newVertices[1].x + topLeft.x);
        newVertices[1].y = (newVertices[1].y + topLeft.y);
        newVertices[2].x = (newVertices[2].x + topLeft.x);
        newVertices[2].y = (newVertices[2].y + topLeft.y);
        newVertices[3].x = (newVertices[3].x + topLeft.x);
        newVertices[3].y = (newVertices[3].y + topLeft.y);
        // The v coordinate is flipped with 1 - y, so UV values count from the top of the texture:
        // UvStart (0,0) and UvEnd (1,1) put v=1 on the top edge and v=0 on the bottom.
        newUVs[0] = new Vector2(UvStart.x, (1 - UvStart.y));
        newUVs[1] = new Vector2(UvEnd.x, (1 - UvStart.y));
        newUVs[2] = new Vector2(UvEnd.x, (1 - UvEnd.y));
        newUVs[3] = new Vector2(UvStart.x, (1 - UvEnd.y));
        // As a strip, 0,1,3,2 forms two triangles across the 1–3 diagonal, which is why the last
        // two corners are swapped relative to vertex order.
        newTriangles[0] = 0;
        newTriangles[1] = 1;
        newTriangles[2] = 3;
        newTriangles[3] = 2;
        // The mesh is allocated once and assigned to the MeshFilter, and later calls refill that
        // same object.
        if (!mesh)
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;
        }
        // Clear drops the old triangles first, so the new vertex array never conflicts with
        // indices from earlier data.
        mesh.Clear();
        mesh.vertices = newVertices;
        mesh.uv = newUVs;
        mesh.colors = newColors;
        mesh.normals = newNormals;
        mesh.subMeshCount = 1;
        mesh.SetTriangleStrip(newTriangles, 0);
        mesh.RecalculateBounds();
    }
    /// <summary>
    /// Tints all four corners and needs the arrays and mesh from an earlier Build.
    /// </summary>
    public void SetColor(Color kolor)
    {
        newColors[0] = kolor;
        newColors[1] = kolor;
        newColors[2] = kolor;
        newColors[3] = kolor;
        mesh.colors = newColors;
    }
    public void OnDrawGizmos()
    {
        Build();
    }
    /// <summary>
    /// Uses the same flipped-v mapping as Build, so UV changes apply without rebuilding the
    /// geometry.
    /// </summary>
    public void RefreshUV()
    {
        newUVs[0] = new Vector2(UvStart.x, (1 - UvStart.y));
        newUVs[1] = new Vector2(UvEnd.x, (1 - UvStart.y));
        newUVs[2] = new Vector2(UvEnd.x, (1 - UvEnd.y));
        newUVs[3] = new Vector2(UvStart.x, (1 - UvEnd.y));
        mesh.uv = newUVs;
    }
    /// <summary>
    /// Stores the value only, and the mesh keeps its old UVs until RefreshUV or Build runs.
    /// </summary>
    public void SetUvStart(Vector2 uvStart)
    {
        UvStart = uvStart;
    }
    public void SetUvEnd(Vector2 uvEnd)
    {
        UvEnd = uvEnd;
    }
}
/// <summary>
/// LewyGorny is the default value and needs no shift in Build.
/// </summary>
[Serializable]
public enum eZaczepienie
{
    LewyGorny,
    PrawyGorny,
    LewyDolny,
    PrawyDolny,
    Center,
}
