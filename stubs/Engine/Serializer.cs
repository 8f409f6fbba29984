// Stands in for Unity's serializer: the fields it creates when a component is added, and the copy
// Object.Instantiate makes of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serializer
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		// A field Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool Serializable(Type t)
		{
			if(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if(typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			Type e = Element(t);
			if(e != null) return Element(e) == null && Serializable(e);
			return (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Assembly == engine)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static Type Element(Type t)
		{
			if(t.IsArray) return t.GetElementType();
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		// Instance fields of the type and its bases, down to (not including) the engine's component classes.
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for(Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					yield return f;
		}

		static object New(Type t)
		{
			if(t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if(t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>Creates the null serialized fields of class, list and array types, recursively.</summary>
		internal static void Fill(object obj) { Fill(obj, new List<Type>()); }

		static void Fill(object obj, List<Type> stack)
		{
			stack.Add(obj.GetType());
			foreach(FieldInfo f in Fields(obj.GetType()))
			{
				Type t = f.FieldType;
				// A field whose type is already being filled further up stays null here, while
				// Unity's serializer goes on creating such nested instances down to its depth
				// limit.
				if(!Serialized(f) || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || stack.Contains(t))
					continue;
				object v = f.GetValue(obj);
				if(v == null) f.SetValue(obj, v = New(t));
				if(Element(t) == null) Fill(v, stack);
			}
			stack.RemoveAt(stack.Count - 1);
		}

		/// <summary>A live copy of the hierarchy (or a copy of a plain asset); references into it point to the copies.</summary>
		internal static Object Instantiate(Object original)
		{
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if(src == null) return original.Clone();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Build(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach(KeyValuePair<object, object> pair in map)
				if(pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map);
					if(c.GetType().Assembly != engine) Fill(pair.Value);
				}
			Host.Refresh(root);
			return (Object)map[original];
		}

		static GameObject Build(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.active = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
			foreach(Component c in src.components)
			{
				if(c is Transform) continue;
				Component n = go.AddRaw(c.GetType());
				if(c is Behaviour b) ((Behaviour)n).enabledRaw = b.enabled;
				map[c] = n;
			}
			foreach(Transform child in src.transform.children)
				Build(child.gameObject, map).transform.Link(go.transform);
			return go;
		}

		// Engine classes copy all their fields; the game's classes copy their serialized ones.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool all = from.GetType().Assembly == engine;
			foreach(FieldInfo f in Fields(from.GetType()))
				if(all ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialized(f))
					f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if(v == null || v is string || v.GetType().IsValueType) return v;
			if(v is Object o) return map.TryGetValue(o, out object n) ? n : o;
			if(v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
				return na;
			}
			Type t = v.GetType();
			if(Element(t) != null)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach(object x in (IList)v) nl.Add(Copy(x, map));
				return nl;
			}
			if(t.Assembly != engine && !Serializable(t)) return v;
			object c = New(t);
			CopyFields(v, c, map);
			return c;
		}
	}
}
