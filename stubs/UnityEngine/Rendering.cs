// Stand-in for the Unity engine's rendering, animation and audio parts. Nothing is drawn or heard:
// materials keep the values set on them, textures are read back from their pixels, an animation
// holds its clips, and an audio source prints the clip it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach(Camera camera in Object.FindObjectsOfType<Camera>())
					if(camera.tag == "MainCamera")
						return camera;
				return null;
			}
		}
	}

	public class Light : Behaviour
	{
		public Color color;
	}

	public class Renderer : Component
	{
		Material _material;

		public Material material
		{
			// First access makes a new material with no properties; Unity returns a copy of the
			// renderer's shared material.
			get { return _material ?? (_material = new Material()); }
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public void SetFloat(string name, float value) { _properties[name] = value; }
		public void SetColor(string name, Color value) { _properties[name] = value; }
		public void SetTexture(string name, Texture2D value) { _properties[name] = value; }
		/// <summary>
		/// A name never set throws KeyNotFoundException here; Unity's GetFloat does not throw.
		/// </summary>
		public float GetFloat(string name) { return (float)_properties[name]; }

		public Texture2D GetTexture(string name)
		{
			object value;
			return _properties.TryGetValue(name, out value) ? (Texture2D)value : null;
		}
	}

	public class Texture2D : Object
	{
		readonly int _width, _height;
		readonly Color[] _pixels;

		public Texture2D(int width, int height)
		{
			_width = width;
			_height = height;
			_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			_pixels[y * _width + x] = color;
		}

		// Samples between the four nearest pixel centres; the texture repeats past its edges.
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * _width - 0.5f, fy = v * _height - 0.5f;
			int x = (int)System.Math.Floor(fx), y = (int)System.Math.Floor(fy);
			Color bottom = Color.Lerp(Pixel(x, y), Pixel(x + 1, y), fx - x);
			Color top = Color.Lerp(Pixel(x, y + 1), Pixel(x + 1, y + 1), fx - x);
			return Color.Lerp(bottom, top, fy - y);
		}

		Color Pixel(int x, int y)
		{
			return _pixels[(y % _height + _height) % _height * _width + (x % _width + _width) % _width];
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Color fogColor;
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;

		public static Terrain activeTerrain
		{
			get
			{
				foreach(Terrain terrain in Object.FindObjectsOfType<Terrain>())
					if(terrain.enabled)
						return terrain;
				return null;
			}
		}
	}

	public class TerrainData : Object
	{
		public Color wavingGrassTint;
	}

	public class AnimationClip : Object
	{
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();

		public AnimationClip clip;

		public void AddClip(AnimationClip clip, string newName)
		{
			_clips[newName] = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip found;
			return _clips.TryGetValue(name, out found) ? found : null;
		}

		public bool Play()
		{
			return clip != null;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			Debug.Log("AudioSource > playing " + clip.name);
		}
	}
}
