// Stand-ins for the engine's Time, Screen, Input, Application, AsyncOperation, Resources, TextAsset
// and Debug: settings the host or a test sets, recorded calls, and scene loads through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			// Advances by the frame's dt, not by wall-clock time as in Unity.
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset() { deltaTime = time = 0f; timeScale = 1f; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes unless the host or a test sets them; Unity reports the real
		/// screen.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		public static int sleepTimeout;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool pressed, wasPressed;

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>The pointer for the coming frame: where it is and whether the button is down.</summary>
		public static void SetMouse(Vector3 position, bool down)
		{
			mousePosition = position;
			pressed = down;
		}

		/// <summary>
		/// Only button 0 can be pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }

		internal static void EndFrame() { wasPressed = pressed; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation
	{
		public float progress;
		public bool isDone;
	}

	public static class Application
	{
		/// <summary>
		/// This is the system temp folder, where Unity gives a folder of the application's own.
		/// </summary>
		public static string persistentDataPath = Path.GetTempPath();
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate;
		/// <summary>What OpenURL was asked to open, in order, and whether Quit was called.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		public static void OpenURL(string url)
		{
			// The URL is only recorded and logged; Unity opens it.
			openedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			// Unity exits the player here; this stub only sets the flag and logs.
			quitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }

		/// <summary>Loads additively over the coming frames: half-way after one, done after two.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation();
			var helper = new GameObject("AsyncLoad " + name);
			helper.AddComponent<AsyncLoader>().Begin(op, name);
			return op;
		}

		internal static void Reset()
		{
			openedURLs.Clear();
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevelName = "";
		}
	}

	internal class AsyncLoader : MonoBehaviour
	{
		AsyncOperation op;
		string level;

		internal void Begin(AsyncOperation operation, string name) { op = operation; level = name; }

		void Update()
		{
			if (op.progress < 0.5f)
			{
				op.progress = 0.5f;
				return;
			}
			Engine.QueueLoad(level, true);
			op.progress = 1f;
			op.isDone = true;
			Destroy(gameObject);
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		/// <summary>The folder Resources.Load reads NAME.bytes from; found above the working folder when not set.</summary>
		public static string root;

		public static Object Load(string name)
		{
			if (root == null)
				for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null && root == null; dir = dir.Parent)
					if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) root = Path.Combine(dir.FullName, "Resources");
			// Only NAME.bytes is read; Unity also loads .txt text assets and other kinds of asset.
			string path = Path.Combine(root ?? "Resources", name + ".bytes");
			return File.Exists(path) ? new TextAsset { name = Path.GetFileName(name), bytes = File.ReadAllBytes(path) } : null;
		}
	}

	public static class Debug
	{
		/// <summary>Where the game's log goes; standard output unless the host or a test changes it.</summary>
		public static Action<string> output = Console.WriteLine;

		public static void Log(object message) { output(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { output("Warning: " + message); }
		public static void LogError(object message)
		{
			Engine.Errors.Add(message?.ToString());
			output("Error: " + message);
		}
	}
}
