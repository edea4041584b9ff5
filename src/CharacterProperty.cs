using System;
using UnityEngine;

/// <summary>
/// Tuning values are stored per character and edited in the inspector.
/// </summary>
[Serializable]
public class CharacterProperty
{
	// velocity of idle player before character running
	public float speed = 10.0f;
	
	// max height of jump speed is
	public float highestHeight = 100;
	
	// lowest pos of character can be 
	public float deadLine = -10;
	
	// rate of roating speed wehn change direction on air
	public float rotSpeed = 25.0f;
	
	// jump speed
	public float jumpSpeed = 8.0f;
	
	// normal moving speed on ground
	public Vector3 moveDirection = Vector3.zero;
	
	// gravity speed on air
	public float extraGrivaty = 20.0f;
	
	// max moving speed on ground
	public float normalMaxspeed = 12f;
	
	// extra speed when game advanced
	public float extraSpeed = 0;
	
	// count of jumping on air
	public float extraJump =0;
		
	/// <summary>
	/// The number of jumps taken so far in the air.
	/// </summary>
	public int jumpCount = 0;
	
	public float flySpeed;
	
	public float flyupSpeed;
	
	public Transform shootPos;
	
	// direction that character facing to
	public Vector3 direction;
	
	//verocity on z axis
	public float playerZaxis = 0 ;
}
