// Stands in for UnityEngine.Resources and TextAsset: no assets ship, so loads give blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// A blank GameObject asset named after the path: outside the scene; Instantiate gives a live copy.
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset)) return null;
			string key = type.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
			{
				GameObject g = new GameObject(name, false, null);
				Host.roots.Remove(g);
				g.asset = true;
				o = g;
			}
			else
			{
				o = (Object)Activator.CreateInstance(type);
				o.name = name;
			}
			return cache[key] = o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}
}
