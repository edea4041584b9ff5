/*
 * A Player-tagged collider entering sets the linked enemy's Attack flag, then calls PlayBomb.
 */
using UnityEngine;

public class BombRange : MonoBehaviour {
	public EnemyDaodan enemyDaodan;

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player")){
			enemyDaodan.Attack = true;
			enemyDaodan.PlayBomb();
		}

	}


}
