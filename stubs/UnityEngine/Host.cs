// Not part of Unity: the host API of the engine stand-in, for what Unity itself does for a game. The host
// program (example/) and the tests use it to register scenes and Resources entries, start a scene, feed
// each frame's input and step frames through the loop that Unity would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal static readonly List<GameObject> world = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static int deferAwake;
		internal static bool buildingAsset;
		static string pendingLevel;

		/// <summary>The real time one frame takes.</summary>
		public static float frameTime = 1f / 60f;
		public static int frameCount { get; private set; }
		/// <summary>Exceptions thrown by scripts: Unity logs them and goes on, and so does this loop.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Func<Object> make) { resourceBuilders[path] = make; }
		public static RuntimePlatform platform { get { return Application.platformValue; } set { Application.platformValue = value; } }
		public static SystemLanguage language { get { return Application.languageValue; } set { Application.languageValue = value; } }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		// The input of the frames to come: keys, buttons and the mouse stay as set; touches last one frame.
		public static void Key(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void Button(string name, bool down) { Input.SetButton(name, down); }
		public static void Mouse(Vector3 position, bool down) { Input.SetMouse(position, down); }
		public static void Touches(params Touch[] touches) { Input.SetTouches(touches); }
		/// <summary>Physics' part: the ground a wheel stands on, or null when it leaves it.</summary>
		public static void SetGround(WheelCollider wheel, Collider ground) { wheel.SetGround(ground); }

		/// <summary>Builds objects as a scene does: Awake runs once all of them are made and wired.</summary>
		public static void Build(Action build) {
			deferAwake++;
			try { build(); } finally { deferAwake--; }
			foreach (GameObject go in world.ToArray()) AwakeObject(go);
		}

		/// <summary>Loads the first scene at once, as Unity does when the player starts.</summary>
		public static void Start(string scene) { LoadNow(scene); }

		/// <summary>Clears the world, the clocks and the registrations.</summary>
		public static void Reset() {
			world.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			resourceBuilders.Clear();
			assets.Clear();
			errors.Clear();
			pendingLevel = null;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.fixedTime = 0;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			Input.Reset();
			Physics.Reset();
			Application.quitCalled = false;
			Application.openedUrls.Clear();
			AndroidJavaObject.calls.Clear();
			Gizmos.drawCount = 0;
			frameCount = 0;
		}

		public static void Steps(int frames) { for (int i = 0; i < frames; i++) Step(); }
		/// <summary>Steps frames until this much real time has passed.</summary>
		public static void Run(float seconds) {
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end) Step();
		}

		public static void Step() {
			Time.realtimeSinceStartup += frameTime;
			float delta = frameTime * Time.timeScale;
			Time.time += delta;
			Input.BeginFrame();
			StartPending();
			Time.deltaTime = Time.fixedDeltaTime;
			// Unity caps this catch-up with Time.maximumDeltaTime, but this loop does not, so it
			// runs as many fixed steps as the scaled time needs; a large timeScale gives many
			// FixedUpdate calls in one frame.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time) {
				Time.fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
			}
			Time.deltaTime = delta;
			StartPending();
			CallAll("Update");
			RunInvokesAndCoroutines();
			CallAll("LateUpdate");
			EndOfFrame();
			frameCount++;
		}

		internal static void Register(GameObject go) { if (!go.isAsset) world.Add(go); }
		internal static void RequestLoad(string name) { pendingLevel = name; }

		internal static void AwakeObject(GameObject go) {
			if (deferAwake > 0) return;
			foreach (Component c in go.components.ToArray()) AwakeComponent(c);
		}
		internal static void AwakeComponent(Component c) {
			if (c.awoken || !c.go.live) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static MethodInfo Message(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return messages[key] = found;
		}

		internal static bool Call(Component c, string name, params object[] args) {
			MethodInfo m = Message(c.GetType(), name);
			if (m == null) return false;
			try {
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args.Length == 1 ? args : new object[] { null });
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			} catch (TargetInvocationException e) {
				Fail(e.InnerException);
			}
			return true;
		}

		internal static void Fail(Exception e) {
			errors.Add(e);
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static void StartPending() {
			foreach (GameObject go in world.ToArray())
				foreach (Component c in go.components.ToArray())
					if (!c.started && c.awoken && c.running) { c.started = true; Call(c, "Start"); }
		}

		static void CallAll(string message) {
			foreach (GameObject go in world.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c.started && c.running) Call(c, message);
		}

		static void RunInvokesAndCoroutines() {
			foreach (GameObject go in world.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !go.live || mb.destroyed) continue;
					foreach (KeyValuePair<string, float[]> inv in mb.invokes.ToArray()) {
						if (inv.Value[0] > Time.time || !go.live) continue;
						if (inv.Value[1] < 0) mb.invokes.Remove(inv);
						else inv.Value[0] += inv.Value[1];
						if (!Call(mb, inv.Key))
							Debug.Log("Trying to Invoke method: " + mb.GetType().Name + "." + inv.Key + " couldn't be called.");
					}
					foreach (Coroutine co in mb.routines.ToArray()) {
						if (!co.done && co.resumedFrame != frameCount && Ready(co)) Resume(co);
					}
					mb.routines.RemoveAll(co => co.done);
				}
			}
		}

		static bool Ready(Coroutine co) {
			if (co.waitFor is WaitForSeconds) return Time.time >= co.waitUntil;
			if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
			if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
			// Any other yielded value resumes after Update on the next frame here, while Unity
			// resumes WaitForEndOfFrame at the end of the frame and WaitForFixedUpdate after the
			// fixed step.
			return true;
		}

		internal static void Resume(Coroutine co) {
			co.resumedFrame = frameCount;
			while (co.stack.Count > 0 && !co.done) {
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); } catch (Exception e) { Fail(e); co.done = true; return; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitFor = y;
				if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.done = true;
		}

		static void EndOfFrame() {
			DestroyPending();
			if (pendingLevel != null) {
				string name = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in world.ToArray())
					if (go.transform.parent == null && !go.keptOnLoad) DestroyObject(go);
				LoadNow(name);
			}
		}

		static void DestroyPending() {
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) {
					if (o is GameObject) DestroyObject((GameObject)o);
					else if (o is Component && !o.destroyed) DestroyComponent((Component)o);
				}
			}
		}

		static void LoadNow(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Application.loadedLevelName = name;
			Build(build);
			// What the scene's Awake destroyed goes with the load, before any Start, as in Unity.
			DestroyPending();
		}

		static void DestroyComponent(Component c) {
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		static void DestroyObject(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			Transform parent = go.transform.parent;
			if (parent != null) parent.children.Remove(go.transform);
			world.Remove(go);
		}
	}
}
