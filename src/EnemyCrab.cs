/*
 * Crab enemy that patrols between the edges around its spawn point, or chases the player when
 * isChase is set, and plays the run clip for its direction. Bullets cost one life each. The player
 * kills it by stomping, by the wuding or secondJump flags, or by falling onto it through the
 * HurtHit trigger; any other player contact injures the player. Each death disables the collider,
 * removes the rigidbody, scores 30 and flickers the meshes before destroying the object.
 */
using UnityEngine;
using System.Collections;

public class EnemyCrab : Enemy
{
	public Animation animation;
	AnimationState runLeft;
	AnimationState runRight;
	AnimationState dead;
	public SkinnedMeshRenderer[] selfRenderer;

	void Start()
	{
		SuperStart();
		SetLayer();
		thisTransform = transform;
		spawnPoint = thisTransform.position;
		runLeft = animation["run left"];
		runRight = animation["run right"];
		dead = animation["died"];
		
		runLeft.wrapMode = WrapMode.Loop;
		runRight.wrapMode = WrapMode.Loop;
		dead.wrapMode = WrapMode.Clamp;
		
		runLeft.speed *= 1.2f;
		runRight.speed *= 1.2f;

		target = GameObject.FindWithTag("Player").transform;
	}

	void FixedUpdate()
	{
		if(isDead)
		{
			return;
		}
		if(isChase)
		{
			ChaseMove();
		}
		else
		{
			SimpleMove();
		}
		// Any x other than exactly -1, including zero before the first move, plays the right-hand
		// clip.
		if(selfDirection.x == -1)
			PlayLeft();
		else
			PlayRight();
		LookAtDirection();
		AdjustToGravity();
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.collider.CompareTag("PlayerBullet"))
		{
			lifeCount --;
			// With the default lifeCount of 3, the third bullet hit kills the crab.
			if(lifeCount <= 0)
			{
				isDead = true;
				PlayDead();
				collider.enabled = false;
				EmitDeadParticle();
				Destroy(rigidbody);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
			}
		}
    	else if(col.transform.CompareTag("Player"))
		{	
			if(col.transform.GetComponent<Player>().wuding || col.transform.GetComponent<Player>().secondJump)
			{
				isDead = true;
				PlayDead();
				collider.enabled = false;
				col.transform.GetComponent<Player>().KillMonster();
				EmitDeadParticle();
				Destroy(rigidbody);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
				return;
			}
			if(col.contacts.Length > 0 && Vector3.Angle(col.contacts[0].normal, col.transform.up) > 120f)
			{
				isDead = true;
				col.transform.GetComponent<Player>().KillMonster();
				PlayDead();
				collider.enabled = false;
				EmitDeadParticle();
				Destroy(rigidbody);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
			}
			else
			{
				col.transform.GetComponent<Player>().Injured();
			}
		}
		else if(col.gameObject.layer != 8)
		{
			// Only contact normals within 30 degrees of the other object's up axis, in either
			// direction, reverse the crab, so touching at other angles does not.
			if(Vector3.Angle(col.contacts[0].normal, col.transform.up) > 150f
				|| Vector3.Angle(col.contacts[0].normal, col.transform.up) < 30f)
			{
				selfDirection = selfDirection * -1f;
			}
		}
	}

	public void setSelfFlikerNO()
	{
		StartCoroutine(setSelfFliker());
	}
	
	public void PlayDead()
	{
		animation.Play(dead.name);
	}

	public void PlayLeft()
	{
		animation.CrossFade(runLeft.name);
	}

	public void PlayRight()
	{
		animation.CrossFade(runRight.name);
	}
	
	IEnumerator setSelfFliker()
	{
		yield return new WaitForSeconds(dead.length);
		// Five 0.1-second passes alternate the meshes off and on and end hidden, then the object
		// is destroyed.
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
			// Unlike the collision path, this also needs the player alive, so a dead, falling
			// player cannot score a kill here.
			if (target.rigidbody.velocity.y <= -5f && !target.GetComponent<Player>().isDead)
			{
				isDead = true;
				PlayDead();
				collider.enabled = false;
				target.GetComponent<Player>().KillMonster();
				EmitDeadParticle();
				Destroy(rigidbody);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
			}
		}
	}
}
