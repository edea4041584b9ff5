using UnityEngine;

public class ChangeOffset : MonoBehaviour 
{	
	public Material selfMaterial;
	Vector2 offset_self = Vector2.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls the texture upward one unit per second; the offset keeps growing without
		// wrapping.
		offset_self .y += Time.deltaTime;
		selfMaterial.mainTextureOffset = offset_self ;
	}
}
