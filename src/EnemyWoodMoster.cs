/*
 * Runs a stationary tree enemy. Start caches its animation clips and the player. Update picks a
 * ground-shaking attack or a close attack from how far the monster stands to the right of the
 * player. The collision and trigger handlers decide whether a touch from the player kills the
 * monster or hurts the player. Each kill path sets isDead, awards 30 points, spawns the score
 * prefab, disables the body colliders and starts setSelfFliker, which waits out the death clip,
 * blinks the renderers and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class EnemyWoodMoster : MonoBehaviour
{
	public Animation anim = null;
	public Collider[] selfCol = null;
	public SkinnedMeshRenderer[] selfRenderer = null;
	
	private AnimationState idle;
	private AnimationState attack1;
	private AnimationState attack2;
	private AnimationState attack3;
	private AnimationState die;
	
	private Transform thisTransform;
	private Player player = null;
	private bool isDead = false;
	
	private float lastAttackTime;
	/// <summary>
	/// Minimum seconds between two attacks, for both attack kinds. lastAttackTime starts at 0, so
	/// the first attack can fire once Time.time passes 4.5.
	/// </summary>
	private float attackRate = 4.5f;
	
	private Player target= null;
	
	private GameObject scorePre;
	
	void Start ()
	{
		scorePre = Resources.Load("ScorePre_30") as GameObject;
		
		idle = anim["treemonster idle"];
		attack1 = anim["treemonster attack1"];
		attack2 = anim["treemonster attack2"];
		attack3 = anim["treemonster attack3"];
		die = anim["treemonster die"];
		
		// Idle loops and is queued after each attack. The die clip clamps forever, so the body
		// holds its last frame while setSelfFliker waits die.length.
		idle.wrapMode = WrapMode.Loop;
		attack1.wrapMode = WrapMode.Once;
		attack2.wrapMode = WrapMode.Once;
		attack3.wrapMode = WrapMode.Once;
		die.wrapMode = WrapMode.ClampForever;
		
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		thisTransform = transform;
		gameObject.layer = Enemy.enemyLayer;
		PlayIdle();
		target = GameObject.FindWithTag("Player").GetComponent<Player>();
		
	}
	
    protected void PlayIdle ()
	{
		anim.Play(idle.name);
	}
	
	protected void PlayDead ()
	{
		anim.Play(die.name);
	}
	
	protected void PlayAttack2 ()
	{
		if (!anim.IsPlaying(attack2.name))
		{
			anim.CrossFade(attack2.name);
			anim.CrossFadeQueued(idle.name);
			
			// Deactivates the whole monster when it is more than 30 units from the player on x,
			// checked at the moment a close attack starts.
			if (Mathf.Abs(transform.position.x - player.transform.position.x) > 30)
			{
				gameObject.active = false;
			}
		}
	}
	
	protected void PlayAttack3 ()
	{
		anim.CrossFade(attack3.name);
		anim.CrossFadeQueued(idle.name);
		
		// The shake and its damage arrive halfway through the attack3 clip, through ShakeLand.
		Invoke("ShakeLand", attack3.length * 0.5f);
	}
	void OnCollisionEnter(Collision col)
	{
		// On layer 9 there are three outcomes. A player that is wuding or on its second jump kills
		// the monster outright. A first contact normal more than 120 degrees from the other
		// object's up vector also kills it. Any other touch injures the player.
		if(col.gameObject.layer == 9)
		{
			if (player.wuding || player.secondJump)
			{
				isDead = true;
				player.KillMonster();
				PlayDead();
				setSelfFlikerNO();
				GameState.enemyScore+=30;
				Instantiate(scorePre,transform.position,Quaternion.identity);
				
				foreach (Collider bodyCollider in selfCol)
				{
					bodyCollider.enabled = false;
				}
				// This path only turns gravity off, so Update keeps clamping upward velocity. The
				// next branch makes the body kinematic instead, which makes Update return without
				// touching velocity.
				rigidbody.useGravity = false;
			}
			else if (col.contacts.Length > 0 && Vector3.Angle(col.contacts[0].normal, col.transform.up) > 120)
			{
				isDead = true;
				player.KillMonster();
				PlayDead();
				setSelfFlikerNO();
				GameState.enemyScore+=30;
				Instantiate(scorePre,transform.position,Quaternion.identity);
				
				foreach (Collider bodyCollider in selfCol)
				{
					bodyCollider.enabled = false;
				}
				rigidbody.isKinematic =true;
			}
			else
			{
				player.Injured();
			}
		}
	}
	
	void Update ()
	{
		// While dead and still simulated, upward velocity is cut to zero each frame. For example,
		// a y velocity of 3 becomes 0, while -2 is left unchanged.
		if (isDead && !rigidbody.isKinematic)
		{
			Vector3 vel = rigidbody.velocity;
			vel.y = Mathf.Clamp(vel.y, float.NegativeInfinity, 0);
			rigidbody.velocity = vel;
			return;
		}
		if (isDead)
			return;
		
		// dx is the monster's x minus the player's. If 10 < dx < 20, for example 15, attack3 runs.
		// If 0 < dx < 10, attack2 runs. A dx of exactly 10, of 0 or less, or of 20 or more
		// triggers nothing.
		if ((thisTransform.position.x - player.transform.position.x) < 20 &&
			(thisTransform.position.x - player.transform.position.x) > 10)
		{
			if (lastAttackTime + attackRate < Time.time)
			{
				PlayAttack3();
				lastAttackTime = Time.time;
			}
		}
		else if ((thisTransform.position.x - player.transform.position.x) < 10 &&
				(thisTransform.position.x - player.transform.position.x) > 0)
		{
			if (lastAttackTime + attackRate < Time.time)
			{
				PlayAttack2();
				lastAttackTime = Time.time;
			}
		}
	}

	void ShakeLand ()
	{
		// The shake only hurts a player who is on the ground and not wuding; the camera shakes
		// either way.
		if (player.isGrounded() && !player.wuding)
		{
			player.Injured();
		}
		
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x", 2, "y", 2, "time", 0.5f, "delay", 0));
	}
	
	public void setSelfFlikerNO()
	{
		StartCoroutine(setSelfFliker());
	}
	
	/// <summary>
	/// Five passes turn the renderers off, on, off, on, off, 0.1 s apart, so they end hidden before
	/// the object is destroyed.
	/// </summary>
	IEnumerator setSelfFliker()
	{
		yield return new WaitForSeconds(die.length);
		
		for (int i=0; i<5; i++)
		{
			foreach (SkinnedMeshRenderer meshRenderer in selfRenderer)
			{
				if (i % 2 == 0)
				{
					meshRenderer.enabled = false;
				}
				else
				{
					meshRenderer.enabled = true;
				}
			}
			yield return new WaitForSeconds(.1f);
		}
		Destroy(gameObject);
	}
	void OnTriggerEnter (Collider col)
	{
		if (col.CompareTag("HurtHit"))
		{
    		// Kills only when the player is falling at 5 units per second or faster and is not
    		// dead. target and player both come from the Player-tagged object found in Start.
    		if (target.rigidbody.velocity.y <= -5 && !player.isDead)
    		{
				isDead = true;
				player.KillMonster();
				PlayDead();
				GameState.enemyScore+=30;
				Instantiate(scorePre,transform.position,Quaternion.identity);
				
				setSelfFlikerNO();
				foreach (Collider bodyCollider in selfCol)
				{
					bodyCollider.enabled = false;
				}
				rigidbody.useGravity =false;
			}
		}
	}
}
