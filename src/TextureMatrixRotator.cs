using UnityEngine;

public class TextureMatrixRotator : MonoBehaviour
{
	
    /// <summary>
    /// Moves UVs so (0.5,0.5) is at the origin, so rotation happens around the texture centre.
    /// </summary>
    static readonly Matrix4x4 m_mHalfTranslate = Matrix4x4.TRS(-new Vector3(0.5f, 0.5f),Quaternion.identity,Vector3.one);

    float m_fRotation = 0.0f;

    public float Rotation
    {
        get { return m_fRotation; }
        set
        {
            // Equal values are skipped, so the material is not rewritten every frame; Phase
            // changes only take effect on the next change of Rotation.
            if (m_fRotation != value)
            {
                m_fRotation = value;
                Matrix4x4 mRotation = Matrix4x4.TRS(new Vector3(0.5f, 0.5f), Quaternion.Euler(0f, 0f, Phase + value), Vector3.one);
                // The editor out of play mode writes the shared material so no instance leaks there.
                // In play mode, .material makes a copy for this renderer.
                if(Application.isEditor && !Application.isPlaying)
                    MaterialSource.sharedMaterial.SetMatrix(MatrixName, mRotation * m_mHalfTranslate);
                else
                    MaterialSource.material.SetMatrix(MatrixName, mRotation * m_mHalfTranslate);
            }
        }
    }

    public string MatrixName = "_RotationMatrix";

    public float Phase = 0;

    public Renderer MaterialSource;

}
