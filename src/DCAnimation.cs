using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Timed counters and waits kept on the object they belong to; they run in its Update, so they
/// pause while it is inactive and go with it.
/// </summary>
public class DCAnimation : MonoBehaviour
{
	class Anim
	{
		public float startTime;
		public float time;
		public int steps;
		public int lastStep = -1;
		public long from;
		public long to;
		public Action<long> onUpdate;
		public Action onEnd;
	}

	List<Anim> anims = new List<Anim>();

	static DCAnimation Get(GameObject obj)
	{
		DCAnimation anim = obj.GetComponent<DCAnimation>();
		if(anim == null)
			anim = obj.AddComponent<DCAnimation>();
		return anim;
	}

	/// <summary>
	/// Counts from..to in steps over time seconds, calling onUpdate on each step, then onUpdate(to)
	/// and onEnd.
	/// </summary>
	public static void AddCountAnim(GameObject obj, long from, long to, int steps, float time, Action<long> onUpdate, Action onEnd)
	{
		Get(obj).anims.Add(new Anim { startTime = Time.time, time = time, steps = steps, from = from, to = to, onUpdate = onUpdate, onEnd = onEnd });
	}

	public static void AddWaitAnim(GameObject obj, float time, Action onEnd)
	{
		Get(obj).anims.Add(new Anim { startTime = Time.time, time = time, onEnd = onEnd });
	}

	public static void Stop(GameObject obj)
	{
		DCAnimation anim = obj.GetComponent<DCAnimation>();
		if(anim != null)
			anim.anims.Clear();
	}

	void Update()
	{
		foreach(Anim a in anims.ToArray())
		{
			// A callback earlier in this loop may have stopped it.
			if(!anims.Contains(a))
				continue;

			float t = Time.time - a.startTime;
			if(t >= a.time)
			{
				anims.Remove(a);
				if(a.onUpdate != null) a.onUpdate(a.to);
				if(a.onEnd != null) a.onEnd();
			}
			else if(a.onUpdate != null)
			{
				int step = (int)(t / a.time * a.steps);
				if(step != a.lastStep)
				{
					a.lastStep = step;
					a.onUpdate(a.from + (a.to - a.from) * step / a.steps);
				}
			}
		}
	}
}
