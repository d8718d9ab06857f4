// Stands in for UnityEngine.Application and SceneManagement: a desktop player with one loaded scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { English, Portuguese, Russian, Swedish, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static string loadedLevelName { get { return Host.sceneName; } }

		// The scene is swapped at the end of the current frame; the new scene is empty.
		public static AsyncOperation LoadLevelAsync(string name) { return Host.LoadScene(name); }

		public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }

		public static void Quit()
		{
			Host.SendToAll("OnApplicationQuit", null);
			Host.QuitRequested = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// Objects kept by DontDestroyOnLoad belong to no counted scene, as in the player.
	public struct Scene
	{
		string sceneName;
		internal Scene(string name) { sceneName = name; }

		public string name { get { return sceneName; } }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> r = new List<GameObject>();
			if (sceneName == Host.sceneName)
				foreach (GameObject g in Host.roots) if (!g.keep) r.Add(g);
			return r.ToArray();
		}
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return 1; } }

		public static Scene GetSceneAt(int index)
		{
			if (index != 0) throw new ArgumentException("Invalid scene index");
			return new Scene(Host.sceneName);
		}

		public static Scene GetSceneByName(string name) { return new Scene(name == Host.sceneName ? name : null); }

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (scene.name == Host.sceneName && go.transform.parent == null) go.keep = false;
		}

		// The only loaded scene can't be unloaded, as in the player.
		public static bool UnloadScene(string sceneName) { return false; }
	}
}
