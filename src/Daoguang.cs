/*
 * Moves along direction in world space, hurts the player on contact, and destroys itself after
 * three seconds.
 */
using UnityEngine;

public class Daoguang : MonoBehaviour {
	public Vector3 direction;
	public float speed;

	private Player player;
	
	void Start () {
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		Invoke("DestroySelf", 3.0f);
	}

	void Update () {
		// The factor 50 means a unit direction at speed 1 covers 50 units per second.
		transform.Translate(direction * speed * Time.deltaTime * 50, Space.World);
	}

	void OnTriggerEnter(Collider col){
		// There is no hit while the player's wuding flag is set.
		if (col.CompareTag("Player")&&!player.wuding){
			col.GetComponent<Player>().CreateStar();
			col.GetComponent<Player>().Injured();
		}


	}

	void DestroySelf(){
		Destroy(gameObject);
	}

}
