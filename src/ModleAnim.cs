/*
 * Plays its animation five times faster, grows the object from zero scale, then destroys it after
 * 0.8 seconds.
 */
using UnityEngine;
using System.Collections;

public class ModleAnim : MonoBehaviour {

	void Start () {
		animation["Take 001"].speed*=5;
		StartCoroutine(ModleAnimation());
	}

	private IEnumerator ModleAnimation()
	{
		var startTime=Time.time;
		while(Time.time-startTime<0.8f)
		{
			// The lerp factor is elapsed seconds, so scale reaches only 8 before destruction.
			transform.localScale=Vector3.Lerp(Vector3.zero,new Vector3(10,10,10),Time.time-startTime);
			yield return 0;
		}
		Destroy(gameObject);
	}
}
