// Stand-in for the Unity engine (not rebuilt): rendering, sound and assets, plain. Nothing is drawn;
// sounds print one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Material : Object
	{
		public Texture2D mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1f, 1f); }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		// Once set, this renderer's own material.
		public Material material
		{
			set { sharedMaterial = value; }
		}

		// Active and inside the main camera's view.
		public bool isVisible
		{
			get
			{
				Camera view = Camera.main;
				return gameObject.activeInHierarchy && view != null && view.Sees(transform.position);
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		Dictionary<string, int> integers = new Dictionary<string, int>();

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			return integers.TryGetValue(name, out int value) ? value : 0;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[audio] play " + clip?.name);
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine("[audio] stop " + clip?.name);
		}

		/// <summary>
		/// Unity plays the clip at that position and volume; this stub ignores both and only
		/// prints.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			Console.WriteLine("[audio] play " + clip?.name);
		}
	}

	public static class Resources
	{
		// Reads the text file of that name under the Resources folder beside the program.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}
}
