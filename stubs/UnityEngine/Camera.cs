// Stand-in for Unity's Camera, Physics raycast, colliders, Rigidbody and Handheld: real camera and ray maths, no rendering or simulation.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		float fieldOfView = 60;
		float nearClipPlane = 0.3f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		static Camera m_Current;

		// the first enabled camera on an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.Live())
				{
					if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera current { get { return m_Current; } }

		public static void SetupCurrent(Camera cur)
		{
			m_Current = cur;
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// half the view's height at distance z from the camera
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
		}

		// viewport (0..1, 0..1, distance) to world
		Vector3 ViewportToWorld(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x * 2 - 1) * h * Aspect, (v.y * 2 - 1) * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * Aspect) + 1) / 2, (local.y / h + 1) / 2, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorld(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		// starts on the near plane, like Unity
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
		}
	}

	public static class Physics
	{
		// nearest enabled BoxCollider on an active object that the ray enters
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject g in Host.Live())
			{
				if (!g.activeInHierarchy) continue;
				foreach (BoxCollider b in g.GetComponents<BoxCollider>())
				{
					float t;
					if (b.enabled && b.Hit(ray, out t) && t < best)
					{
						best = t;
						hitInfo.m_Collider = b;
					}
				}
			}
			return hitInfo.m_Collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// slab test in the object's local space; t is the distance along the world ray
		internal bool Hit(Ray ray, out float t)
		{
			Matrix4x4 inv = transform.localToWorldMatrix.inverse;
			Vector3 o = inv.MultiplyPoint(ray.origin) - center, d = inv.MultiplyVector(ray.direction);
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
			t = 0;
			if (d.magnitude < 1e-9f) return false;
			float tin = 0, tout = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(da[i]) < 1e-9f)
				{
					if (oa[i] < -ha[i] || oa[i] > ha[i]) return false;
					continue;
				}
				float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tin = Math.Max(tin, t1);
				tout = Math.Min(tout, t2);
				if (tin > tout) return false;
			}
			// like Unity, a ray starting inside the box does not hit it
			if (oa[0] > -ha[0] && oa[0] < ha[0] && oa[1] > -ha[1] && oa[1] < ha[1] && oa[2] > -ha[2] && oa[2] < ha[2]) return false;
			t = tin;
			return true;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public enum FullScreenMovieControlMode
	{
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill = 2
	}

	public static class Handheld
	{
		// no movie is shown; it counts as played at once
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return true;
		}
	}
}
