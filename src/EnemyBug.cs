/*
 * Drives a bug enemy whose movement, stun and death hang on three flags: isDead, isAttacked and
 * isChase. Each physics step it either waits out a stun or moves with the base class helpers, then
 * turns and tilts to the ground. Player contacts and the HurtHit trigger share one death sequence:
 * mark dead, credit the player, stop physics, add 30 points and run setSelfFliker, which later
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Patrolling or chasing bug that can be stunned. While isAttacked is set it stops moving for
/// hardStraightTime seconds after attackedtime.
/// </summary>
public class EnemyBug : Enemy
{
	public bool isAttacked;
	/// <summary>
	/// Time.time when the stun began; nothing in this class sets it or isAttacked.
	/// </summary>
	public float attackedtime;

	public Animation animation;
    //动画状态机
	AnimationState move;
	AnimationState dead;
	public SkinnedMeshRenderer[] selfRenderer;
	public Collider selfCollider;
	public ParticleEmitter attackedParticle;

	Player player;
	float hardStraightTime = 1f;

	void Start()
	{
		SuperStart();
		SetLayer();
		thisTransform = transform;
		spawnPoint = thisTransform.position;

		target = GameObject.FindWithTag("Player").transform;
		move = animation["Bug_Move"];
		dead = animation["Bug_Dead"];
	
		move.wrapMode = WrapMode.Loop;
		dead.wrapMode = WrapMode.Clamp;
		// Cached so OnTriggerEnter can check whether the player is dead.
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		PlayMove();
	}

	void FixedUpdate()
	{
		if(isDead || isAttacked)
		{
			// The stun clears itself one second after attackedtime. This also runs while dead, but
			// then the early return still stops all movement.
			if(attackedtime + hardStraightTime < Time.time)
			{
				isAttacked = false;
			}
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
		LookAtDirection();
		AdjustToGravity();
	}

	void FlyAway()
	{
		rigidbody.AddForce(Vector3.right * 5000, ForceMode.Acceleration);
	}

	void PlayMove()
	{
		animation.Play(move.name);
	}

	public void PlayDead()
	{
		animation.Play(dead.name);
	}

	void OnCollisionEnter(Collision col)
	{
    	if(col.transform.CompareTag("Player"))
		{
			if(target.GetComponent<Player>().wuding || target.GetComponent<Player>().secondJump)
			{
				isDead = true;
				target.GetComponent<Player>().KillMonster();
				PlayDead();
				// Disabling the collider and removing the rigidbody stop further hits and movement
				// while the death clip plays.
				selfCollider.enabled = false;
				EmitDeadParticle();
				Destroy(rigidbody);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
				return;
			}
			// A contact angle of 180 degrees counts as a stomp and kills; one of 90 falls through
			// to Injured.
			if(col.contacts.Length > 0 && Vector3.Angle(col.contacts[0].normal, col.transform.up) > 120f)
			{	
				isDead = true;
				target.GetComponent<Player>().KillMonster();
				PlayDead();
				selfCollider.enabled = false;
				EmitDeadParticle();
				Destroy(rigidbody);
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
			// Any other contact outside layer 8 reverses the patrol; SimpleMove resets the
			// direction once the bug is beyond either edge of its range.
			selfDirection = selfDirection * -1f;
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("HurtHit"))
		{
			// The extra isDead check stops a player who died mid-fall from still scoring a kill.
			if(target.rigidbody.velocity.y <= -5f && !player.isDead)
			{
				isDead = true;
				target.GetComponent<Player>().KillMonster();
				PlayDead();
				selfCollider.enabled = false;
				EmitDeadParticle();
				Destroy(rigidbody);
				StartCoroutine(setSelfFliker());
				GameState.enemyScore += 30;
				Instantiate(scorePre, transform.position, Quaternion.identity);
			}
		}
	}
	
	public void setSelfFlikerNO()
	{
		StartCoroutine(setSelfFliker());
	}
	
	IEnumerator setSelfFliker()
	{
    	// After the clip, passes 0 to 4 hide, show, hide, show, hide, 0.1 s apart, so the bug ends
    	// hidden half a second later and is then destroyed.
    	yield return new WaitForSeconds(dead.length);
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
}
