/*
 * Drives a ground enemy that idles at its spawn point, starts chasing the Player-tagged object
 * within 15 units along x, and teleports home past 20 units. FixedUpdate runs this state with
 * facing and ground alignment from Enemy. Collisions and the HurtHit trigger decide whether the
 * player kills it or is hurt, and each kill disables its colliders, removes its rigidbody, scores
 * 30 and starts the flicker-then-destroy coroutine.
 */
using UnityEngine;
using System.Collections;

public class DesertMonster : Enemy
{
	public Animation animation;
	AnimationState idle;
	AnimationState dead;
	AnimationState attack;

	public SkinnedMeshRenderer[] selfRenderer;
	public Collider[] selfCollider;

	Vector3 startPos;
	Player player;

	void Start()
	{
		// SuperStart loads the score prefab that every kill path instantiates, so it has to run
		// before any collision.
		SuperStart();
		SetLayer();
		thisTransform = transform;
		spawnPoint = thisTransform.position;

		target = GameObject.FindWithTag("Player").transform;

		idle = animation["monsterteam idle"];
		dead = animation["monsterteam die"];
		attack = animation["monsterteam attack"];
	
		idle.wrapMode = WrapMode.Loop;
		dead.wrapMode = WrapMode.Clamp;
		attack.wrapMode = WrapMode.Loop;

		PlayMove();
		PlayAttack();

		player = GameObject.FindWithTag("Player").GetComponent<Player>();
	}

	void FixedUpdate()
	{
		if(isDead || player.isDead)
		{
			return;
		}
		if(isChase)
		{
			ChaseMove();
			// The gap between 15 and 20 units stops the state flipping each step: at 17 units a
			// chasing monster keeps chasing and an idle one stays idle.
			if(Mathf.Abs(target.position.x - thisTransform.position.x) > 20f)
			{
				isChase = false;
				thisTransform.position = spawnPoint;
				PlayMove();
			}
		}
		else
		{
			PlayMove();
			if(Mathf.Abs(target.position.x - thisTransform.position.x) < 15f)
			{
				isChase = true;
				PlayAttack();
			}
		}
		LookAtDirection();
		AdjustToGravity();
	}

	void PlayMove()
	{
		animation.CrossFade(idle.name);
	}

	public void PlayDead()
	{
		animation.Play(dead.name);
	}

	void PlayAttack()
	{
		animation.Play(attack.name);
	}


	void OnCollisionEnter(Collision col)
	{
    		if(col.transform.CompareTag("Player"))
		{
			// Either player flag kills the monster at any contact angle, and the early return
			// keeps the same hit from also reaching Injured.
			if(target.GetComponent<Player>().wuding || target.GetComponent<Player>().secondJump)
			{
				isDead = true;
				PlayDead();
				foreach(Collider bodyCollider in selfCollider)
				{
					bodyCollider.enabled = false;
				}
				EmitDeadParticle();
				Destroy(rigidbody);
				target.GetComponent<Player>().KillMonster();
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
				return;
			}
			// A first contact normal more than 120 degrees from the player's up vector counts as a
			// stomp; any other player contact hurts the player.
			if(col.contacts.Length > 0 && Vector3.Angle(col.contacts[0].normal, col.transform.up) > 120f)
			{
				isDead = true;
				target.GetComponent<Player>().KillMonster();
				PlayDead();
				foreach(Collider bodyCollider in selfCollider)
				{
					bodyCollider.enabled = false;
				}
				EmitDeadParticle();					
				Destroy(rigidbody);
				Destroy(collider);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
			}
			else
			{
				target.GetComponent<Player>().Injured();
			}
		}
		else if(col.gameObject.layer != 8)
		{	
			selfDirection = selfDirection * -1f;
		}
	}

	public void setSelfFlikerNO()
	{
		StartCoroutine(setSelfFliker());
	}

	IEnumerator setSelfFliker()
	{
		yield return new WaitForSeconds(dead.length);
		// Even passes hide the meshes and odd passes show them, so the five passes end hidden, 0.5
		// seconds after the death clip ends.
		for(int i = 0; i < 5; i++)
		{
			foreach(SkinnedMeshRenderer meshRenderer in selfRenderer)
			{
				if(i%2 == 0)
				{
					meshRenderer.enabled = false;
				}
				else
				{
					meshRenderer.enabled = true;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("HurtHit"))
		{
			if (target.rigidbody.velocity.y <= -5f)
			{
				isDead = true;
				PlayDead();
				foreach(Collider bodyCollider in selfCollider)
				{
					bodyCollider.enabled = false;
				}
				EmitDeadParticle();
				Destroy(rigidbody);
				target.GetComponent<Player>().KillMonster();
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
			}
		}
	}
}
