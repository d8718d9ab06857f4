using UnityEngine;

/// <summary>
/// Pulses the local scale from its rest size to scaleTo times that size and back within each
/// scaleTime, once or in a loop. Stop puts the rest size back.
/// </summary>
public class ObjectScale : MonoBehaviour
{
	public float scaleTo = 1.2f;
	public float scaleTime = 1f;
	public bool loop = false;
	public bool startOnAwake = false;

	private Vector3 scaleBase;
	private bool playing = false;
	private float time;

	void Start()
	{
		// Callers set startOnAwake right after AddComponent, so it is read here, not in Awake.
		if(startOnAwake)
			Play();
	}

	public void Play()
	{
		// A pulse already running restarts from its rest size, which is kept.
		if(!playing)
			scaleBase = transform.localScale;
		playing = true;
		time = 0;
	}

	public void Stop()
	{
		if(playing) {
			playing = false;
			transform.localScale = scaleBase;
		}
	}

	void Update()
	{
		if(!playing)
			return;
		time += Time.deltaTime;
		if(!loop && time >= scaleTime) {
			Stop();
			return;
		}
		// A sine half-wave: the rest size at both ends of a period, scaleTo at its middle.
		float k = Mathf.Sin(Mathf.PI * (time % scaleTime) / scaleTime);
		transform.localScale = scaleBase * (1f + (scaleTo - 1f) * k);
	}
}
