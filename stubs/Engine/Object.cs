// Stands in for UnityEngine.Object: a destroyed object compares equal to null; Instantiate/Destroy/Find*.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : _name; }
			set { if(this is Component c) c.gameObject.name = value; else _name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if(IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object Clone()
		{
			var o = (Object)MemberwiseClone();
			o._name = _name + "(Clone)";
			return o;
		}


		public static Object Instantiate(Object original) { return Serializer.Instantiate(original); }

		/// <summary>Destroyed at the end of the frame in which the delay runs out.</summary>
		public static void Destroy(Object obj, float t = 0f) { Host.QueueDestroy(obj, t); }
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Components of type T (or GameObjects) on active scene objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach(GameObject go in Host.objects)
			{
				if(!go.activeInHierarchy) continue;
				if(go is T g) found.Add(g);
				foreach(Component c in go.components)
					if(c is T t) found.Add(t);
			}
			return found.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
