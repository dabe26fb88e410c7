/*
 * Turns a direction vector into a signed yaw about Y from +Z and passes it to the inherited
 * texture rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleDirectionRotator : TextureMatrixRotator {

    public ParticleEmitter Emitter;

    Vector3 m_vDirection = Vector3.forward;
    public Vector3 Direction
    {
        get
        {
            return m_vDirection;
        }
        set
        {
            m_vDirection = value;

            float angle = Vector3.Angle(Vector3.forward, value);
            angle = Vector3.Cross(Vector3.forward, value).y < 0 ? -angle : angle;
            Rotation = angle;
        }
    }

    /// <summary>
    /// Fills both references from this object's own components.
    /// </summary>
    void Reset()
    {
        Emitter = particleEmitter;
        MaterialSource = renderer;
    }

}
