/*
 * Launches the player from a cannon. Entering the trigger hands the Player this cannon and its
 * centre point, and PlayJumpIn, given a suit type, shows that suit's head meshes, plays the
 * jump-in clip and starts rotatetoAngle. When the clip ends, the barrel swings over one second.
 * Then emitParticle starts the staged effects in Update, and shootPlayer, two thirds into the
 * shoot clip, frees the player's rigidbody and sends it along a parabola to endPos. Two seconds
 * after launch the barrel snaps back to its resting angle.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour {
	public Transform endPos;
	public Transform centrePos;
	public Transform centrePoint;
	public Animation cannonAnim;
	public Transform cannonFort;
	public GameObject particleGroup;
	public GameObject firstParticle;
	public GameObject secondParticle;
	public GameObject secondPartcile_1;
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

	//change player suit
	public SkinnedMeshRenderer[] playerHead;
	private int playerSuitIndex;

	void Awake(){
	}

	// Use this for initialization
	void Start () {
		particleGroup.SetActiveRecursively(false);
		jumpin=cannonAnim["jump in"];
		shoot=cannonAnim["shoot"];

		jumpin.wrapMode=WrapMode.Once;
		shoot.wrapMode=WrapMode.Once;

		player=GameObject.FindWithTag("Player").GetComponent<Player>();

		// All head meshes start hidden, and PlayJumpIn enables only the ones for the chosen suit.
		for (int i=0;i<playerHead.Length;i++){
			playerHead[i].enabled=false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(emitParticle){
			// Stages: 0 spawns the first effect; 1 waits until that copy is destroyed (a destroyed
			// Unity object compares equal to null), then spawns the second set; 2 waits for
			// secondParticleCopy to go; 3 advances once either tracked side copy is null. From 4
			// on, no case matches and Update does nothing.
			switch(emitNum){
			case 0:
				firstParticleCopy=Instantiate(firstParticle,firstParticle.transform.position,Quaternion.identity)as GameObject;
				emitNum++;
				break;
			case 1:
				if(firstParticleCopy==null){
					secondParticleCopy=Instantiate(secondParticle,secondParticle.transform.position,Quaternion.identity)as GameObject;
					secondParticle_1Copy=Instantiate(secondPartcile_1,secondPartcile_1.transform.position,Quaternion.identity)as GameObject;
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

	public void PlayJumpIn(int playerSuitIndex){
		// Normal shows head 0, clown shows 1 and 2, cowboy shows 1 and 3, and ironman shows 4, so
		// playerHead needs at least five entries. Any other value enables no head but still plays
		// the jump.
		if (playerSuitIndex == EquipmentInfo.TYPE_CLOTH_NORAML) {
			playerHead [0].enabled = true;
		} else if (playerSuitIndex == EquipmentInfo.TYPE_CLOTH_CLOWN) {
			playerHead [1].enabled = true;
			playerHead [2].enabled = true;
		}
		else if (playerSuitIndex == EquipmentInfo.TYPE_CLOTH_COWBOY) {
			playerHead [1].enabled = true;
			playerHead [3].enabled = true;
		}
		else if (playerSuitIndex == EquipmentInfo.TYPE_CLOTH_IRONMAN) {
			playerHead [4].enabled = true;
		}
		
		// The clip and the rotation start in the same frame; the coroutine itself waits out the
		// clip length before turning the barrel.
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
		// The loop runs 0.05 s past duration so a final frame gets a fraction of 1 or more, which
		// Lerp clamps. For example, with duration 1, at 1.03 s the fraction is 1.03, clamped to 1,
		// and the barrel lands exactly on the target angles.
		while(startTime+duration+0.05f>Time.time){
			cannonFort.localEulerAngles=Vector3.Lerp(startAngles,eulerAngles,(Time.time-startTime)/duration);
			yield return 0;
		}
		emitParticle=true;

		PlayShoot();
		// The player is fired two thirds into the shoot clip; a 1.5 s clip gives a 1 s delay.
		StartCoroutine(shootPlayer(shoot.length/3f*2f));
	}

	void ResetAngle(){
		cannonFort.localEulerAngles=new Vector3(90,180,0);
	}

	IEnumerator shootPlayer(float time){
		yield return new WaitForSeconds(time);

		// The rigidbody is made non-kinematic before ParabolaFun, which receives the cannon's
		// position, centrePos, endPos and shootTime (2.5 s by default).
		player.rigidbody.isKinematic=false;
		player.HideSelf(true);
		player.ParabolaFun(player.transform,transform.position,centrePos.position,endPos.position,shootTime);
		Invoke("ResetAngle",2f);
		SoundManager.DapaoShoot();
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player")){
			col.GetComponent<Player>().cannonPos=centrePoint.position;
			col.GetComponent<Player>().inCannon=true;
			col.GetComponent<Player>().cannon = this;
			// The trigger object is looked up by name on every entry and its isFirst flag is set.
			GameObject.Find("ResetPlayerStatusTrigger").GetComponent<ResetPlayerStatus>().isFirst = true;
		}
	}

	void OnTriggerExit(Collider col){
		if(col.CompareTag("Player")){
			// Leaving clears only inCannon; the cannon reference and cannonPos stay on the Player.
			col.GetComponent<Player>().inCannon=false;
		}
	}

}
