// Stand-in for the iTween tweening plug-in (not the vendor's code): a small tween component of its
// own. Each call adds an iTween to the target that moves, scales, rotates, fades, shakes or punches
// it over frames on game time (Time.deltaTime) and removes itself when done, unless it loops.
// Keys read from Hash: x, y, z (absolute target of that axis; the other axes stay), a (alpha for
// ColorTo), time (default 1), delay, easetype/easeType (default easeOutExpo, as the plug-in),
// looptype. MoveTo and RotateTo work on world position/rotation (no caller asks "islocal"),
// ScaleTo on localScale. ColorTo sets renderer.material.color of the target and its children.
// When a tween starts (after its delay) it ends any running tween of the same kind on the object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInCubic,
		easeOutCubic,
		easeOutQuad,
		easeInOutBack,
		easeOutBounce,
		easeOutExpo,	// the default when a call names none
		linear,
		spring
	}

	public enum LoopType
	{
		none,
		loop
	}

	enum Kind { Move, Scale, Rotate, Color, Shake, Punch }

	// Every tween not yet ended, for Stop().
	static List<iTween> tweens = new List<iTween>();

	Kind kind;
	bool hasX, hasY, hasZ, hasA;
	Vector3 amount;
	float alpha;
	float time = 1;
	float delay;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;

	float clock;	// game time since the call
	bool running;
	bool ended;
	Vector3 from;
	Vector3 to;
	Renderer[] renderers;
	Color[] fromColors;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Color, args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Shake, args);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Punch, args);
	}

	// Jumps to the given scale at once and tweens back to the scale the object had.
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Vector3 original = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, Kind.Scale, Hash("x", original.x, "y", original.y, "z", original.z, "time", time));
	}

	// Ends every tween in the scene where it stands.
	public static void Stop()
	{
		tweens.RemoveAll(t => t == null);
		foreach (iTween tween in tweens.ToArray()) {
			tween.End();
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		foreach (DictionaryEntry entry in args) {
			object value = entry.Value;
			switch (((string)entry.Key).ToLower()) {
			case "x": tween.hasX = true; tween.amount.x = Convert.ToSingle(value); break;
			case "y": tween.hasY = true; tween.amount.y = Convert.ToSingle(value); break;
			case "z": tween.hasZ = true; tween.amount.z = Convert.ToSingle(value); break;
			case "a": tween.hasA = true; tween.alpha = Convert.ToSingle(value); break;
			case "time": tween.time = Convert.ToSingle(value); break;
			case "delay": tween.delay = Convert.ToSingle(value); break;
			case "easetype": tween.easeType = (EaseType)value; break;
			case "looptype": tween.loopType = (LoopType)value; break;
			}
		}
		tweens.Add(tween);
	}

	void Update()
	{
		if (ended) {
			return;
		}
		clock += Time.deltaTime;
		if (clock < delay) {
			return;
		}
		if (!running) {
			Begin();
		}
		float elapsed = clock - delay;
		if (elapsed < time) {
			Apply(elapsed / time);
			return;
		}
		Apply(1);
		if (loopType == LoopType.loop) {
			clock -= time;
		} else {
			End();
		}
	}

	void Begin()
	{
		running = true;
		tweens.RemoveAll(t => t == null);
		foreach (iTween other in tweens.ToArray()) {
			if (other != this && other.running && other.kind == kind && other.gameObject == gameObject) {
				other.End();
			}
		}
		switch (kind) {
		case Kind.Move:
		case Kind.Shake:
			from = transform.position;
			break;
		case Kind.Scale:
		case Kind.Punch:
			from = transform.localScale;
			break;
		case Kind.Rotate:
			from = transform.eulerAngles;
			break;
		case Kind.Color:
			renderers = gameObject.GetComponentsInChildren<Renderer>();
			fromColors = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				fromColors[i] = renderers[i].material.color;
			}
			break;
		}
		to = new Vector3(hasX ? amount.x : from.x, hasY ? amount.y : from.y, hasZ ? amount.z : from.z);
	}

	void Apply(float percent)
	{
		switch (kind) {
		case Kind.Move:
			transform.position = from + (to - from) * Ease(percent);
			break;
		case Kind.Scale:
			transform.localScale = from + (to - from) * Ease(percent);
			break;
		case Kind.Rotate:
			transform.eulerAngles = from + (to - from) * Ease(percent);
			break;
		case Kind.Color:
			float eased = Ease(percent);
			for (int i = 0; i < renderers.Length; i++) {
				Color color = fromColors[i];
				if (hasA) {
					color.a = fromColors[i].a + (alpha - fromColors[i].a) * eased;
				}
				renderers[i].material.color = color;
			}
			break;
		case Kind.Shake:
			if (percent >= 1) {
				transform.position = from;
			} else {
				Vector3 offset = new Vector3(UnityEngine.Random.Range(-amount.x, amount.x),
					UnityEngine.Random.Range(-amount.y, amount.y),
					UnityEngine.Random.Range(-amount.z, amount.z));
				transform.position = from + offset * (1 - percent);
			}
			break;
		case Kind.Punch:
			// Three half swings dying out, back to zero at the end.
			float swing = (float)(Math.Sin(percent * Math.PI * 3) * (1 - percent));
			transform.localScale = from + amount * swing;
			break;
		}
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}

	void End()
	{
		ended = true;
		running = false;
		tweens.Remove(this);
		Destroy(this);
	}

	float Ease(float t)
	{
		switch (easeType) {
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			return 1 - (1 - t) * (1 - t) * (1 - t);
		case EaseType.easeOutQuad:
			return 1 - (1 - t) * (1 - t);
		case EaseType.easeInOutBack: {
			const float s = 1.70158f * 1.525f;
			if (t < 0.5f) {
				float u = 2 * t;
				return 0.5f * u * u * ((s + 1) * u - s);
			}
			float v = 2 * t - 2;
			return 0.5f * (v * v * ((s + 1) * v + s) + 2);
		}
		case EaseType.easeOutBounce:
			if (t < 1 / 2.75f) {
				return 7.5625f * t * t;
			} else if (t < 2 / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			} else if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		case EaseType.easeOutExpo:
			return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		case EaseType.spring:
			// Overshoots and settles on the target.
			return 1 - (float)(Math.Pow(1 - t, 2.2) * Math.Cos(t * Math.PI * 3.5));
		}
		return t;
	}
}
