// The host's part of the engine stand-in: the frame loop that a scene's player (the example, a test)
// drives, with the device's screen, keys, mouse and touches. Not an engine class: the engine keeps
// this loop to itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static bool loading;
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Builds the scene of that name after Application.LoadLevel, as the engine loads a scene file.</summary>
		public static Action<string> sceneLoader;

		/// <summary>A clean engine: no objects, prefs, time, input or pending load; the loaded level is named so.</summary>
		public static void Reset(string levelName = "")
		{
			foreach (var go in GameObject.scene.Concat(GameObject.prefabs).Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			destroyQueue.Clear(); timers.Clear(); touching.Clear();
			PlayerPrefs.values.Clear();
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0; Time.timeScale = 1f;
			Input.keysDown.Clear(); Input.keysUp.Clear(); Input.axes.Clear();
			Array.Clear(Input.buttons, 0, 3); Array.Clear(Input.buttonsDown, 0, 3); Array.Clear(Input.buttonsUp, 0, 3);
			Input.mousePosition = Vector3.zero; Input.touches = new Touch[0];
			Screen.width = 1024; Screen.height = 768;
			SystemInfo.deviceType = DeviceType.Desktop;
			Application.systemLanguage = SystemLanguage.English;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.levels.Clear(); Application.pendingLevel = null; Application.quitRequested = false;
			Application.loadedLevelName = levelName;
			if (levelName != "") Application.levels.Add(levelName);
			sceneLoader = null;
			loading = true;
		}

		/// <summary>Objects created from now on wait, as in a scene file being read, until EndScene.</summary>
		public static void BeginScene() { loading = true; }

		/// <summary>Wakes the scene's active objects (Awake, OnEnable) in the order they were created.</summary>
		public static void EndScene()
		{
			loading = false;
			foreach (var go in GameObject.scene.Where(g => g.transform.parent == null).ToList()) go.Activate();
		}

		/// <summary>An object outside the scene (a prefab) that Instantiate copies.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }
		public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }
		public static void Mouse(Vector3 position) { Input.mousePosition = position; }
		public static void MouseButton(int button, bool held)
		{
			if (held && !Input.buttons[button]) Input.buttonsDown[button] = true;
			if (!held && Input.buttons[button]) Input.buttonsUp[button] = true;
			Input.buttons[button] = held;
		}
		public static void Touches(params Touch[] touches) { Input.touches = touches; }
		public static void Axis(string name, float value) { Input.axes[name] = value; }

		/// <summary>Runs frames of the given length until that much unscaled time has passed.</summary>
		public static void Run(float seconds, float frame = 0.02f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += frame) Step(frame);
		}

		/// <summary>One frame: Start, Update, timers and coroutines, LateUpdate, triggers, destruction, a pending load.</summary>
		public static void Step(float dt = 0.02f)
		{
			if (loading) EndScene();
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (var mb in Behaviours().Where(b => !b.started && b.enabled).ToList())
				if (Running(mb) && mb.enabled && !mb.started) { mb.started = true; mb.Call("Start"); }
			Send("Update");
			foreach (var timer in timers.Where(t => t.Key <= Time.time).ToList()) { timers.Remove(timer); timer.Value(); }
			foreach (var mb in Behaviours().ToList())
				foreach (var routine in mb.coroutines.ToList())
					if (Running(mb) && mb.coroutines.Contains(routine) && routine.Ready) routine.MoveNext();
			Send("LateUpdate");
			Triggers();
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (Application.pendingLevel != null) LoadPending();
			Input.keysDown.Clear(); Input.keysUp.Clear();
			Array.Clear(Input.buttonsDown, 0, 3); Array.Clear(Input.buttonsUp, 0, 3);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awakened);
		}
		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

		static void Send(string message)
		{
			foreach (var mb in Behaviours().Where(b => b.started).ToList())
				if (Running(mb) && mb.enabled) mb.Call(message);
		}

		internal static void Later(float delay, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action)); }

		// As in the engine, a trigger reports a collider that overlaps it when one of the two is a moving
		// body (a CharacterController): OnTriggerEnter on the first frame, OnTriggerStay on each frame after.
		static void Triggers()
		{
			var colliders = Physics.Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || !(a is CharacterController || b is CharacterController)) continue;
					if (a.gameObject == b.gameObject || !Physics.Overlap(a.bounds, b.bounds)) continue;
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					Message(a, message, b);
					Message(b, message, a);
				}
			foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
			{
				Message(a, "OnTriggerExit", b);
				Message(b, "OnTriggerExit", a);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Message(Collider to, string message, Collider other)
		{
			foreach (var mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy && !other.destroyed) mb.Call(message, other);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (var g in go.Tree().ToList())
				{
					foreach (var c in g.components.ToList()) DestroyComponent(c);
					g.destroyed = true;
					GameObject.scene.Remove(g);
					GameObject.prefabs.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (o is Transform) DestroyNow(((Component)o).gameObject);
			else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awakened)
			{
				mb.coroutines.Clear();
				if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("OnDisable");
				mb.Call("OnDestroy");
			}
			c.destroyed = true;
		}

		static void LoadPending()
		{
			string name = Application.pendingLevel;
			Application.pendingLevel = null;
			foreach (var go in GameObject.scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			timers.Clear();
			touching.Clear();
			Application.loadedLevelName = name;
			if (sceneLoader == null) return;
			BeginScene();
			sceneLoader(name);
			EndScene();
		}
	}
}
