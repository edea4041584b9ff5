/*
 * While the player's Magneting flag is set, passes each gold or pinenut collider inside this
 * trigger to its Coin's MoveToPlayer2, targeting this transform, on entry and every stay.
 */
using UnityEngine;

public class MagnetTrigger : MonoBehaviour {
    private Player player;
	private void Start() {
	    player = GameObject.FindWithTag("Player").GetComponent<Player>();
	}
	
	private void OnTriggerStay(Collider col) {
	    if(!player.Magneting)
	        return;
        if(col.CompareTag("Gold") || col.CompareTag("Pinenut")) 
            col.GetComponent<Coin>().MoveToPlayer2(this.transform);
	}
	private void OnTriggerEnter(Collider col) {
	    if(!player.Magneting)
	        return;
        if(col.CompareTag("Gold") || col.CompareTag("Pinenut")) 
            col.GetComponent<Coin>().MoveToPlayer2(this.transform);
	}
}
