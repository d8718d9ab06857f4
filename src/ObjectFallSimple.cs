using UnityEngine;

/// <summary>
/// A piece that, from StartFall, flies with its velocity while falling at accelerationRate units/s²,
/// spins by its torque (radians/s) when spin is ROTATE, and is destroyed after lifeTime seconds.
/// </summary>
public class ObjectFallSimple : MonoBehaviour
{
	public ObjectExplosion.SpinType spin = ObjectExplosion.SpinType.NONE;
	public float lifeTime = 1f;
	public float accelerationRate = 0f;

	private Vector3 velocity = Vector3.zero;
	private float torque = 0f;
	private float time;
	private bool falling = false;

	public void addTorque(float torque)
	{
		this.torque += torque;
	}

	public void addVelocity(Vector3 velocity)
	{
		this.velocity += velocity;
	}

	public void StartFall()
	{
		time = 0;
		falling = true;
	}

	void Update()
	{
		if(!falling)
			return;
		float dt = Time.deltaTime;
		velocity += Vector3.down * accelerationRate * dt;
		transform.position += velocity * dt;
		if(spin == ObjectExplosion.SpinType.ROTATE)
			transform.Rotate(Vector3.forward, torque * dt * 180f / Mathf.PI);
		time += dt;
		if(time >= lifeTime) {
			falling = false;
			Destroy(gameObject);
		}
	}
}
