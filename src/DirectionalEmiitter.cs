/*
 * Emits single particles by hand at random intervals, also in edit mode. Each particle starts
 * inside an ellipsoid around the object, takes a size, energy and rate from the emitter's ranges,
 * and gets a rotation from Direction's signed yaw.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DirectionalEmiitter : MonoBehaviour {

	public bool emitt;

	public Color color;

	public ParticleEmitter Emiter;

	public Vector3 Ellipsoid;

	public Vector3 Direction;

	private float timer = 0f;

	public float ang = 0;

	// Use this for initialization
	void Start () {
		timer =  1f;
	}
	
	// Update is called once per frame
	void Update () {

		timer -= Time.deltaTime;
		if(timer < 0)
		{

			// Example: Direction (1,0,0) gives an angle of 90 and a positive cross y, so ang is 90
			// and the particle rotation is 135.
			float angle = Vector3.Angle(Vector3.forward, Direction);
			angle = Vector3.Cross(Vector3.forward, Direction).y < 0 ? - angle : angle;
			ang = 180 - angle;

			Vector3 pos = transform.position + Vector3.Scale(Random.insideUnitSphere, Ellipsoid);
			float size = Random.Range(Emiter.minSize, Emiter.maxSize);
			float energy = Random.Range(Emiter.minEnergy ,Emiter.maxEnergy);
			timer = 1f / Random.Range(Emiter.minEmission ,Emiter.maxEmission);

			if(emitt)
			{
				Emiter.renderer.material.color = color;
				Emiter.Emit(pos,Emiter.worldVelocity,size,energy,color,ang + 45,0);
			}

		}

	}

}
