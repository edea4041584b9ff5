/*
 * Provides the physics building blocks for a Rigidbody character. SetWheel swaps the wheel
 * transforms for suspension WheelColliders that isGrounded later polls, and the move, fly and jump
 * methods each write the Rigidbody velocity from the shared characterproperty values.
 * RotateToDirection starts a timed turn coroutine whenever the sign of speed disagrees with the
 * stored facing, and ProbeLand casts two short rays to nudge playerZaxis. The class has no Update
 * of its own, so derived classes decide when these run; SetWheel must come before isGrounded or
 * any move that depends on it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class Character : MonoBehaviour
{
	#region property
	
	
	[HideInInspector]
	public Vector3 platformSpeed;
	
	public CharacterProperty characterproperty;
	
	protected WheelCollider[] wheelList;
	
	public Transform[] wheels;
	
	public Transform centreofMass;

    public Transform[] probePoint;
	
	/// <summary>
	/// Time of the last jump request, set from outside; Jump only acts within rateTime, 0.15 s, of
	/// it.
	/// </summary>
	public float lastTime = 0.0f;
	
	protected float rateTime = 0.15f;
	
	protected Quaternion alignCorrection ;
		
	protected Quaternion transformQuaternion ;

    public Vector3 forwardVector;
	
	#endregion
	
	#region set physic
	
	protected void SetWheel()
	{
		// Each wheel mesh is replaced by a new WheelCollider object with the same parent and
		// position, turned a further 90 degrees in yaw. Its radius is half the renderer's bounds
		// height, e.g. 0.6 tall gives 0.3, and the mesh object is then destroyed.
		wheelList = new WheelCollider[wheels.Length];
		
		for(int i = 0; i <  wheels.Length;i++)
		{
			
			GameObject childWheel = new GameObject();
			
			childWheel.layer = 14;
			
			childWheel.name = "wheel" + i;
			
			childWheel.transform.parent = wheels[i].parent ; 
			
			childWheel.transform.position = wheels[i].position;
			
			childWheel.transform.localRotation = Quaternion.Euler(wheels[i].localRotation.eulerAngles.x, wheels[i].localRotation.eulerAngles.y + 90f,wheels[i].localRotation.eulerAngles.z);
			
			childWheel.AddComponent<WheelCollider>();
			
			childWheel.GetComponent<WheelCollider>().radius = wheels[i].renderer.bounds.size.y/2 ;
			
			childWheel.GetComponent<WheelCollider>().suspensionDistance = 0.5f ;

			wheelList[i] = childWheel.GetComponent<WheelCollider>();
			
			JointSpring spring;
			
			spring = new JointSpring();
			
			spring.spring = 10;
			
			spring.damper = 50;
			
			wheelList[i].suspensionSpring = spring;
			
			GameObject.Destroy(wheels[i].gameObject);
			
		}
		
		// The new wheels are on layer 14, so they never collide with layer 13 objects.
		Physics.IgnoreLayerCollision(13,14,true);
	}
	
	protected void SetCentreOfMass()
	{
		// localPosition matches the rigidbody's local frame only when centreofMass is a direct
		// child of it.
		rigidbody.centerOfMass = centreofMass.localPosition;
		
		rigidbody.angularDrag = 0.05f;
		
	}
	
	public void LockedAxis()
	{
		// Freezes Z position and every rotation axis.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ |RigidbodyConstraints.FreezeRotation;
	
	}
	
	/// <summary>
	/// Frees only rotation about Z, letting the body tilt within its plane while its Z position
	/// stays fixed.
	/// </summary>
	public void UnLockedAxis()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX |RigidbodyConstraints.FreezeRotationY| RigidbodyConstraints.FreezePositionZ;
	
	}
	
	#endregion
	
	#region common method
	
	/// <summary>
	/// True if any wheel touches ground; an empty wheel list gives false, and the null list before
	/// SetWheel throws.
	/// </summary>
	public bool isGrounded()
	{
		bool isground = false;
		
		foreach(WheelCollider wheel in wheelList)
		{
			
			isground = wheel.isGrounded || isground;
		}
		
		return isground;
	}
	
	protected void NormalMove()
	{
		
		// AddForce only stores force for the next physics step, so writing the saved velocity back
		// does not cancel the extra 900 downward pull.
		if(!isGrounded())
		{
		    characterproperty.moveDirection = this.rigidbody.velocity;
		
		    rigidbody.AddForce(-Vector3.up*900f);
		
		    rigidbody.velocity = characterproperty.moveDirection;
		}
		
		Vector3 v = rigidbody.velocity;
		
		// Horizontal speed is overwritten on each call, e.g. speed 10 plus extraSpeed 2 gives 12;
		// the translation then adds a moving platform's velocity.
		v.x =  characterproperty.speed + characterproperty.extraSpeed;
		
		rigidbody.velocity = v;
		transform.Translate(platformSpeed * Time.deltaTime,Space.World);
		
	}
	
	bool isTurning = false;

    protected void RotateToDirection()
    {
        // A zero speed keeps the current facing. Direction is set before the coroutine because
        // RotateSelf reads it for the turn angle, and isTurning blocks a second turn partway
        // through.
        if (characterproperty.speed > 0 && characterproperty.direction.x != 1 && !isTurning)
        {
            characterproperty.direction = new Vector3(1, 0, 0);

            StartCoroutine(turnRight());
        }
        else if (characterproperty.speed < 0 && characterproperty.direction.x != -1 && !isTurning)
        {
            characterproperty.direction = new Vector3(-1, 0, 0);

            StartCoroutine(turnLeft());
        }
    }

    protected void SpecialMove()
    {
        Vector3 localVelocity = transform.InverseTransformDirection(this.rigidbody.velocity);

        // Uses magnitudes only: speed -10 and extraSpeed 2 still give 12 along local x, because
        // the facing rotation supplies the sign.
        localVelocity.x = Mathf.Abs(characterproperty.speed) + Mathf.Abs(characterproperty.extraSpeed);

        this.rigidbody.velocity = transform.TransformDirection(localVelocity);

        if (!isGrounded())
        {
            characterproperty.moveDirection = this.rigidbody.velocity;

            // Extra gravity in the air, e.g. 20 × 0.02 s lowers vertical velocity by 0.4 per call.
            characterproperty.moveDirection.y -= Time.deltaTime * characterproperty.extraGrivaty;

            this.rigidbody.velocity = characterproperty.moveDirection;
        }
    }
	
	protected void AddDownForce()
	{	
		rigidbody.AddForce(-transform.up*1500f);
	}

	protected void Fly()
	{
		Vector3 v = rigidbody.velocity;
		
		v.x = characterproperty.flySpeed;
		
		// Eases vertical speed toward -flyupSpeed by a fraction dt × 3.5 per call, e.g. v.y 0,
		// flyupSpeed 2 and dt 0.02 give -0.14; FlyUp instead eases upward toward three times
		// flyupSpeed.
		v.y = Mathf.Lerp(v.y,-characterproperty.flyupSpeed,Time.deltaTime*3.5f);

		rigidbody.velocity = v;
	}

	protected void FlyUp()
	{
		
		Vector3 v = rigidbody.velocity;
		
		v.y = Mathf.Lerp(v.y,3.0f* characterproperty.flyupSpeed,Time.deltaTime*3.5f);
		
		rigidbody.velocity = v;
		
	}
	
	protected void Jump()
	{
		// Jumps only within rateTime of lastTime: with lastTime 10.0, a call at 10.1 sets
		// jumpSpeed and a call at 10.2 does nothing. ExtraJump below has no such window.
		if(lastTime + rateTime < Time.time)
		{
			return ;
		}
		
		Vector3 v = rigidbody.velocity;
		
		v.y = characterproperty.jumpSpeed;
		
		rigidbody.velocity = v;
	}
	
	protected void ExtraJump()
	{
		Vector3 v = rigidbody.velocity;
		
		v.y = characterproperty.jumpSpeed;
		
		rigidbody.velocity = v;
	}
	
	IEnumerator turnLeft()
	{
		isTurning = true;
		
		float startTime = Time.time;
		
		Quaternion targetRotation = RotateSelf();
		
		Quaternion startRotation = transform.rotation;

	    // The turn runs for 0.25 s, but t reaches 1 at 0.2 s; Quaternion.Lerp clamps t, so the
	    // last frames hold the target before the Y angle is snapped to 175.
	    while (startTime + 0.25f > Time.time)
	    {
	        transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - startTime) / 0.2f);

	        yield return 0;
	    }
		
		Vector3 nowAngle = transform.eulerAngles;
		
		nowAngle.y = 175f;
		
		transform.eulerAngles = nowAngle;
		
		isTurning = false;
	}


    IEnumerator turnRight()
    {
        isTurning = true;

        float startTime = Time.time;

        Quaternion targetRotation = RotateSelf();

        Quaternion startRotation = transform.rotation;

        while (startTime > Time.time - 0.25f)
        {
            transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - startTime) / 0.2f);

            yield return 0;
        }

        Vector3 nowAngle = transform.eulerAngles;

        nowAngle.y = 0;

        transform.eulerAngles = nowAngle;

        isTurning = false;
    }
	
	Quaternion RotateSelf()
	{
		Quaternion rot;
		
		Vector3 axis = transform.up;
		
		// The angle is -175° when facing +x and +175° when facing -x, applied about the body's up
		// axis on top of its current rotation.
		rot = Quaternion.AngleAxis(-characterproperty.direction.x*175f,axis);
		
		return rot * transform.rotation;
		
	}
	protected void ResetRotation()
	{
		// Any direction other than exactly +1, zero included, eases toward the 175° facing.
		if(characterproperty.direction.x == 1)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.identity ,Time.deltaTime * 10f);
		}else
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0,175f,0),Time.deltaTime * 10f);
		}
	}
	
	#endregion
	
	protected void ProbeLand(){
		
		// Needs at least two probePoints; each ray reaches 1 unit below its point.
		Ray ray = new Ray(this.probePoint[0].position,-transform.up);
		
		Ray ray2 = new Ray(this.probePoint[1].position,-transform.up);

		bool firstProbeHit = false;
		
		bool secondProbeHit = false;
		
		RaycastHit hit ;
		
		RaycastHit hit2 ;
		
		if(Physics.Raycast(ray,out hit,1f)){
			
			Debug.DrawLine(probePoint[0].position,hit.point,Color.black);

		    firstProbeHit = true;
			
		}
		
		if(Physics.Raycast(ray2,out hit2,1f)){
			
			Debug.DrawLine(probePoint[1].position,hit2.point,Color.black);
			
			secondProbeHit = true;
			
		}
		
		// playerZaxis shifts only when exactly one probe finds ground, by 35 × dt times the sign
		// of speed (0.7 at dt 0.02), in opposite directions for the two cases; Mathf.Sign(0) is 1.
		if(firstProbeHit&& !secondProbeHit)
		{
				
        	characterproperty.playerZaxis -= Time.deltaTime * 35f* Mathf.Sign(characterproperty.speed);
			
		}

        if (!firstProbeHit && secondProbeHit)
		{
			
			characterproperty.playerZaxis += Time.deltaTime * 35f* Mathf.Sign(characterproperty.speed);
			
    	}
   
    }
}
