using UnityEngine;

/// <summary>
/// On the object "ResetPlayerStatusTrigger" where a cannon flight lands: the player entering it
/// runs again. A cannon sets isFirst on each launch, so the trigger acts once per flight.
/// </summary>
public class ResetPlayerStatus : MonoBehaviour
{
	public bool isFirst = false;
	
	void OnTriggerEnter(Collider col)
	{
		if (isFirst && col.CompareTag("Player"))
		{
			isFirst = false;
			Player player = col.GetComponent<Player>();
			player.rigidbody.isKinematic = false;
			player.playStatus = Player.PlayerStatus.Run;
			player.isCannoning = false;
			player.anim.PlayNormalRun();
		}
	}
}
