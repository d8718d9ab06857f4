// Stands in for the Unity player loop: the host (example, tests) runs frames and resets state here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static double time;
		internal static float deltaTime;
		internal static int frame;
		internal static string sceneName = "";
		static string pendingScene;
		static AsyncOperation pendingOp;

		// What Application.OpenURL was given.
		public static List<string> OpenedURLs = new List<string>();
		// Exceptions thrown by game callbacks (Awake, Update, coroutines, messages); Unity logs and goes on.
		public static List<Exception> Exceptions = new List<Exception>();
		// Called after a scene load with the scene's name; a host may build the scene's objects here.
		public static Action<string> SceneLoaded;
		// What Application.systemLanguage answers.
		public static SystemLanguage Language = SystemLanguage.English;
		// Set by Application.Quit.
		public static bool QuitRequested;

		public static void RunFrame(float deltaTime)
		{
			frame++;
			Host.deltaTime = deltaTime;
			time += deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.on && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.on && !mb.destroyed) Call(mb, "Update");
			Coroutine.StepAll();
			Flush();
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				foreach (GameObject g in roots.ToArray()) if (!g.keep) g.DestroyTree();
				sceneName = name;
				op.done = true;
				if (SceneLoaded != null) SceneLoaded(name);
				Flush();
			}
			Input.EndFrame();
		}

		// Destroys every object at once (with OnDestroy) and clears all engine state.
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) g.DestroyTree();
			roots.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			time = 0; deltaTime = 0; frame = 0;
			sceneName = "";
			pendingScene = null; pendingOp = null;
			OpenedURLs.Clear();
			Exceptions.Clear();
			SceneLoaded = null;
			Language = SystemLanguage.English;
			QuitRequested = false;
			Input.Reset();
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.sleepTimeout = -2;
			Resources.cache.Clear();
		}

		// Sends OnApplicationPause(paused) to every live behaviour, as the player does on going to the background.
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		internal static void SendToAll(string method, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (mb.on && !mb.destroyed) Send(mb, method, arg);
		}

		internal static AsyncOperation LoadScene(string name)
		{
			if (pendingScene == null) pendingOp = new AsyncOperation();
			pendingScene = name;
			return pendingOp;
		}

		static void Flush()
		{
			while (pendingDestroys.Count > 0)
			{
				Object[] all = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in all) Object.DestroyImmediate(o);
			}
		}

		internal static List<GameObject> Live()
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in roots) Add(g, r);
			return r;
		}

		static void Add(GameObject g, List<GameObject> r)
		{
			r.Add(g);
			foreach (Transform t in g.transform.children) Add(t.gameObject, r);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				foreach (Component c in g.components)
					if (c is MonoBehaviour) r.Add((MonoBehaviour)c);
			return r;
		}

		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		// The methods of that name on the type or its bases, private ones too.
		static MethodInfo[] Find(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] r;
			if (methods.TryGetValue(key, out r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
			methods[key] = r = l.ToArray();
			return r;
		}

		// A lifecycle message: a parameterless method; an IEnumerator result runs as a coroutine.
		internal static void Call(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Find(mb.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				object r = Invoke(mb, m, new object[0]);
				if (r is System.Collections.IEnumerator && !mb.destroyed) mb.StartCoroutine((System.Collections.IEnumerator)r);
				return;
			}
		}

		// SendMessage: the first method of that name with one parameter (given value) or none.
		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			MethodInfo[] ms = Find(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = ms[0];
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == (value != null ? 1 : 0)) { pick = m; break; }
			Invoke(mb, pick, pick.GetParameters().Length == 0 ? new object[0] : new object[] { value });
			return true;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}
	}
}
