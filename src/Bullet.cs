/*
 * Sends a projectile in a straight line toward where the player stood when it spawned. If it hits
 * any non-trigger collider not tagged Robot, it spawns an effect and removes itself, and it
 * injures the player unless the player's wuding flag is set.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public ParticleEmitter particle;
	public Collider colliderself;

	private Transform target;
	private Vector3 direction;
	void Start ()
	{
		target = GameObject.FindWithTag ("Player").transform;
		// The direction is fixed once here, so the bullet never steers after spawning; it lives at
		// most 3 seconds.
		direction = (target.position - transform.position).normalized;
		Invoke ("DestroySelf",3f);
	}
	
	void FixedUpdate ()
	{
		transform.Translate (direction * Time.deltaTime * 20f, Space.World);
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (!col.transform.CompareTag ("Robot") && col.isTrigger == false)
		{
			Instantiate(particle,transform.position,Quaternion.identity);
			Destroy (gameObject);
			
			if (col.CompareTag("Player"))
			{
				if(!col.GetComponent<Player>().wuding)
				{
					col.GetComponent<Player>().Injured();
				}
			}

		}
	}

	void DestroySelf ()
	{
		Destroy (gameObject);
	}
}
