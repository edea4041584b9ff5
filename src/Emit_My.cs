/*
 * Every `time` seconds, puts the mesh back at its starting local position and tint and gives it a
 * random turn about y. Between resets it fades toward clear and drifts along world x at one unit
 * per second.
 */
using UnityEngine;

public class Emit_My : MonoBehaviour {
	public float time;
	float lastResetTime = 0;
	Vector3 startPosition;
	Color startColor;
	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
		startColor = transform.GetComponent<SkinnedMeshRenderer>().material.GetColor("_TintColor");
	}
	
	// Update is called once per frame
	void Update () {
		if(lastResetTime < Time.time - time)
		{
			lastResetTime = Time.time;
			transform.GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor",startColor);
			transform.localPosition = startPosition;
			transform.localRotation = Quaternion.Euler(new Vector3(0,Random.Range(0,360),270));
		}
		// A factor of deltaTime*3 removes about 5% of the remaining tint per frame at 60 fps.
		transform.GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor",Color.Lerp(transform.GetComponent<SkinnedMeshRenderer>().material.GetColor("_TintColor"),Color.clear,Time.deltaTime * 3));
		transform.position += new Vector3(Time.deltaTime,0,0);
	}
}
