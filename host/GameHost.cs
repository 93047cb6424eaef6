// The start: does the engine's part and no more. It sets the data folders, registers a builder per
// scene name, loads the first scene and runs frames; tap, drag, tilt, leave and back, type, gui, wait and
// show stand in for the device.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameHost
{
	public const float FrameTime = 1f / 30f;

	/// <summary>A fresh start (as a new process) with the save data in dataPath: the splash scene, or the
	/// scene named (a game scene with GameCommonScene under it, as the engine's editor opens one), then a second of frames.</summary>
	public static void Boot(string dataPath, string scene = "SplashScene")
	{
		Engine.Reset();
		FreshStatics();
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		AndroidPopUp.open.Clear();
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Scenes.Register();
		bool gameScene = scene.StartsWith("GameScene_");
		Application.LoadLevel(gameScene ? "GameCommonScene" : scene);
		if (gameScene) Application.LoadLevelAdditive(scene);
		Wait(1f);
	}

	/// <summary>A new start begins with the game's static state fresh, as a new process would.</summary>
	static void FreshStatics()
	{
		foreach (Type type in typeof(GlobalData).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			if (type.TypeInitializer == null) continue;
			// Reflection's Invoke does not run a type initializer a second time; a call from IL does.
			var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	public static void Step() { Engine.Step(FrameTime); }

	public static void Wait(float seconds)
	{
		for (float t = 0f; t < seconds - 0.0001f; t += FrameTime) Step();
	}

	/// <summary>Pointer down, then up, on a screen point, through the game's InputManager.</summary>
	public static void Tap(Vector3 point)
	{
		Input.SetMouse(point, true);
		Step();
		Input.SetMouse(point, false);
		Step();
	}

	/// <summary>Pointer down, then up, on the first screen point where the InputManager's raycast meets the object, else its centre.</summary>
	public static void Tap(GameObject target)
	{
		Tap(ReachPoint(target) ?? Camera.main.WorldToScreenPoint(target.transform.position));
	}

	/// <summary>Taps the first active object the path names that a tap reaches: any object of the first name,
	/// then a child of each next name, "/" at the start for a root.</summary>
	public static bool Tap(string path)
	{
		GameObject[] found = FindAll(path);
		if (found.Length == 0)
		{
			Debug.Log("No active object " + path);
			return false;
		}
		Tap(found.FirstOrDefault(g => ReachPoint(g) != null) ?? found[0]);
		return true;
	}

	public static GameObject[] FindAll(string path)
	{
		string[] names = path.TrimStart('/').Split('/');
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => Names(t, names, names.Length - 1, path.StartsWith("/"))).Select(t => t.gameObject).ToArray();
	}

	static bool Names(Transform t, string[] names, int i, bool fromRoot)
	{
		if (t == null || t.name != names[i]) return false;
		return i == 0 ? !fromRoot || t.parent == null : Names(t.parent, names, i - 1, fromRoot);
	}

	/// <summary>Press at the first point, move to the second over the seconds given, release there.</summary>
	public static void Drag(Vector3 from, Vector3 to, float seconds)
	{
		Input.SetMouse(from, true);
		Step();
		int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
		for (int i = 1; i <= frames; i++)
		{
			Input.SetMouse(from + (to - from) * ((float)i / frames), true);
			Step();
		}
		Input.SetMouse(to, false);
		Step();
	}

	/// <summary>The device's tilt, as Input.acceleration reads it.</summary>
	public static void Tilt(float x, float y) { Input.acceleration = new Vector3(x, y, 0f); }

	/// <summary>The app goes to the background (true) or comes back (false), then a frame runs.</summary>
	public static void Pause(bool paused)
	{
		Engine.ApplicationPause(paused);
		Step();
	}

	/// <summary>Types into the tk2d text input at the path.</summary>
	public static bool TypeText(string path, string text)
	{
		tk2dUITextInput input = FindAll(path).Select(g => g.GetComponent<tk2dUITextInput>()).FirstOrDefault(i => i != null);
		if (input == null) return false;
		input.Text = text;
		return true;
	}

	/// <summary>Clicks the IMGUI button or list entry with that label, as the last OnGUI round drew it.</summary>
	public static bool Gui(string label)
	{
		foreach (KeyValuePair<string, Rect> control in GUI.drawn)
			if (control.Key == label)
			{
				GUI.QueueClick(new Vector2(control.Value.x + control.Value.width / 2f, control.Value.y + control.Value.height / 2f));
				Step();
				return true;
			}
		Debug.Log("No GUI control " + label);
		return false;
	}

	/// <summary>A whole screen point on the object where the InputManager's raycast hits it first, or null.</summary>
	public static Vector3? ReachPoint(GameObject target)
	{
		BoxCollider box = target.GetComponent<BoxCollider>();
		if (box == null || target.layer != Scenes.ButtonLayer || Camera.main == null) return null;	// no camera while a scene loads
		float[] steps = { 0.5f, 0.25f, 0.75f, 0.1f, 0.9f };
		foreach (float fy in steps)
			foreach (float fx in steps)
			{
				Vector3 local = box.center + new Vector3((fx - 0.5f) * box.size.x, (fy - 0.5f) * box.size.y, 0f);
				Vector3 p = Camera.main.WorldToScreenPoint(target.transform.TransformPoint(local));
				p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), 0f);
				if (Physics.Raycast(Camera.main.ScreenPointToRay(p), out RaycastHit hit, 100000000f, 1 << Scenes.ButtonLayer) && hit.collider.gameObject == target) return p;
			}
		return null;
	}

	/// <summary>The active texts that show something, with their screen point, then each object a tap can reach with the
	/// tap that reaches it, then the text inputs and the IMGUI panel's buttons.</summary>
	public static List<string> Show()
	{
		var lines = UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>().Where(t => t.text.Trim() != "")
			.Select(t => PathOf(t.transform) + ": " + t.text + (Camera.main == null ? "" : "  (at " + Point(Camera.main.WorldToScreenPoint(t.transform.position)) + ")")).ToList();
		foreach (rui_instantbutton3 button in UnityEngine.Object.FindObjectsOfType(typeof(rui_instantbutton3)).Cast<rui_instantbutton3>())
		{
			Vector3? p = ReachPoint(button.gameObject);
			lines.Add((p == null ? "(covered)" : "tap " + Point(p.Value)) + "  " + PathOf(button.transform));
		}
		foreach (tk2dUITextInput input in UnityEngine.Object.FindObjectsOfType(typeof(tk2dUITextInput)).Cast<tk2dUITextInput>())
			lines.Add("type " + PathOf(input.transform) + " TEXT");
		foreach (KeyValuePair<string, Rect> control in GUI.drawn) lines.Add("gui " + control.Key);
		return lines;
	}

	static string Point(Vector3 p) { return Math.Round(p.x) + " " + Math.Round(p.y); }

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
