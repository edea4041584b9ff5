/*
 * Runs a rock enemy built on Enemy. While alive and chasing, it calls ChaseMove and plays the walk
 * clip while farther than 8 times its x scale from the player; closer in, it turns its direction
 * or attacks at most once every 5 s. LookAtDirection runs whenever the attack clip is not playing.
 * Player collisions, or a HurtHit trigger while the player falls fast, call MonsterDie, which
 * shrinks the box collider, moves the monster to layer 0 and makes it kinematic. MonsterReborn
 * undoes this.
 */
using UnityEngine;

public class RockMonster : Enemy
{
	//动画
	public Animation anim=null;
	
	private AnimationState attack;
	private AnimationState die;
	private AnimationState reborn;
	private AnimationState walk;

	private float attackTime = 0;
	
	//碰撞盒开闭（箱子形状的碰撞盒尺寸）
	public Vector3 normalColliderSize;
	public Vector3 ColliderCentre;
	public Vector3 dieColliderSize;
	private BoxCollider selfCollider; 
	
	private float dieTime = 0;// 死亡时间>15且远离Player时，复活
	/// <summary>
	/// Awake
	/// </summary>
	void Awake ()
	{
		attack = anim["rockmonster attack"];
		die    = anim["rockmonster die"];    
		reborn = anim["rockmonster reborn"]; 
		walk   = anim["rockmonster walk"];
		
        attack.wrapMode = WrapMode.Once;
		die.wrapMode = WrapMode.ClampForever;
		reborn.wrapMode = WrapMode.Once;
		walk.wrapMode = WrapMode.Loop;
		
		target = GameObject.FindWithTag("Player").transform;
		thisTransform = transform;
		spawnPoint = thisTransform.position;
		//初始动画
		PlayWalk();
		selfCollider = GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// Update
	/// </summary>
	void Update ()
	{
		if (isDead)
		{
			dieTime += Time.deltaTime;
			if (dieTime>15) 
			{
				if (Mathf.Abs(thisTransform.position.x - target.position.x) > 10 )
				{
						MonsterReborn();
						dieTime = 0;
				}
			}
			return;
		}
		
		if(isChase == true)
		{//ai控制，开始移动
			
			// For example, with a localScale.x of 1.5 the chase stops within 12 units.
			if(Mathf.Abs(thisTransform.position.x - target.position.x) > 8*thisTransform.localScale.x)//追逐距离范围
			{
				if (!anim.IsPlaying(attack.name))
				{
					ChaseMove();
					PlayWalk();
				}
			}
			else
			{//ai 撞墙后玩家还在身后，无限撞墙的bug
				// When selfDirection.x equals the sign of the monster's x minus the player's x,
				// the direction is flipped. For example, a monster at 5 and a player at 2 give a
				// sign of +1, so a direction of +1 becomes -1.
				if (Mathf.Sign(thisTransform.position.x - target.position.x)==selfDirection.x)
				{
					selfDirection.x=-selfDirection.x;
				}
				else
				{
					// Attacks only when 5 s have passed since the last attack and trueBody.forward
					// is within 5 degrees of pointing opposite to selfDirection.
					if ((attackTime+5)<Time.time && Vector3.Angle(trueBody.forward, selfDirection)>175)
					{
						attackTime = Time.time;
						PlayAttack();
					}
					else if (!anim.IsPlaying(attack.name))
					{
						PlayWalk();
					}
				}
			}
		}
		if (!anim.IsPlaying(attack.name))
		{
			LookAtDirection();
		}
	}
	
	//播放进攻动画
	protected void PlayAttack ()
	{
		if (!anim.IsPlaying(attack.name))
		{
			anim.CrossFade(attack.name);
			anim.CrossFadeQueued(walk.name);
		}
	}
	
	//播放复活动画
	protected void PlayReborn ()
	{
		anim.Play(reborn.name);
	}
	
	//播放死亡动画
	protected void PlayDie ()
	{
		anim.Play(die.name);
	}
	
	//播放行走动画
	protected void PlayWalk ()
	{
		anim.CrossFade(walk.name);
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (isDead)
		{
			return;
		}
		if (col.transform.CompareTag("Player"))
		{
			// While the player is wuding, the touch kills the monster without calling KillMonster.
			if (target.GetComponent<Player>().wuding)
			{
				MonsterDie();
			}
			else if (col.contacts.Length > 0 && (Vector3.Angle(col.contacts[0].normal, col.transform.up) > 120 || Vector3.Angle(col.contacts[0].normal, col.transform.up) == 0))
			{
				if (!isDead)
				{
					target.GetComponent<Player>().KillMonster();
				}
				MonsterDie();
			}
			else
			{
				target.GetComponent<Player>().Injured();
			}
		}
		else if (col.gameObject.layer != 8)
		{
			selfDirection = selfDirection * -1;
		}
	}
	
	void MonsterReborn()
	{
		selfCollider.size = normalColliderSize;
		selfCollider.center = ColliderCentre;
		gameObject.layer = enemyLayer;
		isDead = false;
		rigidbody.isKinematic = false;
		PlayReborn();
	}
	
	void MonsterDie()
	{
		// The death box is centred at y 1.6; MonsterReborn restores the size and centre set in the
		// public fields.
		selfCollider.size = dieColliderSize;
		selfCollider.center =  new Vector3(0,1.6f,0);
		// Layer 0 takes the monster off enemyLayer until MonsterReborn puts it back.
		gameObject.layer = 0;
		isDead = true;
		rigidbody.isKinematic = true;
		PlayDie();
	}
	
	void OnTriggerEnter (Collider col)
	{
    	if (col.CompareTag("HurtHit") && !isDead)
		{
    		if (target.rigidbody.velocity.y <= -5)
    		{
	        	target.GetComponent<Player>().KillMonster();
				MonsterDie();
			}
		}
	}
}
