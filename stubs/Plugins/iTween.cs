// Stand-in for the iTween plug-in: MoveTo, ScaleTo and ShakePosition move the transform over frames (with a
// plain linear curve whatever the ease type) and send oncomplete to its target at the end.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeInSine, easeInOutSine, easeOutCubic, easeInQuint, easeInOutExpo, easeInBounce, easeOutElastic }

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Shake }

	Kind kind;
	Vector3 from;
	Vector3 to;
	Vector3 amount;
	float duration;
	float delay;
	float elapsed;
	LoopType loop;
	string onComplete;
	GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.position;
		Vector3 end = args.ContainsKey("position") ? (Vector3)args["position"] : start;
		if (args.ContainsKey("x")) end.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) end.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) end.z = Convert.ToSingle(args["z"]);
		Launch(target, Kind.Move, start, end, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.localScale;
		// The x, y and z keys, which iTween reads for a scale, are ignored here; only scale sets
		// the end.
		Vector3 end = args.ContainsKey("scale") ? (Vector3)args["scale"] : start;
		Launch(target, Kind.Scale, start, end, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween tween = Launch(target, Kind.Shake, target.transform.position, target.transform.position, Hash("time", time));
		tween.amount = amount;
	}

	static iTween Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
	{
		// Each call adds another component: iTween stops an older tween of the same type on the
		// object, while this stub keeps both running.
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
		return tween;
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
		if (loop != LoopType.none && duration > 0)
		{
			t = (elapsed % duration) / duration;
			if (loop == LoopType.pingPong && ((int)(elapsed / duration)) % 2 == 1) t = 1f - t;
		}
		Apply(t);
		if (loop == LoopType.none && elapsed >= duration) Complete();
	}

	void Apply(float t)
	{
		switch (kind)
		{
		case Kind.Move:
			transform.position = Vector3.Lerp(from, to, t);
			break;
		case Kind.Scale:
			transform.localScale = Vector3.Lerp(from, to, t);
			break;
		case Kind.Shake:
			// iTween shakes by a random offset within amount on each axis; this stub uses the
			// whole amount with one random sign, shrinking linearly.
			float f = t >= 1f ? 0f : (1f - t) * (UnityEngine.Random.Range(0, 2) == 0 ? -1f : 1f);
			transform.position = from + amount * f;
			break;
		}
	}

	void Complete()
	{
		Apply(1f);
		Destroy(this);
		if (string.IsNullOrEmpty(onComplete) || onCompleteTarget == null) return;
		foreach (MonoBehaviour mb in onCompleteTarget.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethod(onComplete, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == 0) m.Invoke(mb, null);
		}
	}
}
