using UnityEngine;

/// <summary>
/// On the main camera: when the game pauses the view slowly closes in, timed on the real clock
/// because the pausing menu has set Time.timeScale to 0. RePauseEffect puts the view back and lets
/// the game run again.
/// </summary>
public class CameraPauseEffect : MonoBehaviour
{
	private bool paused = false;
	private float startTime;
	private float duration;
	private float normalZoom;
	
	public void PauseEffect(float time)
	{
		paused = true;
		startTime = Time.realtimeSinceStartup;
		duration = time;
		normalZoom = camera.orthographic ? camera.orthographicSize : camera.fieldOfView;
	}
	
	public void RePauseEffect()
	{
		if (paused)
		{
			SetZoom(normalZoom);
			paused = false;
		}
		Time.timeScale = 1;
	}
	
	void Update()
	{
		if (paused)
		{
			// Closes in by a tenth of the view over the given real time, then holds.
			float t = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / duration);
			SetZoom(normalZoom * Mathf.Lerp(1f, 0.9f, t));
		}
	}
	
	private void SetZoom(float zoom)
	{
		if (camera.orthographic)
		{
			camera.orthographicSize = zoom;
		}
		else
		{
			camera.fieldOfView = zoom;
		}
	}
}
