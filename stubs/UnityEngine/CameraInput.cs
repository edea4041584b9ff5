// Stand-in for Unity's Camera, Screen and Input (not the real engine): the camera does the projection
// math (orthographic and perspective) from its transform and the screen size; Input answers from the
// state the host feeds for each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		internal float nearClipPlane = 0.3f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in Host.world) {
					if (!go.active || go.tag != "MainCamera")
						continue;
					foreach (Camera c in go.GetComponents<Camera>())
						if (c.enabled)
							return c;
				}
				return null;
			}
		}

		public static Camera mainCamera {
			get { return main; }
		}

		// Half the view's height and width in world units at the given distance in front of the camera.
		void HalfView(float depth, out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfWidth = halfHeight * Screen.width / Screen.height;
		}

		// Screen pixels (origin bottom left) and z as the distance along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float halfWidth, halfHeight;
			HalfView(local.z, out halfWidth, out halfHeight);
			return new Vector3(
				(local.x / halfWidth * 0.5f + 0.5f) * Screen.width,
				(local.y / halfHeight * 0.5f + 0.5f) * Screen.height,
				local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfWidth, halfHeight;
			HalfView(position.z, out halfWidth, out halfHeight);
			Vector3 local = new Vector3(
				(position.x / Screen.width * 2f - 1f) * halfWidth,
				(position.y / Screen.height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.TransformDirection(local);
		}

		// From the near plane, along forward (orthographic) or away from the camera (perspective).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}

	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum DeviceOrientation
	{
		LandscapeLeft = 3,
		LandscapeRight = 4
	}

	public sealed class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		int m_FingerId;
		Vector2 m_Position;
		Vector2 m_DeltaPosition;
		TouchPhase m_Phase;

		// Not Unity's: the host makes the touches it feeds.
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			m_FingerId = fingerId;
			m_Position = position;
			m_DeltaPosition = deltaPosition;
			m_Phase = phase;
		}

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_DeltaPosition; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		F = 102,
		S = 115,
		T = 116,
		RightArrow = 275,
		LeftArrow = 276
	}

	// The host sets the pending state (keys and buttons stay down until released, touches last one
	// frame); BeginFrame, at the start of each frame, makes it this frame's state. A Down/Up is true
	// only in the frame the state changed. The mouse's left button also drives the "Fire1" button,
	// as in Unity's default input settings.
	public sealed class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> pendingButtons = new HashSet<string>();
		static Vector3 pendingMousePosition;
		static bool pendingMouseDown;
		static Touch[] pendingTouches = new Touch[0];

		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
		static Vector3 mouse;
		static bool mouseDown, lastMouseDown;
		static Touch[] currentTouches = new Touch[0];

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down) pendingKeys.Add(key);
			else pendingKeys.Remove(key);
		}

		internal static void SetButton(string buttonName, bool down)
		{
			if (down) pendingButtons.Add(buttonName);
			else pendingButtons.Remove(buttonName);
		}

		internal static void SetMouse(Vector3 position, bool down)
		{
			pendingMousePosition = position;
			pendingMouseDown = down;
		}

		internal static void SetTouches(Touch[] touches)
		{
			pendingTouches = touches;
		}

		internal static void BeginFrame()
		{
			lastKeys = keys;
			keys = new HashSet<KeyCode>(pendingKeys);
			lastButtons = buttons;
			buttons = new HashSet<string>(pendingButtons);
			lastMouseDown = mouseDown;
			mouseDown = pendingMouseDown;
			mouse = pendingMousePosition;
			currentTouches = pendingTouches;
			pendingTouches = new Touch[0];
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			pendingButtons.Clear();
			pendingMousePosition = Vector3.zero;
			pendingMouseDown = false;
			pendingTouches = new Touch[0];
			BeginFrame();
			BeginFrame();
		}

		static bool Button(HashSet<string> set, bool mouseState, string buttonName)
		{
			return set.Contains(buttonName) || (buttonName == "Fire1" && mouseState);
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

		public static bool GetButton(string buttonName) { return Button(buttons, mouseDown, buttonName); }
		public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && !Button(lastButtons, lastMouseDown, buttonName); }
		public static bool GetButtonUp(string buttonName) { return !GetButton(buttonName) && Button(lastButtons, lastMouseDown, buttonName); }

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown && !lastMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseDown && lastMouseDown; }

		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }
	}
}
