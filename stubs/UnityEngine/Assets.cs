// Stand-in for the engine (UnityEngine): renderers, textures, resources, the application and its saved
// preferences. Nothing is drawn: the screen is blank, and art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material instanceMaterial;

		public int sortingLayerID;
		public int sortingOrder;

		public Material material
		{
			get
			{
				if (instanceMaterial == null)
				{
					instanceMaterial = new Material();
				}
				return instanceMaterial;
			}
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	/// <summary>RGB pixels; ReadPixels copies from the screen, which the stand-in leaves blank.</summary>
	public class Texture2D : Texture
	{
		private readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, false);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height)
			{
				Debug.Log("Trying to read pixels out of bounds");
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		public bool Create()
		{
			return true;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host's part: a prefab or other asset it makes, served under a path.</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>
		/// The host's assets first; then a text file under Resources beside the game's assembly; any
		/// other asset type (a sprite collection, say) is a blank placeholder.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
			if (found != null && type.IsAssignableFrom(typeof(TextAsset)))
			{
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
			}
			if (type == typeof(Object) || type == typeof(TextAsset) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
			{
				return null;
			}
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColoringGame");

		public static int targetFrameRate = -1;

		/// <summary>The device the game is built for; the host may change it.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>A folder on this machine, made when first asked for.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.WriteLine("[application] open URL: " + url);
		}

		/// <summary>The level switches at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.RequestLevelAsync(name);
		}
	}

	/// <summary>Saved in a text file under persistentDataPath, one "key=value" a line.</summary>
	public static class PlayerPrefs
	{
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Read()
		{
			if (!File.Exists(FilePath))
			{
				return new Dictionary<string, string>();
			}
			return File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
		}

		private static void Write(string key, string value)
		{
			Dictionary<string, string> values = Read();
			values[key] = value;
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			return Read().TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Write(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static float GetFloat(string key, float defaultValue)
		{
			string value;
			return Read().TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value) { Write(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}
}
