// Stand-in for the game engine's components and services (UnityEngine): renderers, meshes, texts,
// sound, input, ray casts, player prefs, resources, the application and the Android bridge. Not the
// engine: nothing is drawn or heard; sounds, vibration and Android calls are written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public void SetTexture(string property, Texture texture) => mainTexture = texture;

		/// <summary>"_Color" is the same as color.</summary>
		public void SetColor(string property, Color value) => color = value;

		internal Material Copy() => new Material { color = color, mainTexture = mainTexture, name = name };
	}

	public class Renderer : Component
	{
		internal Material ownMaterial;

		public Material material => ownMaterial ??= new Material();

		/// <summary>The box the object's scale covers around its position.</summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

		internal override void AfterClone() => ownMaterial = ownMaterial?.Copy();
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>A four-corner quad.</summary>
	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[4];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();

		internal override void AfterClone() => mesh = new Mesh { uv = (Vector2[])mesh.uv.Clone() };
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIText : Component
	{
		public string text = string.Empty;
	}

	/// <summary>Play writes "sound NAME" to the log, NAME being the object's name.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void Play() => Debug.Log("sound " + name);

		public void Stop()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public void Emit(int count)
		{
		}
	}

	public static class Handheld
	{
		public static void Vibrate() => Debug.Log("vibrate");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	/// <summary>Input of the current frame, given through Host.Tap and Host.Key.</summary>
	public static class Input
	{
		internal static bool mouseDown;
		internal static bool mouseUp;
		internal static KeyCode keyDown;
		internal static Transform hit;

		public static Vector3 mousePosition => Vector3.zero;

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		public static bool GetKeyDown(KeyCode key) => key == keyDown;

		internal static void Clear()
		{
			mouseDown = mouseUp = false;
			keyDown = KeyCode.None;
			hit = null;
		}
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Camera : Behaviour
	{
		public static Camera main { get; } = new Camera();

		public Ray ScreenPointToRay(Vector3 position) => new Ray();
	}

	public static class Physics
	{
		/// <summary>Hits the transform the host pressed on, if that transform is active.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { transform = Input.hit };
			return Input.hit != null && Input.hit.gameObject.activeInHierarchy;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads the file under Resources/ beside the program whose name, less its extension, is the path.</summary>
		public static Object Load(string path, Type type)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			return file == null ? null : new TextAsset { text = File.ReadAllText(file), name = path };
		}
	}

	/// <summary>Integer settings kept in a file, one "key=value" a line.</summary>
	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1], CultureInfo.InvariantCulture))
			: new Dictionary<string, int>();

		/// <summary>Not the engine's: points the settings at another file, for the host and the tests.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values = null;
		}

		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) => Values[key] = value;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
	}

	public static class Application
	{
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingScene = name;

		public static void Quit() => Engine.quit = true;
	}

	/// <summary>No Android side exists here: Call writes "android NAME ARGS" to the log and returns.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) => Debug.Log(string.Join(" ", new object[] { "android", methodName }.Concat(args)));

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
