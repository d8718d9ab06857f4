using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the object at an even speed from points[index] through the following points toward the
/// one nearest the target, then onto the target, in dt seconds in all. On arrival it calls back
/// with the params and destroys itself.
/// </summary>
public class ObjectGoTo : MonoBehaviour
{
	private List<Vector3> path;
	private float length;
	private float duration;
	private float time;
	private Action<object[]> onComplete;
	private object[] onCompleteParams;

	public void GoTo(List<Vector3> points, int index, Vector3 target, float dt, Action<object[]> onComplete, object[] onCompleteParams)
	{
		this.onComplete = onComplete;
		this.onCompleteParams = onCompleteParams;
		duration = dt;
		time = 0;

		int near = index;
		for(int i = 0; i < points.Count; i++) {
			if((points[i] - target).magnitude < (points[near] - target).magnitude)
				near = i;
		}
		path = new List<Vector3>();
		int step = near > index ? 1 : -1;
		for(int i = index; i != near; i += step)
			path.Add(points[i]);
		path.Add(points[near]);
		path.Add(target);

		length = 0;
		for(int i = 1; i < path.Count; i++)
			length += (path[i] - path[i-1]).magnitude;
		transform.position = path[0];
	}

	void Update()
	{
		if(path == null)
			return;
		time += Time.deltaTime;
		// A time that is not positive (or NaN) means arriving at once.
		if(!(duration > 0) || time >= duration) {
			transform.position = path[path.Count - 1];
			path = null;
			if(onComplete != null)
				onComplete(onCompleteParams);
			Destroy(gameObject);
			return;
		}
		transform.position = PointAt(length * time / duration);
	}

	private Vector3 PointAt(float dist)
	{
		for(int i = 1; i < path.Count; i++) {
			float seg = (path[i] - path[i-1]).magnitude;
			if(dist <= seg && seg > 0)
				return path[i-1] + (path[i] - path[i-1]) * (dist / seg);
			dist -= seg;
		}
		return path[path.Count - 1];
	}
}
