// Stand-in for the small MiniItween tween helper the game ships beside iTween (not the vendor's
// code): moves an object's localPosition or fades its renderer.material.color, linearly, on REAL
// time (Time.realtimeSinceStartup), so the pause menus animate while Time.timeScale is 0. The
// component removes itself when done.
using UnityEngine;

public struct V4
{
	public float x;
	public float y;
	public float z;
	public float a;

	public V4(float x, float y, float z, float a)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.a = a;
	}
}

public class MiniItween : MonoBehaviour
{
	bool isColor;
	Vector3 fromPosition;
	Vector3 toPosition;
	Color fromColor;
	Color toColor;
	float time;
	float delay;
	float clock;	// real time since the call
	float lastReal;
	bool running;

	public static MiniItween MoveTo(GameObject target, Vector3 localPosition, float time, float delay)
	{
		MiniItween tween = Launch(target, time, delay);
		tween.toPosition = localPosition;
		return tween;
	}

	public static MiniItween ColorTo(GameObject target, V4 v4, float time)
	{
		MiniItween tween = Launch(target, time, 0);
		tween.isColor = true;
		tween.toColor = new Color(v4.x, v4.y, v4.z, v4.a);
		return tween;
	}

	static MiniItween Launch(GameObject target, float time, float delay)
	{
		MiniItween tween = target.AddComponent<MiniItween>();
		tween.time = time;
		tween.delay = delay;
		tween.lastReal = Time.realtimeSinceStartup;
		return tween;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		clock += now - lastReal;
		lastReal = now;
		if (clock < delay) {
			return;
		}
		if (!running) {
			running = true;
			if (isColor) {
				fromColor = renderer.material.color;
			} else {
				fromPosition = transform.localPosition;
			}
		}
		float percent = time > 0 ? Mathf.Clamp01((clock - delay) / time) : 1;
		if (isColor) {
			renderer.material.color = Color.Lerp(fromColor, toColor, percent);
		} else {
			transform.localPosition = Vector3.Lerp(fromPosition, toPosition, percent);
		}
		if (percent >= 1) {
			Destroy(this);
		}
	}
}
