// Stands in for Unity rendering: renderers, meshes, materials, textures, sprites, fonts, the
// animator and cameras hold state only; Screen has a fixed size; Debug writes to the console.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[1];
		public bool enabled = true;

		public Material material
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				if(mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}
		public Material sharedMaterial { get { return material; } }
		/// <summary>A copy of the slots; assign the array back to change them.</summary>
		public Material[] materials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); }
		}
	}

	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object { }
	public class Material : Object { }
	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Object
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Sprite : Object { }
	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Animator : Behaviour
	{
		/// <summary>The last state played.</summary>
		public string state;
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; }
	}

	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach(Camera c in FindObjectsOfType<Camera>())
				{
					if(!c.enabled) continue;
					if(c.tag == "MainCamera") return c;
					if(first == null) first = c;
				}
				return first;
			}
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
