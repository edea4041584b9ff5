/*
 * Enemy that idles until Attack is set, then moves along selfDirection.x with a speed that grows
 * every physics step. PlayBomb plays the explosion clip and, near its end, plays a sound, spawns a
 * particle emitter and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EnemyDaodan : Enemy
{
	public Animation animation;
	AnimationState idle;
	AnimationState bomb;
	public ParticleEmitter particle;
	public bool Attack;

	void Start ()
	{
		SetLayer();
		idle = animation["idle"];
		bomb = animation["Bomb"];
		
		idle.wrapMode = WrapMode.Loop;
		bomb.wrapMode = WrapMode.Clamp;
		
		PlayIdle();
	}

	void FixedUpdate ()
	{
		if(Attack)
		{
			// Speed grows by 5 per second of attack, so after 2 seconds it is 10 above its
			// starting value.
			speed += Time.deltaTime * 5f;
			BombMove();
		}
	}

	void BombMove()
	{
		Vector3 vel = rigidbody .velocity;
		vel.x = selfDirection.x * speed;
		rigidbody .velocity = vel;
	}

	void PlayIdle()
	{
		animation.Play(idle.name);
	}

	public void PlayBomb ()
	{
		animation.Play(bomb.name);
		StartCoroutine(BombParticle(bomb.length));
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.transform.CompareTag("Player"))
		{
			if(col.contacts.Length > 0 && Vector3.Angle(col.contacts[0].normal, col.transform.up) > 135f)
			{
				isDead = true;
				col.transform.GetComponent<Player>().KillMonster();
				collider.enabled = false;
			}
			else
			{
				col.transform.GetComponent<Player>().Injured();
			}
		}
	}

	IEnumerator BombParticle(float time)
	{
		// Fires at nine tenths of the clip, 0.9 seconds into a one-second clip.
		yield return new WaitForSeconds(time*9f/10f);
		SoundManager.PlaySound("bomb");
		Instantiate(particle, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
