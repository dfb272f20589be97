// Plain stand-in for Unity, written here: Resources, loading files under Resources/ beside the program by path without
// extension: text files give a TextAsset, images a blank Texture2D/Sprite of the image's size, .prefab files a view,
// fonts a Font, .wav files a (silent) AudioClip of the file's length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".csv", ".html", ".htm", ".bytes" };
		static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg" };

		// One asset per file and kind, as Unity hands out the same object on each load.
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void ResetState() { s_Cache.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = path.Replace('\\', '/').Trim('/');
			int slash = path.LastIndexOf('/');
			string dir = ResolveDirectory(slash < 0 ? "" : path.Substring(0, slash));
			if (dir == null) return null;
			string name = path.Substring(slash + 1);
			var files = new List<string>(Directory.GetFiles(dir));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
				Object asset = LoadFile(file, systemTypeInstance);
				if (asset != null) return asset;
			}
			return null;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] r = new T[all.Length];
			for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
			return r;
		}
		// Every asset of the type in the folder and its subfolders.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var r = new List<Object>();
			string dir = ResolveDirectory((path ?? "").Replace('\\', '/').Trim('/'));
			if (dir == null) return r.ToArray();
			var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				Object asset = LoadFile(file, systemTypeInstance);
				if (asset != null) r.Add(asset);
			}
			return r.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Finish();
			return op;
		}
		public static void UnloadAsset(Object assetToUnload) { }

		// The folder under Resources/, its names matched without regard to case as Unity's are; null when missing.
		static string ResolveDirectory(string relative)
		{
			string dir = Root;
			if (!Directory.Exists(dir)) return null;
			foreach (string part in relative.Split('/'))
			{
				if (part.Length == 0) continue;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}

		// The asset a file gives for the type asked, or null when the file gives none of that type.
		static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (Array.IndexOf(s_TextExtensions, ext) >= 0)
			{
				if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
				return Cached(file, "text", () => new TextAsset(name, File.ReadAllBytes(file)));
			}
			if (Array.IndexOf(s_ImageExtensions, ext) >= 0)
			{
				if (type.IsAssignableFrom(typeof(Texture2D))) return Texture(file, name);
				if (type.IsAssignableFrom(typeof(Sprite)))
					return Cached(file, "sprite", () =>
					{
						Texture2D tex = Texture(file, name);
						Sprite s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
						s.name = name;
						return s;
					});
				return null;
			}
			if (ext == ".ttf" || ext == ".otf")
			{
				if (!type.IsAssignableFrom(typeof(Font))) return null;
				return Cached(file, "font", () => new Font(name));
			}
			if (ext == ".wav")
			{
				if (!type.IsAssignableFrom(typeof(AudioClip))) return null;
				return Cached(file, "audio", () => Wav(File.ReadAllBytes(file), name));
			}
			if (ext == ".prefab")
			{
				bool wantsComponent = typeof(Component).IsAssignableFrom(type);
				if (!wantsComponent && !type.IsAssignableFrom(typeof(GameObject))) return null;
				GameObject go = (GameObject)Cached(file, "view", () => ViewLoader.Build(File.ReadAllLines(file), name));
				return wantsComponent ? go.GetComponent(type) : go;
			}
			return null;
		}

		static Texture2D Texture(string file, string name)
		{
			return (Texture2D)Cached(file, "texture", () =>
			{
				int w, h;
				ImageSize(File.ReadAllBytes(file), out w, out h);
				Texture2D tex = new Texture2D(w, h);
				tex.name = name;
				return tex;
			});
		}

		// A clip of the length a canonical PCM .wav header gives (channels at 22, rate at 24, bits at 34, data size at 40).
		static AudioClip Wav(byte[] data, string name)
		{
			if (data.Length < 44) return AudioClip.Create(name, 0, 1, 44100, false);
			int channels = Math.Max(1, data[22] | data[23] << 8), frequency = BitConverter.ToInt32(data, 24);
			int bytes = Math.Max(1, (data[34] | data[35] << 8) / 8) * channels;
			return AudioClip.Create(name, BitConverter.ToInt32(data, 40) / bytes, channels, frequency, false);
		}

		static Object Cached(string file, string kind, Func<Object> make)
		{
			string key = kind + "|" + file;
			Object o;
			if (s_Cache.TryGetValue(key, out o) && o != null) return o;
			o = make();
			s_Cache[key] = o;
			return o;
		}

		// Width and height from a PNG or JPEG header; 1x1 when the header can't be read.
		internal static void ImageSize(byte[] data, out int width, out int height)
		{
			width = height = 1;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = BigEndian(data, 16, 4);
				height = BigEndian(data, 20, 4);
				return;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte marker = data[i + 1];
					if (marker == 0xFF) { i++; continue; }
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = BigEndian(data, i + 5, 2);
						width = BigEndian(data, i + 7, 2);
						return;
					}
					i += 2 + BigEndian(data, i + 2, 2);
				}
			}
		}

		static int BigEndian(byte[] data, int offset, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | data[offset + i];
			return v;
		}
	}
}
