// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		// Unity 4 shortcuts.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;
		internal bool awoken, started, isLive; // isLive: OnEnable ran and OnDisable not yet

		/// <summary>Setting it on an active object runs OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return enabledRaw; }
			set
			{
				if(enabledRaw == value) return;
				enabledRaw = value;
				Host.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield at once.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			// A method name that isn't found makes this throw, because Find gives null. Unity
			// instead logs an error that the coroutine couldn't be started.
			return Run((IEnumerator)Host.Invoke(this, Host.Find(GetType(), methodName), null), methodName);
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			if(!gameObject.live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, methodName);
			Host.coroutines.Add(co);
			co.Resume();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach(Coroutine co in Host.coroutines.ToArray())
				if(co.owner == this && co.methodName == methodName) co.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach(Coroutine co in Host.coroutines.ToArray())
				if(co.owner == this) co.Stop();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running routine and what it waits for (next frame, a time, end of frame or another coroutine).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly IEnumerator routine;
		internal bool done, atEndOfFrame;
		internal int frame;          // earliest frame to resume in
		internal double until = -1;  // WaitForSeconds: Time.time to reach
		readonly List<Coroutine> waiters = new List<Coroutine>();
		bool waiting;                // on a nested coroutine

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool Due(bool endOfFrame)
		{
			if(done || waiting || endOfFrame != atEndOfFrame || Host.frame < frame) return false;
			return until < 0 || Host.time >= until - 1e-6;
		}

		internal void Resume()
		{
			if(done) return;
			if(!routine.MoveNext())
			{
				Stop();
				foreach(Coroutine waiter in waiters.ToArray())
				{
					waiter.waiting = false;
					waiter.Resume();
				}
				return;
			}
			object y = routine.Current;
			until = -1;
			atEndOfFrame = y is WaitForEndOfFrame;
			frame = atEndOfFrame ? Host.endOfFrameDone + 1 : Host.frame + 1;
			if(y is WaitForSeconds w) until = Host.time + w.seconds;
			else if(y is Coroutine nested)
			{
				if(nested.done) Resume();
				else { waiting = true; nested.waiters.Add(this); }
			}
		}

		internal void Stop()
		{
			done = true;
			Host.coroutines.Remove(this);
		}
	}
}
