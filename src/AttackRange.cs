/*
 * Sets the linked robot's attacking flag while a Player-tagged collider is inside this trigger.
 */
using UnityEngine;

public class AttackRange : MonoBehaviour {
	public EnemyRobot enemyRobot;
	
	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player")){
			enemyRobot.attacking = true;		
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.CompareTag("Player")){
			enemyRobot.attacking = false;		
		}
	}
}
