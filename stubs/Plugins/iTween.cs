// Stands in for the iTween tweening plugin: MoveTo/RotateTo add an iTween to the object that moves it
// over "time" seconds in the frame loop (Update, Time.deltaTime) and removes itself at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// iTween's names and order; the Quad, Cubic and Sine ones are eased, the rest run linear.
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	string type;  // "move" or "rotate"
	Vector3 from, to;
	float time, runningTime;
	EaseType easeType;
	bool isRunning = true;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// "position": world position; "time" (default 1 s); "easetype" (default easeOutExpo, as iTween).
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", (Vector3)args["position"], args); }

	// "rotation": world euler angles, each turned the short way.
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", (Vector3)args["rotation"], args); }

	// Stops and removes every tween running on the object.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Finish();
	}

	static void Launch(GameObject target, string type, Vector3 to, Hashtable args)
	{
		// A new tween of a kind replaces the one already running on the object.
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.isRunning && old.type == type) old.Finish();
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.to = to;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	void Start()
	{
		from = type == "move" ? transform.position : transform.eulerAngles;
		if (type == "rotate")
		{
			// Aim each angle at the nearest equivalent of the target.
			to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y),
				from.z + Mathf.DeltaAngle(from.z, to.z));
		}
	}

	void Update()
	{
		if (!isRunning) return;
		runningTime += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
		Apply(from + (to - from) * Ease(t));
		if (t >= 1f) Finish();
	}

	void Apply(Vector3 value)
	{
		if (type == "move") transform.position = value;
		else transform.eulerAngles = value;
	}

	void Finish()
	{
		isRunning = false;
		Destroy(this);
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			default: return t;
		}
	}
}
