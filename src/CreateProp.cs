/*
 * Replaces each child marker with a randomly chosen prop at its position.
 */
using UnityEngine;

public class CreateProp : MonoBehaviour {
	public GameObject[] props;
	void Start () {
		for (int i=0; i<transform.childCount; i++) { 
			GameObject prop=Instantiate(props[Random.Range(0,props.Length)])as GameObject;
			prop.transform.position=transform.GetChild(i).position;
			// Destroy takes effect at frame end, so childCount and child indices stay stable
			// during the loop.
			Destroy(transform.GetChild(i).gameObject);
		}
	}
}
