// Stand-in for Unity 3.x's engine core (not the real engine): objects and components, the transform
// hierarchy, Find, Instantiate, Destroy, SendMessage, the frame loop (Awake, Start, FixedUpdate, Update,
// LateUpdate, OnDestroy), coroutines, Invoke, Time, Debug, Resources and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName = "";
		internal bool destroyed;
		internal bool keptOnLoad;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation);
		}
		public static void Destroy(Object obj) { if (obj) Host.pendingDestroy.Add(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool activeValue = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			isAsset = Host.buildingAsset;
			Host.Register(this);
			AddComponent(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public bool active {
			get { return activeValue; }
			set {
				if (activeValue == value) return;
				activeValue = value;
				if (value) Host.AwakeObject(this);
				else foreach (Component c in components) if (c is MonoBehaviour) ((MonoBehaviour)c).routines.Clear();
			}
		}
		internal bool live { get { return activeValue && !destroyed && !isAsset; } }

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			if (Host.deferAwake == 0) Host.AwakeComponent(c);
			return c;
		}
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)c);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list) where T : Component {
			if (!t.gameObject.active) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children) Collect(child, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (live) foreach (Component c in components.ToArray()) {
				MethodInfo m = Host.Message(c.GetType(), methodName);
				if (m == null || c.destroyed) continue;
				received = true;
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject root in Host.world) {
					// A path from "/" starts at a root object; any other path may start below one.
					if (root.name != parts[0] || (name[0] == '/' && root.transform.parent != null) || root.destroyed) continue;
					Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
					if (t != null && t.gameObject.live) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Host.world) if (go.live && go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject go in Host.world) if (go.live && go.tag == tag) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;

		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		internal virtual bool running { get { return go.live && !destroyed; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal override bool running { get { return base.running && enabled; } }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction {
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal float waitUntil;
		internal object waitFor;
		internal bool done;
		internal int resumedFrame = -1;
	}

	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		internal readonly List<KeyValuePair<string, float[]>> invokes = new List<KeyValuePair<string, float[]>>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine();
			string typeName = routine.GetType().Name;
			co.methodName = typeName.StartsWith("<") ? typeName.Substring(1, typeName.IndexOf('>') - 1) : typeName;
			co.stack.Push(routine);
			routines.Add(co);
			Host.Resume(co);
			if (co.done) routines.Remove(co);
			return co;
		}
		public void StopCoroutine(string methodName) {
			// Stops every coroutine whose iterator method has this name, including those started
			// from an IEnumerator, whereas Unity's string overload stops only coroutines started
			// by name.
			foreach (Coroutine co in routines) if (co.methodName == methodName) co.done = true;
		}
		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float[]>(methodName, new float[] { Time.time + time, -1 })); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			invokes.Add(new KeyValuePair<string, float[]>(methodName, new float[] { Time.time + time, repeatRate }));
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.Key == methodName); }
	}

	public class Transform : Component {
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		internal Vector3 lossyScale {
			get { return parentT == null ? localScl : Mul(parentT.lossyScale, localScl); }
		}
		internal Transform root { get { return parentT == null ? this : parentT.root; } }
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		internal void SetParentLocal(Transform p) { parentT = p; p.children.Add(this); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part && !c.go.destroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Inverse(rotation) * d; }
		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 v, Space space) { position = position + (space == Space.Self ? rotation * v : v); }
		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	}

	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
		internal static float fixedTime;
	}

	public sealed class Debug {
		/// <summary>
		/// True only when Application.isEditor is; Unity also returns true in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return Application.isEditor; } }
		internal static int linesDrawn;
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Draws nothing and only counts the call in linesDrawn, whereas Unity draws the line in
		/// the Scene view; DrawRay below does the same.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { linesDrawn++; }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { linesDrawn++; }
	}

	public sealed class Resources {
		public static Object Load(string path) {
			Object asset;
			if (Host.assets.TryGetValue(path, out asset)) return asset;
			Func<Object> make;
			if (!Host.resourceBuilders.TryGetValue(path, out make)) return null;
			Host.buildingAsset = true;
			try { asset = make(); } finally { Host.buildingAsset = false; }
			Host.assets[path] = asset;
			return asset;
		}
	}

	// Instantiate: copies a hierarchy with its components and their serialized fields, re-pointing
	// references to objects inside the copy, as Unity does.
	static class Cloner {
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Host.deferAwake++;
			GameObject copy;
			try {
				copy = CopyObjects(source.transform, null, map).gameObject;
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				copy.transform.position = position ?? source.transform.position;
				copy.transform.rotation = rotation ?? source.transform.rotation;
				copy.transform.localScale = source.transform.localScale;
			} finally { Host.deferAwake--; }
			foreach (Object o in new List<Object>(map.Values)) if (o is GameObject) Host.AwakeObject((GameObject)o);
			return map[original];
		}

		static Transform CopyObjects(Transform t, Transform parent, Dictionary<Object, Object> map) {
			GameObject src = t.gameObject;
			bool asset = Host.buildingAsset;
			Host.buildingAsset = false;
			GameObject go = new GameObject(src.name);
			Host.buildingAsset = asset;
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			map[t] = go.transform;
			if (parent != null) go.transform.SetParentLocal(parent);
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in t.children) if (!child.go.destroyed) CopyObjects(child, go.transform, map);
			return go.transform;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || (!engine && (!f.IsPublic || (f.Attributes & FieldAttributes.NotSerialized) != 0))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
