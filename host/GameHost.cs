// The start: does the engine's part and no more. It sets the data folders, registers a builder per
// scene name, loads the first scene and runs frames; tap, wait and show stand in for the touch screen.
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

	/// <summary>A fresh start (as a new process) with the save data in dataPath: the splash scene, then a second of frames.</summary>
	public static void Boot(string dataPath)
	{
		Engine.Reset();
		FreshStatics();
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		AndroidPopUp.open.Clear();
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Scenes.Register();
		Application.LoadLevel("SplashScene");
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

	/// <summary>Pointer down, then up, on the object's screen point, through the game's InputManager.</summary>
	public static void Tap(GameObject target)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Input.SetMouse(point, true);
		Step();
		Input.SetMouse(point, false);
		Step();
	}

	public static bool Tap(string path)
	{
		GameObject target = GameObject.Find(path);
		if (!target)
		{
			Debug.Log("No active object " + path);
			return false;
		}
		Tap(target);
		return true;
	}

	/// <summary>The active objects that hold text, with their text.</summary>
	public static List<string> Show()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>()
			.Select(t => PathOf(t.transform) + ": " + t.text).ToList();
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
