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

		/// <summary>
		/// Any string is accepted here, while Unity throws for a tag that is not defined in its tag
		/// list.
		/// </summary>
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
			var list = new List<T>();
			Collect(this, list);
			return list.Count > 0 ? list[0] : default(T);
		}
		static void Collect<T>(GameObject go, List<T> list)
		{
			if(!go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach(Transform child in go.transform.children)
				Collect(child.gameObject, list);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if(!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			if(!Broadcast(this, methodName) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName)
		{
			bool got = go.Receive(methodName, null);
			foreach(Transform child in go.transform.children.ToArray())
				got |= Broadcast(child.gameObject, methodName);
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
			// A tag that is not defined finds nothing and gives null in this stub, unlike Unity,
			// which throws.
			foreach(GameObject go in Host.objects)
				if(go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
