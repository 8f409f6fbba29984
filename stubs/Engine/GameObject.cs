// Stands in for UnityEngine.GameObject: components, tag, activation, messages by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isPrefab;
		internal bool active = true;

		public string tag = "Untagged";
		// Every object gets a RectTransform, so UI parts can reach theirs.
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			transform = (Transform)AddRaw(typeof(RectTransform));
			if(!prefab) Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		// In the scene and active: lifecycle calls run.
		internal bool live { get { return !isPrefab && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if(active == value) return;
			active = value;
			Host.Refresh(this);
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			Serializer.Fill(c);
			if(c is Behaviour b) Host.Refresh(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach(Component c in components)
				if(c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach(Component c in components)
				if(type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach(Component c in components)
				if(c is T t) list.Add(t);
			return list.ToArray();
		}
		/// <summary>Active objects only, this one first, then children depth-first.</summary>
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if(!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach(Transform child in go.transform.children)
				Collect(child.gameObject, list, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if(!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if(!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		static bool Broadcast(GameObject go, string methodName, object value)
		{
			bool got = go.Receive(methodName, value);
			foreach(Transform child in go.transform.children.ToArray())
				got |= Broadcast(child.gameObject, methodName, value);
			return got;
		}

		// Calls the method on every MonoBehaviour of an active object; true if any had it.
		bool Receive(string methodName, object value)
		{
			if(!activeInHierarchy) return false;
			bool got = false;
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour m && Host.Call(m, methodName, value))
					got = true;
			return got;
		}

		/// <summary>The first active scene object with the tag.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach(GameObject go in Host.objects)
				if(go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
