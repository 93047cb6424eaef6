// Stand-in for the engine's player loop: the scene's objects, life cycle (Awake, OnEnable, Start,
// Update, OnGUI, OnDisable, OnDestroy), messages by reflection, trigger events, destruction at the end
// of the frame and scene loading through builders registered by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool deferLifecycle;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Every error the game logged, exceptions in its scripts included.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Creates a prefab: a GameObject outside the scene that Instantiate clones.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>Destroys every object and clears the engine's state, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			Physics.Reset();
			Errors.Clear();
			Time.Reset();
			Input.SetMouse(Vector3.zero, false);
			Input.EndFrame();
			Application.Reset();
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Physics.Step();
			// Each frame here calls only Start, Update and OnGUI, unlike Unity, which also calls
			// FixedUpdate and LateUpdate.
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Live())
				if (mb.started && Live(mb)) Call(mb, "Update");
			GUI.NextEvent();
			// OnGUI runs once per frame with at most one queued click, unlike Unity, which calls
			// it once for every GUI event, layout and repaint included.
			foreach (MonoBehaviour mb in Live())
				if (Live(mb)) Call(mb, "OnGUI");
			EndFrame();
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as leaving or returning to the app does.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Live()) Dispatch1(mb, "OnApplicationPause", paused, true);
		}

		static MonoBehaviour[] Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
		}
		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledValue && mb.awoken && mb.go.activeInHierarchy; }

		internal static void EndFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Input.EndFrame();
			while (pendingLoads.Count > 0)
			{
				var load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadNow(load.Key, load.Value);
			}
		}

		internal static void QueueLoad(string name, bool additive) { pendingLoads.Add(new KeyValuePair<string, bool>(name, additive)); }

		static void LoadNow(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.transform.root.gameObject.keepOnLoad && go.transform.parent == null) DestroyNow(go);
			Application.loadedLevelName = name;
			int first = objects.Count;
			deferLifecycle = true;
			try { builder(); }
			finally { deferLifecycle = false; }
			foreach (GameObject go in objects.Skip(first).ToArray()) Awaken(go);
		}

		internal static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform t in go.transform.children) MakeAsset(t.gameObject);
		}

		/// <summary>Awake then OnEnable for each component of an active object and its children not yet awoken.</summary>
		internal static void Awaken(GameObject go)
		{
			if (go.isAsset || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awaken(c);
			foreach (Transform t in go.transform.children.ToArray()) Awaken(t.gameObject);
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabledValue && !c.destroyed) Call(c, "OnEnable");
		}

		/// <summary>Runs a change of activation and calls Awake/OnEnable/OnDisable for what it switched.</summary>
		internal static void ChangeActivation(GameObject go, Action change)
		{
			var before = new Dictionary<GameObject, bool>();
			Walk(go, g => before[g] = g.activeInHierarchy);
			change();
			if (go.isAsset || deferLifecycle) return;
			Walk(go, g =>
			{
				bool now = g.activeInHierarchy;
				if (before.TryGetValue(g, out bool was) && was == now) return;
				foreach (Component c in g.components.ToArray())
				{
					if (now && !c.awoken) Awaken(c);
					else if (c.awoken && c is Behaviour b && b.enabledValue) Call(c, now ? "OnEnable" : "OnDisable");
				}
			});
		}

		static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform t in go.transform.children.ToArray()) Walk(t.gameObject, action);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
				go.destroyed = true;
				go.transform.SetParentRaw(null);
				objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c, c.go.activeInHierarchy);
				c.go.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c.awoken && active && c is Behaviour b && b.enabledValue) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>Calls a life-cycle method with no arguments, found by name as the engine does.</summary>
		internal static void Call(Component c, string method) { Dispatch1(c, method, null, false); }

		internal static void Send(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!Dispatch(go, method, arg, hasArg) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			Walk(go, g => { if (g == go || g.activeInHierarchy) found |= Dispatch(g, method, arg, hasArg); });
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		internal static bool Dispatch(GameObject go, string method, object arg, bool hasArg)
		{
			bool found = false;
			if (ReferenceEquals(go, null) || go.destroyed) return false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) found |= Dispatch1(c, method, arg, hasArg);
			return found;
		}

		static bool Dispatch1(Component c, string method, object arg, bool hasArg)
		{
			MethodInfo m = Find(c.GetType(), method, arg, hasArg);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null
				: new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				if (arg != null && ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(arg))
					args[0] = ps[0].ParameterType.IsEnum ? Enum.ToObject(ps[0].ParameterType, arg) : Convert.ChangeType(arg, ps[0].ParameterType);
				m.Invoke(c, args);
			}
			catch (Exception e)
			{
				Debug.LogError("Exception in " + c.GetType().Name + "." + method + ": " + (e.InnerException ?? e));
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, object arg, bool hasArg)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1));
				methods[(type, name)] = found = list.ToArray();
			}
			if (hasArg)
			{
				MethodInfo best = found.FirstOrDefault(mi => mi.GetParameters().Length == 1
					&& (arg == null ? !mi.GetParameters()[0].ParameterType.IsValueType : mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
				if (best != null) return best;
			}
			return found.FirstOrDefault(mi => mi.GetParameters().Length == 0) ?? found.FirstOrDefault();
		}
	}
}
