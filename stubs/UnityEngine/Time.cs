// Stands in for UnityEngine.Time: frame time advanced by Host.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
	}
}
