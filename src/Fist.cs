/*
 * Injures the Player component of any Player-tagged collider entering this trigger.
 */
using UnityEngine;

public class Fist : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	void OnTriggerEnter (Collider col)
	{
	    if (col.CompareTag("Player"))
		{
		    col.GetComponent<Player>().Injured();
		}
	}
}
