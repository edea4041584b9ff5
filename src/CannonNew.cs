/*
 * Launches the player from a cannon in the same sequence as Cannon, but without suit head meshes
 * and with a second side effect in the second stage. Entering the trigger registers this object as
 * the Player's cannonNew and clears its cannon field. PlayJumpIn then plays the jump-in clip,
 * after which the barrel turns over one second to (150,180,0). Once it has turned, Update runs the
 * staged effects while shootPlayer, two thirds into the shoot clip, sends the player along
 * ParabolaFun to endPos; the barrel resets two seconds later.
 */
using UnityEngine;
using System.Collections;

public class CannonNew : MonoBehaviour {
	public Transform endPos;
	public Transform centrePos;
	public Transform centrePoint;
	public Animation cannonAnim;
	public Transform cannonFort;
	public GameObject particleGroup;
	public GameObject firstParticle;
	public GameObject secondParticle;
	public GameObject secondPartcile_1;
	public GameObject secondPartcile_2;
	public GameObject thirdParticle;
	private GameObject firstParticleCopy;
	private GameObject secondParticleCopy;
	private GameObject secondParticle_1Copy;
	private GameObject secondParticle_2Copy;

	public float shootTime=2.5f;

	private AnimationState jumpin;
	private AnimationState shoot;
	private Player player;
	private bool emitParticle=false;
	private int emitNum;


	// Use this for initialization
	void Start () {
		particleGroup.SetActiveRecursively(false);
		jumpin=cannonAnim["jump in"];
		shoot=cannonAnim["shoot"];

		jumpin.wrapMode=WrapMode.Once;
		shoot.wrapMode=WrapMode.Once;

		player=GameObject.FindWithTag("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update () {
		if(emitParticle){
			// Stage 1 creates the second effect and both side copies, plus a third effect that is
			// not tracked. Stage 3 advances as soon as either side copy has been destroyed.
			switch(emitNum){
			case 0:
				firstParticleCopy=Instantiate(firstParticle,firstParticle.transform.position,Quaternion.identity)as GameObject;
				emitNum++;
				break;
			case 1:
				if(firstParticleCopy==null){
					secondParticleCopy=Instantiate(secondParticle,secondParticle.transform.position,Quaternion.identity)as GameObject;
					secondParticle_1Copy=Instantiate(secondPartcile_1,secondPartcile_1.transform.position,Quaternion.identity)as GameObject;
					secondParticle_2Copy=Instantiate(secondPartcile_2,secondPartcile_2.transform.position,Quaternion.identity)as GameObject;
					Instantiate(thirdParticle,thirdParticle.transform.position,Quaternion.identity);
					emitNum++;
				}
				break;
			case 2:{
					if (secondParticleCopy == null) {
						emitNum++;
					}
				}
				break;
			case 3:
				if(secondParticle_1Copy==null||secondParticle_2Copy==null)
					emitNum++;
				break;
			}
		}
	}

	public void PlayJumpIn(){
		cannonAnim.Play(jumpin.name);
		RotateToAngle();
	}

	public void PlayShoot(){
		cannonAnim.Play(shoot.name);
	}


	public void RotateToAngle(){
		StartCoroutine(rotatetoAngle(new Vector3(150,180,0),1f));
	}



	IEnumerator rotatetoAngle(Vector3 eulerAngles,float duration){
		yield return new WaitForSeconds(jumpin.length);
		float startTime =Time.time;
		Vector3 startAngles=cannonFort.localEulerAngles;
		// The extra 0.05 s lets a final frame reach a Lerp fraction of at least 1 (clamped), so
		// the barrel ends exactly at the target.
		while(startTime+duration+0.05f>Time.time){
			cannonFort.localEulerAngles=Vector3.Lerp(startAngles,eulerAngles,(Time.time-startTime)/duration);
			yield return 0;
		}
		emitParticle=true;
		
		PlayShoot();
		// The launch waits two thirds of the shoot clip; a 3 s clip gives 2 s.
		StartCoroutine(shootPlayer(shoot.length/3f*2f));
	}

	void ResetAngle(){
		cannonFort.localEulerAngles=new Vector3(90,180,0);
	}

	IEnumerator shootPlayer(float time){
		yield return new WaitForSeconds(time);
		
		// Physics is re-enabled before the parabola starts, and ResetAngle puts the barrel back to
		// (90,180,0) two seconds later.
		player.rigidbody.isKinematic=false;
		player.HideSelf(true);
		player.ParabolaFun(player.transform,transform.position,centrePos.position,endPos.position,shootTime);
		Invoke("ResetAngle",2f);
		SoundManager.DapaoShoot();
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player")){
			// As Cannon does: the player is handed this cannon and the landing trigger is armed.
			col.GetComponent<Player>().cannon = null;
			col.GetComponent<Player>().cannonNew = this;
			GameObject.Find("ResetPlayerStatusTrigger").GetComponent<ResetPlayerStatus>().isFirst = true;
			col.GetComponent<Player>().cannonPos=centrePoint.position;
			col.GetComponent<Player>().inCannon=true;
		}
	}

	void OnTriggerExit(Collider col){
		if(col.CompareTag("Player")){
			// Only inCannon is cleared on exit; cannonNew and cannonPos remain.
			col.GetComponent<Player>().inCannon=false;
		}
	}
}
