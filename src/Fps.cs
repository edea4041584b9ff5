/*
 * Shows frames per second in a red TextMesh, refreshed about every half second, or destroys its
 * own object when GameState.bShowFPS is off.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{
	const float KUpdateInterval = 0.5f;
	double lastInterval;
	int frames = 0;
	float fps;//每秒帧数	
	TextMesh label;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() 
	{
		if(GameState.bShowFPS)
		{
			label = (TextMesh)this.GetComponent(typeof(TextMesh));
		    label.renderer.material.color = Color.red;
			label.text = string.Empty;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	// Use this for initialization
	void Start () 
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	// Update is called once per frame
	void Update () 
	{
		if(GameState.bShowFPS)
		{
			++frames;
			double timeNow = Time.realtimeSinceStartup;
			if (timeNow > lastInterval + KUpdateInterval)
			{
				// Divides the frames counted since the last refresh by the real time elapsed; for
				// example, 31 frames over 0.52 s displays 59.62.
				fps = (float)(frames / (timeNow - lastInterval));
				frames = 0;
				lastInterval = timeNow;
				label.text = fps.ToString("f2");
			}
		}
	}
}
