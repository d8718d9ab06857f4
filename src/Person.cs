using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character of a location scene: walks the location's route to a tapped item and plays the
/// states items give it.
/// </summary>
public class Person : MonoBehaviour
{
	public enum State
	{
		IDLE,
		WALK,
		ACTION
	}

	public string id;
	/// <summary>
	/// Height of the figure; the talk cloud shows above it.
	/// </summary>
	public float height;
	/// <summary>
	/// Walking speed in units per second.
	/// </summary>
	public float speed = 2;

	private List<Node> path;
	private Item target;
	private Action<Person, Item> onArrive;

	public void SetState(State state)
	{
		// Animator triggers are the state names in lower case: "idle", "walk", "action".
		Animator animator = GetComponent<Animator>();
		if (animator != null) {
			animator.SetTrigger(state.ToString().ToLower());
		}
	}

	// The place saved for this person in the current location, as Item restores its own.
	void Start()
	{
		RecordLocation loc = Location.GetCurrLocation();
		RecordLocationState locState = loc != null ? ACCOUNT.GetLocationState(loc.id) : null;
		RecordAvatarState state = locState != null ? locState.GetAvatarState(id) : null;
		if (state != null) {
			transform.position = state.place;
			transform.rotation = state.rotation;
			gameObject.SetActive(state.enabled);
		}
	}

	public RecordAvatarState GetState()
	{
		return new RecordAvatarState() {
			id = id,
			enabled = gameObject.activeSelf,
			place = transform.position,
			rotation = transform.rotation
		};
	}

	/// <summary>
	/// Walks node by node from the route node nearest this person to the one nearest the item,
	/// then calls onArrive.
	/// </summary>
	public void GoTo(Item target, Route route, Action<Person, Item> onArrive)
	{
		this.target = target;
		this.onArrive = onArrive;
		path = route.GetPath(transform.position, target.transform.position);
		if (path == null) {
			path = new List<Node>();
		}
		SetState(State.WALK);
	}

	void Update()
	{
		if (path == null) {
			return;
		}
		float step = speed * Time.deltaTime;
		while (path.Count > 0) {
			Vector3 to = path[0].point;
			Vector3 d = to - transform.position;
			if (d.magnitude > step) {
				transform.position += d.normalized * step;
				return;
			}
			transform.position = to;
			step -= d.magnitude;
			path.RemoveAt(0);
		}
		path = null;
		SetState(State.IDLE);
		if (onArrive != null) {
			onArrive(this, target);
		}
	}
}
