using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs in a new working directory (account.save and localization files go there)
// with a clean engine stand-in and no cached account.
public abstract class GameTest : IDisposable
{
	protected readonly string dir;

	protected GameTest()
	{
		dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		Host.Reset();
		ObjBase.ROOT = null;
		ACCOUNT.Reset();
		PUBLIC.language = Language.UNKNOWN;
	}

	protected static void Frames(int count, float dt = 0.1f)
	{
		for (int i = 0; i < count; i++)
			Host.RunFrame(dt);
	}

	// A new object under parent, named as the game's code looks it up.
	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform);
		return obj;
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	public void Dispose()
	{
		Host.Reset();
		ObjBase.ROOT = null;
		ACCOUNT.Reset();
		Directory.SetCurrentDirectory(Path.GetTempPath());
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
