// Stand-in for the iTween tweening plugin: tweens position, path, rotation, scale and alpha over frames, then calls oncomplete by name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCubic, easeInOutQuad, linear, easeOutExpo }

	string kind;
	Hashtable args;
	bool done, isLocal;
	float time, elapsed;
	int owner; // id of the object the tween started on: a copy made by Instantiate starts afresh
	EaseType ease;
	Vector3 from, to;
	Vector3[] path;
	List<object> fadeItems;
	List<float> fadeFrom;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void RotateBy(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), "rotateby"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

	public static void Stop(GameObject target) { Stop(target, false); }

	public static void Stop(GameObject target, bool includeChildren)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
		if (includeChildren)
			for (int i = 0; i < target.transform.childCount; i++) Stop(target.transform.GetChild(i).gameObject, true);
	}

	/// <summary>
	/// Only time, islocal and easetype are read here, plus each kind's own keys in Begin. iTween's
	/// delay, speed, looptype, onstart and onupdate arguments are ignored, so a tween starts at
	/// once and runs one time.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, string kind)
	{
		// A new tween replaces a running one of the same kind, as iTween's conflict check does.
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind) old.Kill();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		t.ease = EaseType.easeOutExpo;
		object e = args["easetype"];
		if (e is EaseType) t.ease = (EaseType)e;
		else if (e is string && Enum.IsDefined(typeof(EaseType), e)) t.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)e);
	}

	void Kill()
	{
		if (done) return;
		done = true;
		Destroy(this);
	}

	// Start values are read when the tween starts running, as in iTween.
	void Begin()
	{
		Transform tr = transform;
		if (kind == "move") {
			from = isLocal ? tr.localPosition : tr.position;
			if (args.Contains("path")) {
				Vector3[] p = (Vector3[])args["path"];
				bool toPath = !args.Contains("movetopath") || (bool)args["movetopath"];
				List<Vector3> pts = new List<Vector3>();
				if (toPath && from != p[0]) pts.Add(from);
				pts.AddRange(p);
				// Padded with mirrored end points for the Catmull-Rom curve through every point.
				pts.Insert(0, pts[0] + (pts[0] - pts[1]));
				pts.Add(pts[pts.Count - 1] + (pts[pts.Count - 1] - pts[pts.Count - 2]));
				path = pts.ToArray();
				to = p[p.Length - 1];
			} else {
				to = (Vector3)args["position"];
			}
		} else if (kind == "rotate") {
			from = (isLocal ? tr.localRotation : tr.rotation).eulerAngles;
			to = (Vector3)args["rotation"];
			// Each axis turns the short way round.
			to = new Vector3(from.x + ShortAngle(from.x, to.x), from.y + ShortAngle(from.y, to.y), from.z + ShortAngle(from.z, to.z));
		} else if (kind == "rotateby") {
			from = Vector3.zero;
			to = (Vector3)args["amount"] * 360f;
		} else if (kind == "scale") {
			from = tr.localScale;
			to = (Vector3)args["scale"];
		} else {
			float a = Convert.ToSingle(args.Contains("alpha") ? args["alpha"] : args["amount"]);
			to = new Vector3(a, 0, 0);
			fadeItems = new List<object>();
			fadeFrom = new List<float>();
			Collect(gameObject);
		}
	}

	static float ShortAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	/// <summary>
	/// Unlike iTween, the includechildren argument is ignored and children are always faded. UI
	/// Graphic colours and CanvasGroup alpha are faded as well as renderer materials.
	/// </summary>
	void Collect(GameObject go)
	{
		foreach (Renderer r in go.GetComponents<Renderer>())
			if (r.material != null) AddFade(r.material);
		foreach (Graphic g in go.GetComponents<Graphic>()) AddFade(g);
		foreach (CanvasGroup c in go.GetComponents<CanvasGroup>()) AddFade(c);
		for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject);
	}

	void AddFade(object item)
	{
		fadeItems.Add(item);
		fadeFrom.Add(item is CanvasGroup ? ((CanvasGroup)item).alpha : GetColor(item).a);
	}

	static Color GetColor(object item)
	{
		return item is Material ? ((Material)item).color : ((Graphic)item).color;
	}

	static void SetAlpha(object item, float a)
	{
		if (item is CanvasGroup) { ((CanvasGroup)item).alpha = a; return; }
		Color c = GetColor(item);
		c.a = a;
		if (item is Material) ((Material)item).color = c; else ((Graphic)item).color = c;
	}

	void Update()
	{
		if (done) return;
		if (owner != gameObject.GetInstanceID()) {
			Begin();
			owner = gameObject.GetInstanceID();
			elapsed = 0;
		}
		elapsed += Time.deltaTime;
		bool end = time <= 0 || elapsed >= time;
		Apply(end ? 1f : Ease(elapsed / time));
		if (end) Finish();
	}

	/// <summary>
	/// Only these four curves exist here. Launch ignores an ease name this enum lacks, which leaves
	/// easeOutExpo.
	/// </summary>
	float Ease(float t)
	{
		switch (ease) {
		case EaseType.linear: return t;
		case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
		default: return 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	Vector3 Lerp(Vector3 a, Vector3 b, float e) { return e >= 1f ? b : a + (b - a) * e; }

	void Apply(float e)
	{
		Transform tr = transform;
		if (kind == "move") {
			Vector3 p = (path != null && e < 1f) ? OnPath(e) : Lerp(from, to, e);
			if (isLocal) tr.localPosition = p; else tr.position = p;
		} else if (kind == "rotate") {
			Quaternion q = Quaternion.Euler(Lerp(from, to, e));
			if (isLocal) tr.localRotation = q; else tr.rotation = q;
		} else if (kind == "rotateby") {
			// Turns by the step since the last frame about the object's own axes.
			Vector3 now = Lerp(Vector3.zero, to, e);
			tr.Rotate(now - from);
			from = now;
		} else if (kind == "scale") {
			tr.localScale = Lerp(from, to, e);
		} else {
			for (int i = 0; i < fadeItems.Count; i++)
				SetAlpha(fadeItems[i], e >= 1f ? to.x : fadeFrom[i] + (to.x - fadeFrom[i]) * e);
		}
	}

	Vector3 OnPath(float t)
	{
		int n = path.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * n), n - 1);
		float u = t * n - i;
		Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
		return ((-a + b * 3f - c * 3f + d) * (u * u * u) + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (c - a) * u + b * 2f) * 0.5f;
	}

	void Finish()
	{
		Kill();
		object name = args["oncomplete"];
		if (!(name is string)) return;
		GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (target != null) target.SendMessage((string)name, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}
