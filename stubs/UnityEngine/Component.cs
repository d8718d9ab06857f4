// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (lifecycle flags, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		/// <summary>
		/// No destroyed check here: after Destroy these members still reach the game object, where
		/// Unity throws MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		/// <summary>
		/// Only this parameterless form exists here; Unity also has an includeInactive overload.
		/// </summary>
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool selfEnabled = true;

		public bool enabled
		{
			get { return selfEnabled; }
			set
			{
				if (selfEnabled == value) return;
				selfEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && go != null && !go.asset && !destroyed) mb.Sync(go.activeInHierarchy);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, on;

		// Awake once the object is active, then OnEnable/OnDisable as active and enabled change.
		internal void Sync(bool active)
		{
			if (active && !awoken)
			{
				awoken = true;
				Host.Call(this, "Awake");
				if (destroyed) return;
				active = go.activeInHierarchy;
			}
			bool want = active && awoken && selfEnabled;
			if (want == on) return;
			on = want;
			Host.Call(this, want ? "OnEnable" : "OnDisable");
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.root == routine) c.done = true;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.done = true;
		}
	}
}
