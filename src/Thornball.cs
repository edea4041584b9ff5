/*
 * Runs a spiked ball enemy that replays one attack clip every attackRate seconds, starting at
 * once. It uses attackB when isStatic is set and returns to idle after each attack. A collider on
 * layer 9 injures the player unless the player is wuding, has ironCard or wears the iron cloth. In
 * every case it pushes the player's rigidbody along its character direction.
 */
using UnityEngine;

public class Thornball : MonoBehaviour
{
	public Animation anim;
	public float attackRate = 7.5f;
	
	private AnimationState idle;
	private AnimationState attack;
	private AnimationState die;
	private AnimationState idleB;
	private AnimationState attackB;
	
    private Player player = null;
	
	public bool isStatic = false;
	
	void Start ()
    {
		idle = anim["thornball idle"];
		attack = anim["thornball attack"];
		die = anim["thornball die"];
		
		idleB = anim["thornball idleB"];
		attackB = anim["thornball attackB"];
		
		idle.wrapMode = WrapMode.Loop;
		attack.wrapMode = WrapMode.Once;
		die.wrapMode = WrapMode.ClampForever;
		
		idleB.wrapMode = WrapMode.Loop;
		attackB.wrapMode = WrapMode.Once;
		
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		gameObject.layer = Enemy.enemyLayer;
		
		if (isStatic)
		{
			// Both attack clips queue the plain idle clip after them; idleB is set to loop but is
			// never played here.
			InvokeRepeating("PlayAttackB", 0.0f, attackRate);
		}
		else
		{
			InvokeRepeating("PlayAttack", 0.0f, attackRate);
		}
		
		PlayIdle();
		
	}
	
	void OnDisable()
	{
	}
	
	protected void PlayIdle ()
	{
		anim.Play(idle.name);
	}
	
	protected void PlayAttack()
	{
		anim.CrossFade(attack.name);
		anim.CrossFadeQueued(idle.name);
	}
	
	protected void PlayAttackB()
	{
		anim.CrossFade(attackB.name);
		anim.CrossFadeQueued(idle.name);
	}
	
	protected void PlayDie()
	{
		anim.CrossFade(die.name);
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.layer == 9)
		{
			if (player.wuding || player.ironCard || GameData.GetInstance().GetEquippedCloth() == EquipmentInfo.TYPE_CLOTH_IRONMAN)
			{
				
			}
			else
			{
				player.Injured();
			}
			// AddForce uses its default force mode, so a direction of (1,0,0) adds a force of 100
			// along x for one physics step.
			player.rigidbody.AddForce(player.characterproperty.direction*100);
		}
	}
}
