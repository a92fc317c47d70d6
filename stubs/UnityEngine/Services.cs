// Stand-in for the Unity engine's services and built-in components that the game calls: time, input (fed by the host),
// application, camera, random numbers, logging, resources, PlayerPrefs (kept in the file that the PLAYERPREFS_FILE
// setting names), WWW (a real HTTP GET in the background), 2D bodies and box colliders, and the plain components
// (audio, animator, sprites, particles, trails) that draw and play nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		public static int touchCount { get { return 0; } }
		internal static bool mouseDown, mouseUp;
		internal static KeyCode key;
		internal static void Clear() { mouseDown = mouseUp = false; key = KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode code) { return key == code; }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}

	public static class Application
	{
		internal static bool quitRequested;
		/// <summary>
		/// Always WindowsPlayer here, whatever the host, unlike Unity, which reports the platform
		/// it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				string language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return language == "ru" ? SystemLanguage.Russian : language == "pt" ? SystemLanguage.Portuguese : SystemLanguage.English;
			}
		}
		public static void OpenURL(string url) { Runtime.output.WriteLine("OpenURL: " + url); }
		public static void Quit()
		{
			Runtime.output.WriteLine("Quit");
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>()) Runtime.Call(m, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			quitRequested = true;
		}
	}

	public static class SystemInfo { public static bool supportsAccelerometer { get { return false; } } }
	public static class AudioListener { public static bool pause; }

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// Never returns max here, unlike Unity, whose float Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.output.WriteLine(message); }
		public static void LogError(object message) { Runtime.output.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		public static Object Load(string path) { return prefabs.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "game.prefs";
				if (file != path)
				{
					path = file;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		static bool Get(string key, JsonValueKind kind, out JsonElement value)
		{
			return Values.TryGetValue(key, out value) && value.ValueKind == kind;
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, new[] { value }); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, JsonValueKind.String, out JsonElement v) ? v.GetString() : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, JsonValueKind.Number, out JsonElement v) ? v.GetInt32() : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, JsonValueKind.Array, out JsonElement v) ? v[0].GetSingle() : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			string json = JsonSerializer.Serialize(Values);
			File.WriteAllText(path, json);
		}
		internal static void Reload() { path = null; }
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static int pending;
		readonly Task<string> request;

		public WWW(string url)
		{
			pending++;
			request = client.GetStringAsync(url);
			request.ContinueWith(t => System.Threading.Interlocked.Decrement(ref pending));
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "Request timeout" : null; } }
	}

	public class Camera : Behaviour
	{
		internal const float ScreenWidth = 1280, ScreenHeight = 720, PixelsPerUnit = 32;
		public Color backgroundColor;
		public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return new Vector3(transform.position.x + (p.x - ScreenWidth / 2) / PixelsPerUnit, transform.position.y + (p.y - ScreenHeight / 2) / PixelsPerUnit, transform.position.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			return new Vector3((p.x - transform.position.x) * PixelsPerUnit + ScreenWidth / 2, (p.y - transform.position.y) * PixelsPerUnit + ScreenHeight / 2, p.z - transform.position.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1;
		public bool isKinematic;
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// The velocity changes at once here, while Unity applies the force at its next physics
			// step.
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which changes the angular velocity.
		/// </summary>
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
	}

	public class Collider2D : Behaviour
	{
		/// <summary>Whether this box, swept over the move, meets the other box.</summary>
		internal bool Overlaps(Collider2D other, Vector3 move)
		{
			Vector3 a = transform.position + move / 2, b = other.transform.position, sa = transform.localScale, sb = other.transform.localScale;
			return Math.Abs(a.x - b.x) * 2 < Math.Abs(sa.x) + Math.Abs(move.x) + Math.Abs(sb.x) && Math.Abs(a.y - b.y) * 2 < Math.Abs(sa.y) + Math.Abs(move.y) + Math.Abs(sb.y);
		}
	}

	public static class Physics2D
	{
		public static void IgnoreCollision(Collider2D a, Collider2D b) { Runtime.ignored.Add((a, b)); }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public void Play() { }
	}

	public class Animator : Behaviour { public void Play(string stateName) { } }
	public class Sprite : Object { }
	public class SpriteRenderer : Behaviour { public Sprite sprite; }
	public class TrailRenderer : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public Color startColor;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public interface ILocalUser { void Authenticate(Action<bool> callback); }

	public static class Social
	{
		sealed class LocalUser : ILocalUser { public void Authenticate(Action<bool> callback) { callback(false); } }
		public static ILocalUser localUser { get { return new LocalUser(); } }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;
	}

	public class InputField : Behaviour { public string text = ""; }
	public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return Runtime.activeScene; }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Runtime.pendingScene = sceneBuildIndex; }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value)));
		}
	}
}
