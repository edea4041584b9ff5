/*
 * While a non-trigger BoxCollider stays in this trigger, sets the player's speed to zero, unless
 * the object is tagged Enemy or Gold or sits on layer 16, layer 18 or Enemy.enemyLayer.
 */
using UnityEngine;

public class StopPlayer : MonoBehaviour 
{
	public Player player;
	void Start () 
	{
		
	}
	
	void OnTriggerStay (Collider col) 
	{
		if (!col.GetComponent <BoxCollider>())
			return;
	
		if (!col.GetComponent<BoxCollider>().isTrigger)
		if (	!col.CompareTag ("Enemy") 
			&& col.gameObject.layer != 16 
			&& !col.CompareTag("Gold")
			&& col.gameObject.layer != Enemy.enemyLayer 
			&& col.gameObject.layer != 18
			)
		{
			player.characterproperty.speed = 0f;
		}
	}
}
