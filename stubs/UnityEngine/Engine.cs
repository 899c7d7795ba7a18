// Stand-in for the Unity engine (UnityEngine): the player on an Android device, its values, files,
// audio, input, screen and textures. Only what src/ and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using StbImageWriteSharp;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 zero => new Vector3(0, 0, 0);

		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed at false, as in a release build on a device; in Unity it is true in the editor and
		/// in development builds.
		/// </summary>
		public static bool isDebugBuild => false;

		public static void Log(object message) => Console.Out.WriteLine(message);

		public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

	/// <summary>The player on an Android device, never the editor. The paths may be set by a test.</summary>
	public static class Application
	{
		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string version => "1.0";
		public static string identifier => "com.example.game";
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.ChineseSimplified
			: CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
	}

	/// <summary>The device's Java side, answering the calls that read the package's versionCode.</summary>
	public class AndroidJavaObject
	{
		/// <summary>The installed package's versionCode (a stand-in setting).</summary>
		public static int versionCode = 1;
		static readonly Dictionary<string, string> _answers = new Dictionary<string, string>
		{
			{ "com.unity3d.player.UnityPlayer.currentActivity", "android.app.Activity" },
			{ "android.app.Activity.getPackageManager", "android.content.pm.PackageManager" },
			{ "android.content.pm.PackageManager.getPackageInfo", "android.content.pm.PackageInfo" },
		};
		readonly string _className;

		public AndroidJavaObject(string className) => _className = className;

		public T GetStatic<T>(string fieldName) => Answer<T>(fieldName);
		public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName);
		public T Get<T>(string fieldName) => Answer<T>(fieldName);

		T Answer<T>(string member)
		{
			if (_className == "android.content.pm.PackageInfo" && member == "versionCode")
				return (T)(object)versionCode;
			return (T)(object)new AndroidJavaObject(_answers[_className + "." + member]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute;
		public bool ignoreListenerVolume;
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

		/// <summary>The host presses a key; it counts as down for the next frame.</summary>
		public static void PressKey(KeyCode key) => _keysDown.Add(key);

		internal static void EndFrame() => _keysDown.Clear();
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24, RGBA32 }

	public class Texture2D : Texture
	{
		readonly byte[] _pixels;
		readonly ColorComponents _components;

		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
		{
			this.width = width;
			this.height = height;
			_components = format == TextureFormat.RGB24 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha;
			_pixels = new byte[width * height * (int)_components];
		}

		/// <summary>Uploads to the GPU on a device; there is none here.</summary>
		public void Apply()
		{
		}

		/// <summary>The stand-in renders nothing, so the screen read is blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(_pixels, 0, _pixels.Length);

		public byte[] EncodeToPNG()
		{
			using (var stream = new MemoryStream())
			{
				new ImageWriter().WritePng(_pixels, width, height, _components, stream);
				return stream.ToArray();
			}
		}
	}

	/// <summary>Kept in a file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Read() => File.Exists(FilePath) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out var value) ? value : defaultValue;

		/// <summary>
		/// Unity keeps ints and strings apart and returns the default when the key holds the other
		/// type; here a stored string is parsed, so a non-numeric one throws.
		/// </summary>
		public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()));

		public static void SetString(string key, string value)
		{
			var values = Read();
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			// Each set is written to disk at once, where Unity writes on Save or on quit.
			File.WriteAllText(FilePath, JsonMapper.ToJson(values));
		}

		public static void SetInt(string key, int value) => SetString(key, value.ToString());
	}

	/// <summary>Answers from the assets that the host registered for the bundles.</summary>
	public class AssetBundle : Object
	{
		static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>();

		public static void Register(string bundleName, string assetName, Object asset) => _registered[bundleName + "/" + assetName] = asset;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return new AssetBundle { name = Path.GetFileName(path) };
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return _registered.TryGetValue(this.name + "/" + name, out var asset) ? asset as T : null;
		}

		internal static Object FindAsset(string name) => _registered.Where(pair => pair.Key.EndsWith("/" + name)).Select(pair => pair.Value).FirstOrDefault();
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Unity reads from Resources folders; this stub returns the first registered bundle
			// asset whose name ends with the path.
			return AssetBundle.FindAsset(path) as T;
		}
	}
}
