/*
 * Switches the linked evil enemy into its CatchPlayer state when the player enters this trigger.
 */
using UnityEngine;

public class EvilFist : MonoBehaviour
{
    public EnemyEvilNewest enemyEvilnewest;
	
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			enemyEvilnewest.evilStatus = EnemyEvilNewest.EvilStatus.CatchPlayer;
		}
	}
}
