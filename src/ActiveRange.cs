using UnityEngine;

/// <summary>
/// Shows the targets only while the player stays inside this trigger. Leaving hides them all again.
/// </summary>
public class ActiveRange : MonoBehaviour {

	public GameObject[] targets;			   // Array of all the targets to be activated.
	

	private Transform player;				   // Reference to the player
	private Transform thisTransform;           // Cached variable to store the transform of this gameobject.

	void Start () {
		// Initially, make the targets inactive.
		foreach(GameObject target in targets) {
			if (target.transform.parent == null) { 
				target.active = false;
			} else {
				target.active = false;
			}
		}

		// Get a reference to the player's transform component.
		player = GameObject.FindWithTag("Player").transform;
		
		// Cache this transform.
		thisTransform = transform;

		// Put this object on the Default layer.
		gameObject.layer = 0;
	}

	/// <summary>
	/// Only the Player tag counts, so other colliders never switch the targets.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player")){
			foreach(GameObject target in targets){
				target.active = true;
			}
		}
	}

	void OnTriggerExit(Collider col){
		if(col.CompareTag("Player")){
			foreach(GameObject target in targets){
				target.active = false;
			}		
		}
	}
}
