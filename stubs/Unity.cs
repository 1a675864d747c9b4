// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the game's scripts call and that the example needs to do the engine's part. It draws
// nothing: as the renderer, it prints a line for each thing a player would see or hear change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The stand-in's own: its printed lines, which the example silences while it builds a scene.</summary>
	public static class Engine {
		public static bool quiet;
		public static void Print(string line){ if (!quiet) Console.WriteLine(line); }
	}

	public class Object {
		public virtual string name { get; set; }

		/// <summary>Only GameObjects are copied: a new object "NAME(Clone)" with the same kinds of components.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component c in source.GetComponents<Component>()) copy.AddComponent(c.GetType());
			copy.transform.position = position;
			Engine.Print(copy.name + " appears at " + position);
			return copy as T;
		}

		public static void Destroy(Object obj){
			if (GameObject.live.Remove(obj as GameObject)) Engine.Print(obj.name + " is gone");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		/// <summary>The objects of the loaded scene, and those instantiated since.</summary>
		public static readonly List<GameObject> live = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		private bool active = true;
		public readonly Transform transform = new Transform();

		public GameObject(string name){ this.name = name; live.Add(this); }

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value){
			if (value != active) Engine.Print(name + (value ? " shown" : " hidden"));
			active = value;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type){
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type){ return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type){ return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

		public static GameObject Find(string name){ return live.FirstOrDefault(o => o.name == name); }

		/// <summary>Calls the method, private ones too, on every script of the object; as in Unity, an
		/// exception is logged and the engine goes on.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver){
			bool received = false;
			foreach (Component c in components.ToArray()){
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				received = true;
				try {
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
				} catch (TargetInvocationException e){
					Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type){ return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component {}

	public class Transform {
		public Vector3 position;
		public Vector3 localPosition { get { return position; } set { position = value; } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public override string ToString(){ return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x, v.y, 0); }
		public override string ToString(){ return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Debug {
		public static void Log(object message){ Engine.Print("log: " + message); }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		/// <summary>The key released in this frame, which the example sets.</summary>
		public static KeyCode? keyUp;
		public static bool GetKeyUp(KeyCode key){ return keyUp == key; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float unscaledDeltaTime = 1f / 60;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	/// <summary>Quit and LoadLevel record what the example then acts on.</summary>
	public static class Application {
		public static int targetFrameRate;
		public static string levelToLoad;
		public static bool quitRequested;
		public static void Quit(){ quitRequested = true; Engine.Print("the game quits"); }
		public static void LoadLevel(string name){ levelToLoad = name; Engine.Print("scene " + name + " loads"); }
	}

	/// <summary>Kept in one file in the current directory, which stands for the phone's storage.</summary>
	public static class PlayerPrefs {
		private const string file = "PlayerPrefs.txt";
		private static Dictionary<string, string> prefs;

		private static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0){ int v; return int.TryParse(GetString(key), out v) ? v : defaultValue; }
		public static void SetInt(string key, int value){ SetString(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = ""){ string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value){ Prefs[key] = value; Save(); }
		public static bool HasKey(string key){ return Prefs.ContainsKey(key); }
		public static void DeleteAll(){ Prefs.Clear(); Save(); }
		public static void Save(){ File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value)); }
	}

	public static class Random {
		private static readonly System.Random rnd = new System.Random();
		/// <summary>The top is left out.</summary>
		public static int Range(int min, int max){ return rnd.Next(min, max); }
	}

	public static class Resources {
		/// <summary>A sprite named after the file, where Resources/PATH.png lies beside the build.</summary>
		public static T Load<T>(string path) where T : Object, new() {
			if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"))) return null;
			return new T { name = Path.GetFileName(path) };
		}
	}

	public class Sprite : Object {}
	public class AudioClip : Object {}
	public class Collider2D : Component {}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class SpriteRenderer : Component {
		private Sprite shown;
		public Sprite sprite {
			get { return shown; }
			set { shown = value; Engine.Print(name + " shows sprite " + (value == null ? "none" : value.name)); }
		}
	}

	public class Animator : Component {
		public void Play(string stateName){ Engine.Print(name + " animates " + stateName); }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void Play(){ Engine.Print(name + " sounds " + (clip == null ? "nothing" : clip.name)); }
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		private string shown = "";
		public string text {
			get { return shown; }
			set { if (value != shown) Engine.Print(name + " = \"" + value + "\""); shown = value; }
		}
	}

	public class InputField : Component {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>Empty: the scripts import this namespace and call nothing in it.</summary>
	public static class SceneManager {}
}
