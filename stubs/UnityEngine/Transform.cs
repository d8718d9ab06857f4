// Stands in for UnityEngine.Transform and RectTransform: hierarchy, local and world placement.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal Transform() { }

		public virtual Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(localPosition, lrot, lscale);
				return parentT == null ? m : parentT.localToWorldMatrix * m;
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.localToWorldMatrix.inverse.MultiplyPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lrot : parentT.rotation * lrot; }
			set { lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		Vector3 WorldScale()
		{
			return parentT == null ? lscale : Vector3.Scale(parentT.WorldScale(), lscale);
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p)
		{
			if (p == parentT) return;
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this) { Debug.LogError("Can't parent a transform to its own child."); return; }
			Vector3 pos = position, scale = WorldScale();
			Quaternion rot = rotation;
			bool keep = root.gameObject.keep;
			Detach();
			if (p != null) Attach(p, -1);
			else { gameObject.keep = keep; Host.roots.Add(gameObject); }
			position = pos;
			rotation = rot;
			Vector3 ps = parentT == null ? Vector3.one : parentT.WorldScale();
			lscale = new Vector3(Div(scale.x, ps.x, lscale.x), Div(scale.y, ps.y, lscale.y), Div(scale.z, ps.z, lscale.z));
			gameObject.Sync();
		}

		static float Div(float a, float b, float old) { return b == 0f ? old : a / b; }

		void Detach()
		{
			if (parentT != null) parentT.children.Remove(this);
			else Host.roots.Remove(gameObject);
			parentT = null;
		}

		internal void Attach(Transform p, int index)
		{
			parentT = p;
			if (index < 0) p.children.Add(this); else p.children.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); }
			else { Host.roots.Remove(gameObject); Host.roots.Insert(0, gameObject); }
		}

		public void SetAsLastSibling()
		{
			if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); }
			else { Host.roots.Remove(gameObject); Host.roots.Add(gameObject); }
		}

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }

		public Vector3 InverseTransformVector(Vector3 v) { return localToWorldMatrix.inverse.MultiplyVector(v); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}

		public void Rotate(Vector3 eulerAngles) { lrot = lrot * Quaternion.Euler(eulerAngles); }

		public void Rotate(Vector3 axis, float angle) { lrot = lrot * Quaternion.AngleAxis(angle, axis); }

		internal virtual void CopyTo(Transform t)
		{
			t.lpos = lpos;
			t.lrot = lrot;
			t.lscale = lscale;
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 anchored = Vector2.zero;
		float z;
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Only engine code can set pivot here. In Unity, pivot is a public property that game code
		/// can change.
		/// </summary>
		internal Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }

		// The anchor reference point in the parent's space; localPosition is it plus anchoredPosition.
		Vector2 AnchorRef()
		{
			RectTransform p = parentT as RectTransform;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
				r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
		}

		public override Vector3 localPosition
		{
			get { Vector2 a = AnchorRef(); return new Vector3(anchored.x + a.x, anchored.y + a.y, z); }
			set { Vector2 a = AnchorRef(); anchored = new Vector2(value.x - a.x, value.y - a.y); z = value.z; }
		}

		public Rect rect
		{
			get
			{
				RectTransform p = parentT as RectTransform;
				float w = sizeDelta.x, h = sizeDelta.y;
				if (p != null)
				{
					Rect r = p.rect;
					w += r.width * (anchorMax.x - anchorMin.x);
					h += r.height * (anchorMax.y - anchorMin.y);
				}
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get { return new Vector2(anchored.x - sizeDelta.x * pivot.x, anchored.y - sizeDelta.y * pivot.y); }
			set
			{
				Vector2 o = value - offsetMin;
				sizeDelta = sizeDelta - o;
				anchored = new Vector2(anchored.x + o.x * (1f - pivot.x), anchored.y + o.y * (1f - pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return new Vector2(anchored.x + sizeDelta.x * (1f - pivot.x), anchored.y + sizeDelta.y * (1f - pivot.y)); }
			set
			{
				Vector2 o = value - offsetMax;
				sizeDelta = sizeDelta + o;
				anchored = new Vector2(anchored.x + o.x * pivot.x, anchored.y + o.y * pivot.y);
			}
		}

		internal override void CopyTo(Transform t)
		{
			base.CopyTo(t);
			RectTransform r = t as RectTransform;
			if (r == null) return;
			r.anchored = anchored; r.z = z;
			r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; r.sizeDelta = sizeDelta;
		}
	}
}
