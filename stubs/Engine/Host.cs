// Stands in for Unity's player loop, which the host (tests, the example) drives frame by frame;
// also UnityEngine.Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();   // the scene
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static List<Action> queued = new List<Action>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame, endOfFrameDone;
		internal static double time;

		/// <summary>Raised by Reset so stand-in services can clear their static state.</summary>
		public static event Action onReset;

		/// <summary>Runs frames of 0.02 s (scaled by Time.timeScale).</summary>
		public static void Step(int frames = 1)
		{
			for(int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Steps until Time.time has advanced by at least the given seconds.</summary>
		public static void StepSeconds(float seconds)
		{
			double end = time + seconds - 1e-6;
			while(time < end) Frame();
		}

		/// <summary>Runs the action at the start of the next frame.</summary>
		public static void NextFrame(Action action) { queued.Add(action); }

		/// <summary>An asset object outside the scene: no lifecycle calls, not found by Find*.</summary>
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

		/// <summary>What Resources.Load returns for the path.</summary>
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		/// <summary>Forgets the scene (objects count as destroyed, no callbacks), assets, queued work and time.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects)
			{
				go.destroyed = true;
				foreach(Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			assets.Clear();
			queued.Clear();
			destroyQueue.Clear();
			frame = endOfFrameDone = 0;
			time = 0;
			Time.timeScale = 1f;
			Application.Reset();
			if(onReset != null) onReset();
		}

		static void Frame()
		{
			frame++;
			time += 0.02 * Time.timeScale;
			List<Action> actions = queued;
			queued = new List<Action>();
			foreach(Action a in actions) a();
			foreach(Behaviour b in Behaviours())
				if(b.isLive && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			if(Time.timeScale > 0f)
			{
				Each("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Each("Update");
			RunCoroutines(false);
			Each("LateUpdate");
			endOfFrameDone = frame;
			RunCoroutines(true);
			Predicate<KeyValuePair<Object, double>> isDue = e => e.Value <= time + 1e-6;
			for(List<KeyValuePair<Object, double>> due; (due = destroyQueue.FindAll(isDue)).Count > 0; )
			{
				destroyQueue.RemoveAll(isDue);
				foreach(var e in due) DestroyNow(e.Key);
			}
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach(GameObject go in objects)
				foreach(Component c in go.components)
					if(c is Behaviour b) list.Add(b);
			return list;
		}

		static void Each(string method)
		{
			foreach(Behaviour b in Behaviours())
				if(b.isLive && b.started) Call(b, method);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach(Coroutine co in coroutines.ToArray())
				if(co.Due(endOfFrame)) co.Resume();
		}

		// Runs Awake (once, when first live) and OnEnable/OnDisable as the behaviour's state asks.
		internal static void Refresh(Behaviour b)
		{
			if(b.destroyed) return;
			if(b.gameObject.live && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool want = b.enabled && b.gameObject.live && !b.destroyed;
			if(want == b.isLive) return;
			b.isLive = want;
			Call(b, want ? "OnEnable" : "OnDisable");
		}

		// After an activation change: the object's behaviours and its children's; coroutines stop when it goes inactive.
		internal static void Refresh(GameObject go)
		{
			if(!go.live) StopCoroutines(go);
			foreach(Component c in go.components.ToArray())
				if(c is Behaviour b) Refresh(b);
			foreach(Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		static void StopCoroutines(object owner)
		{
			foreach(Coroutine co in coroutines.ToArray())
				if(ReferenceEquals(co.owner, owner) || ReferenceEquals(co.owner.gameObject, owner)) co.Stop();
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if(!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if(obj.destroyed) return;
			if(obj is GameObject go)
			{
				go.transform.parent?.children.Remove(go.transform);
				Kill(go);
			}
			else if(obj is Component c)
			{
				if(c is Transform) return;
				c.gameObject.components.Remove(c);
				Kill(c);
			}
			else obj.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach(Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			foreach(Component c in go.components.ToArray()) Kill(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Kill(Component c)
		{
			if(c is Behaviour b)
			{
				if(b.isLive)
				{
					b.isLive = false;
					Call(b, "OnDisable");
				}
				StopCoroutines(b);
				if(b.awoken) Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Calls a method of the behaviour by name (private too); an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(Behaviour b, string method, object value = null)
		{
			MethodInfo m = Find(b.GetType(), method);
			if(m == null) return false;
			object r = Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
			if(r is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
			return true;
		}

		// The most derived method of that name with at most one parameter, declared below MonoBehaviour.
		internal static MethodInfo Find(Type type, string name)
		{
			if(methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for(Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if(m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			return methods[(type, name)] = found;
		}

		// Exceptions reach the caller unwrapped.
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}
}
