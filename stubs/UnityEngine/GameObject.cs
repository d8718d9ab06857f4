// Stands in for UnityEngine.GameObject: components, active flags, tags, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keep;   // DontDestroyOnLoad (on roots)
		internal bool asset;  // a Resources placeholder: not in the scene
		Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, null) { }

		internal GameObject(string name, bool rect, Transform parent)
		{
			this.name = name;
			tag = "Untagged";
			trans = rect ? new RectTransform() : new Transform();
			trans.gameObject = this;
			components.Add(trans);
			if (parent != null) { asset = parent.gameObject.asset; trans.Attach(parent, -1); }
			else Host.roots.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag here, and there is no CompareTag; Unity throws when a
		/// tag is set that is not defined in its tag manager.
		/// </summary>
		public string tag { get; set; }
		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Sync();
		}

		// Runs Awake, OnEnable and OnDisable as the tree's active and enabled flags now ask.
		internal void Sync()
		{
			if (destroyed || asset) return;
			bool active = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) mb.Sync(active);
			}
			foreach (Transform t in trans.children.ToArray()) t.gameObject.Sync();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return trans is RectTransform ? null : ToRect();
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			// No DisallowMultipleComponent check: a second copy is added here, where Unity refuses
			// it and returns null.
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// Unity's serializer gives a new component its event fields.
			foreach (System.Reflection.FieldInfo f in type.GetFields())
				if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !asset) mb.Sync(activeInHierarchy);
			return c;
		}

		RectTransform ToRect()
		{
			RectTransform r = new RectTransform();
			r.gameObject = this;
			trans.CopyTo(r);
			r.parentT = trans.parentT;
			r.children = trans.children;
			foreach (Transform ch in r.children) ch.parentT = r;
			if (r.parentT != null) r.parentT.children[r.parentT.children.IndexOf(trans)] = r;
			r.localPosition = trans.localPosition;
			components[components.IndexOf(trans)] = r;
			trans.destroyed = true;
			trans = r;
			return r;
		}

		internal void RemoveComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { mb.Sync(false); if (mb.awoken) Host.Call(mb, "OnDestroy"); }
			components.Remove(c);
			c.destroyed = true;
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			if (trans.parentT != null) trans.parentT.children.Remove(trans);
			else Host.roots.Remove(this);
			Dispose(true);
		}

		void Dispose(bool top)
		{
			if (top) Off();
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed) Host.Call(mb, "OnDestroy");
			}
			foreach (Transform t in trans.children.ToArray()) t.gameObject.Dispose(false);
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
		}

		void Off()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) mb.Sync(false);
			}
			foreach (Transform t in trans.children.ToArray()) t.gameObject.Off();
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in components) if (c is T) r.Add((T)(object)c);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			Collect(r, includeInactive);
			return r.ToArray();
		}

		void Collect<T>(List<T> r, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T) r.Add((T)(object)c);
			foreach (Transform t in trans.children) t.gameObject.Collect(r, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = trans; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Check(Send(methodName, value), methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = trans; t != null; t = t.parent) got |= t.gameObject.Send(methodName, value);
			Check(got, methodName, options);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Check(Broadcast(methodName, value), methodName, options);
		}

		bool Broadcast(string methodName, object value)
		{
			bool got = Send(methodName, value);
			foreach (Transform t in trans.children.ToArray()) got |= t.gameObject.Broadcast(methodName, value);
			return got;
		}

		bool Send(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) got |= Host.Send(mb, methodName, value);
			}
			return got;
		}

		void Check(bool got, string methodName, SendMessageOptions options)
		{
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject r in Host.roots.ToArray())
			{
				GameObject g = path.Length > 1 || name.StartsWith("/") ? r.FindPath(path, 0) : r.FindName(name);
				if (g != null) return g;
			}
			return null;
		}

		GameObject FindName(string n)
		{
			if (!selfActive) return null;
			if (name == n) return this;
			foreach (Transform t in trans.children)
			{
				GameObject g = t.gameObject.FindName(n);
				if (g != null) return g;
			}
			return null;
		}

		GameObject FindPath(string[] path, int i)
		{
			if (!selfActive || name != path[i]) return null;
			if (i == path.Length - 1) return this;
			foreach (Transform t in trans.children)
			{
				GameObject g = t.gameObject.FindPath(path, i + 1);
				if (g != null) return g;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// An unknown tag just finds nothing here, for FindWithTag too; Unity throws a
		/// UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in Host.Live()) if (g.tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}
}
