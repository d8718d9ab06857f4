// Stands in for UnityEngine.Object: identity, null-on-destroy, Destroy, Instantiate, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int instanceId = ++lastId;
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Host.pendingDestroys.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) go.DestroyTree();
			else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			else if (c != null) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			GameObject go = c != null ? c.gameObject : original as GameObject;
			if (go == null) return Instantiate(original, Vector3.zero, Quaternion.identity);
			return Instantiate(original, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (c != null) go = c.gameObject;
			if (go == null) return CloneAsset(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Cloner.CopyTree(go, null, map);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Cloner.CopyFields(map);
			copy.Sync();
			return c != null ? map[c] : copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		static Object CloneAsset(Object original)
		{
			// Non-GameObject objects are cloned shallowly here, so arrays, lists and dictionaries
			// stay shared with the original. Unity's Instantiate copies the serialized data
			// instead.
			Object o = (Object)original.MemberwiseClone();
			o.instanceId = ++lastId;
			o.name = original.name + "(Clone)";
			return o;
		}
	}

	// Copies a GameObject tree with its components; serialized values are copied and references into the tree remapped.
	static class Cloner
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform, parent);
			go.tag = src.tag;
			go.selfActive = src.selfActive;
			map[src] = go;
			map[src.transform] = go.transform;
			src.transform.CopyTo(go.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			for (int i = 0; i < src.transform.childCount; i++)
				CopyTree(src.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> p in map)
			{
				Behaviour b = p.Key as Behaviour;
				if (b != null) ((Behaviour)p.Value).selfEnabled = b.selfEnabled;
				if (!(p.Key is Component) || p.Key is Transform) continue;
				for (Type t = p.Key.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(All))
						if (engine || Serialized(f))
							f.SetValue(p.Value, Copy(f.GetValue(p.Key), map, !engine, 0));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			// Only public fields pass this check. Unity also copies private fields marked
			// [SerializeField], which this stub leaves at the values the new component was
			// constructed with.
			return f.IsPublic && SerializableType(f.FieldType, true);
		}

		static bool SerializableType(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (allowList && t.IsArray && t.GetArrayRank() == 1) return SerializableType(t.GetElementType(), false);
			if (allowList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return t.IsSerializable && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray;
		}

		// deep: game data copied by Unity's serialization rules; otherwise (engine holders) lists are copied, other values kept.
		static object Copy(object v, Dictionary<Object, Object> map, bool deep, int depth)
		{
			// Null stays null here, including fields of plain serializable classes. Unity's
			// serializer gives such a field a fresh default instance instead.
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, deep, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Copy(e, map, deep, depth));
				return l;
			}
			if (!deep || t.Assembly == typeof(Object).Assembly) return v;
			// Nesting is cut off at seven levels, giving null below that. Unity's serializer goes
			// ten levels deep.
			if (depth >= 7) return null;
			object n = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null
				? System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t)
				: Activator.CreateInstance(t, true);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(All))
					if (Serialized(f)) f.SetValue(n, Copy(f.GetValue(v), map, true, depth + 1));
			return n;
		}
	}
}
