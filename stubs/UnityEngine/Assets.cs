// Stand-in for Unity 3.x's art and media types (not the real engine): renderers, materials, shaders,
// textures, sounds, text meshes, particle emitters and legacy animation. The art is a blank placeholder
// that holds the values set on it; an Animation answers every clip name with a blank clip of fixed
// length whose time moves on with game time.
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
		Material mat;

		// One material per renderer, made on first use. A copy made by Instantiate shares the original's
		// material until it first asks for it, then gets its own, as Unity's renderer.material does.
		public Material material {
			get {
				if (mat == null || !ReferenceEquals(mat.owner, this)) {
					mat = mat == null ? new Material() : new Material(mat);
					mat.owner = this;
				}
				return mat;
			}
			set { mat = value; if (value != null) value.owner = this; }
		}

		// The blank mesh is a unit cube: centred on the transform and as big as its world scale.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object {
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Shader shader;

		public Material() { }
		internal Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			shader = source.shader;
			foreach (KeyValuePair<string, Color> pair in source.colors) colors[pair.Key] = pair.Value;
		}

		// "_Color" is the main color; any other property holds what was set on it (unset reads as clear).
		public Color GetColor(string propertyName) {
			if (propertyName == "_Color") return color;
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
		}
		public void SetColor(string propertyName, Color value) {
			if (propertyName == "_Color") color = value;
			else colors[propertyName] = value;
		}
	}

	public class Shader : Object {
		// Every shader name is found.
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		// For the host and tests: what this source was last asked to play, and how many plays it made.
		// A disabled source plays nothing, as in Unity.
		internal bool playing;
		internal AudioClip lastPlayed;
		internal int playCount;
		internal bool isPlaying { get { return playing && enabled; } }

		public void Play() {
			if (!enabled || clip == null) return;
			playing = true;
			lastPlayed = clip;
			playCount++;
		}
		public void Stop() {
			playing = false;
		}
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (!enabled || clip == null) return;
			lastPlayed = clip;
			playCount++;
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float maxEnergy = 3f;
		// For the host and tests: the number of Emit() calls (no particles are simulated).
		internal int emitted;

		public void Emit() { emitted++; }
	}

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, ClampForever = 8 }

	public class AnimationState {
		public string name;
		public float speed = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		public float weight;
		public int layer;
		// A state plays while it is enabled; disabling it pauses its time.
		public bool enabled;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
		internal float time;

		internal AnimationState(string name) { this.name = name; }

		// Every blank clip lasts one second.
		public float length { get { return 1f; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour {
		// Readonly, so Instantiate does not copy them: a copy starts with fresh clip states, as in Unity.
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<AnimationState> queued = new List<AnimationState>();

		// Every name answers with a blank clip, made on first use.
		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) { s = new AnimationState(name); states[name] = s; }
				return s;
			}
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states.Values) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) {
			AnimationState s;
			return states.TryGetValue(name, out s) && s.enabled;
		}

		// Stops the other clips of the clip's layer; a clip already playing goes on without rewinding.
		public bool Play(string name) {
			AnimationState s = this[name];
			foreach (AnimationState other in states.Values)
				if (other != s && other.layer == s.layer && other.enabled) Halt(other);
			if (!s.enabled) { s.time = 0; s.enabled = true; }
			s.weight = 1f;
			return true;
		}

		// Blank art has nothing to fade, so a cross-fade is a play.
		public void CrossFade(string name) { Play(name); }

		// Waits until nothing plays in the clip's layer, then plays it (at once if nothing does now).
		public void PlayQueued(string name) { queued.Add(this[name]); StartQueued(); }
		public void CrossFadeQueued(string name) { PlayQueued(name); }

		// Sets the clip's weight without touching the others; a stopped clip blended in starts playing.
		public void Blend(string name) { Blend(name, 1f); }
		public void Blend(string name, float targetWeight) {
			AnimationState s = this[name];
			s.weight = targetWeight;
			if (targetWeight > 0 && !s.enabled) { s.time = 0; s.enabled = true; }
		}

		public void Stop() {
			foreach (AnimationState s in states.Values) Halt(s);
			queued.Clear();
		}

		public void Stop(string name) {
			AnimationState s;
			if (states.TryGetValue(name, out s)) Halt(s);
			queued.RemoveAll(q => q.name == name);
		}

		static void Halt(AnimationState s) { s.enabled = false; s.time = 0; }

		void StartQueued() {
			for (int i = 0; i < queued.Count; i++) {
				AnimationState s = queued[i];
				bool busy = false;
				foreach (AnimationState other in states.Values) if (other.enabled && other.layer == s.layer) busy = true;
				if (busy) continue;
				queued.RemoveAt(i);
				Play(s.name);
				i = -1;
			}
		}

		// Time moves on for each playing clip; a Once (or Default) clip stops at its end, Loop and
		// ClampForever ones keep playing with time going on past the end, as Unity's states do.
		void Update() {
			foreach (AnimationState s in new List<AnimationState>(states.Values)) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if ((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && s.time >= s.length) Halt(s);
			}
			StartQueued();
		}
	}
}
