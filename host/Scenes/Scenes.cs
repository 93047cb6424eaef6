// The scene builders: one per scene name, creating the objects and inspector bindings that the
// scene's scripts look up or are bound to, with blank placeholder art and plain values.
using System;
using UnityEngine;

public static partial class Scenes
{
	public const int ButtonLayer = 13;
	static int nextSlot;
	static float slotScale = 1f;	// the slots and their buttons scale with the camera

	public static void Register()
	{
		Engine.RegisterScene("SplashScene", Splash);
		Engine.RegisterScene("MainMenuScene", MainMenu);
		Engine.RegisterScene("LevelSelectScene", LevelSelect);
		Engine.RegisterScene("LoadingScreenScene", Loading);
		Engine.RegisterScene("HelpMenuScene", HelpMenu);
		Engine.RegisterScene("GameCommonScene", GameCommon);
		foreach (string name in GameSceneNames) Engine.RegisterScene(name, GameScene);
		Engine.RegisterScene("GameScene_XX_LevelEditor", Editor);
	}

	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> bind = null) where T : Component
	{
		T c = go.AddComponent<T>();
		bind?.Invoke(c);
		return c;
	}

	public static tk2dTextMesh Text(string name, GameObject parent, string text = "")
	{
		return Add<tk2dTextMesh>(Obj(name, parent), t => t.text = text);
	}

	public static tk2dSprite Sprite(string name, GameObject parent, bool active = true)
	{
		return Add<tk2dSprite>(Obj(name, parent, active));
	}

	/// <summary>A rui_instantbutton3 on the button layer, on a screen slot of its own, that sends message to target on release.</summary>
	public static GameObject Button(string name, GameObject parent, GameObject target, string message)
	{
		GameObject go = Obj(name, parent);
		go.layer = ButtonLayer;
		int slot = nextSlot++ % 135;
		go.transform.position = new Vector3(-6.75f + slot % 15 * 0.9f, 4.3f - slot / 15 * 0.9f, 0f) * slotScale;
		Add<BoxCollider>(go, c => c.size = new Vector3(0.8f * slotScale, 0.8f * slotScale, 0.4f));
		Add<rui_instantbutton3>(go, b => { b.targetObject = target; b.releaseMessageName = message; });
		return go;
	}

	/// <summary>The main camera, orthographic over the whole screen (size world units up from its centre), with the InputManager.</summary>
	public static Camera CameraWithInput(float size = 5f)
	{
		nextSlot = 0;
		slotScale = size / 5f;
		GameObject go = Obj("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Add<InputManager>(go);
		return Add<Camera>(go, c => c.orthographicSize = size);
	}
}
