/*
 * Switchboard for the player's effects: other scripts call these methods to toggle emitters or to
 * activate effect objects. Most effects live at fixed particleArray slots (0, 2, 3, 4, 6, 7, 8, 9,
 * 11, 13, 14), so the array order set in the inspector must match these indices. Start caches the
 * Player-tagged transform and deactivates each non-null unactiveParticle entry.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {

	public GameObject[] particleArray;
	public ParticleEmitter[] jumpUpBParticle;
	public GameObject[] unactiveParticle;
	public ParticleEmitter stopParticle;
	public GameObject speedLine;
	public ParticleEmitter brake;
	public ParticleEmitter shield;
	public ParticleEmitter hunluanBall;
	public ParticleEmitter[] wudiZhao;
	public ParticleEmitter xishou;
	public MagnetMove magMove;
	Transform player;
	GameObject trail;
	GameObject speedLineCopy;
	ParticleEmitter[] jumpUPBparticle2 = new ParticleEmitter[2];
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player").transform;
		foreach (GameObject particle in unactiveParticle) {
			if(particle !=null)
				particle.SetActiveRecursively(false);
		}
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void SetBrake(bool isEmit)
	{
		brake.emit = isEmit;
	}
	
	public void SetShield(bool isEmit)
	{
		shield.emit = isEmit;
	}
	public void SetJumpUpBParticle(bool isEmit)
	{
		// Slot 11 is filled on first use with a clone of jumpUpBParticle[0]. On later calls the
		// clone is reused, and enabling fires one burst through Emit().
		if(particleArray[11]==null)
		{
			ParticleEmitter jumpEmitter = (ParticleEmitter)Instantiate(jumpUpBParticle[0],jumpUpBParticle[0].transform.position,jumpUpBParticle[0].transform.rotation);
			particleArray[11] = jumpEmitter.gameObject;
			particleArray[11].transform.parent = transform;
			particleArray[11].particleEmitter.emit = isEmit;
		}
		else{
			if(isEmit)
				particleArray[11].particleEmitter.Emit();
		}
		// Every call re-parents the clone and sets emit on its root and on each child emitter, so
		// the whole jump effect follows isEmit.
		particleArray[11].transform.parent = transform;
		particleArray[11].particleEmitter.emit = isEmit;
		ParticleEmitter[] childEmitters = particleArray[11].GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter pe in childEmitters) {
			pe.emit = isEmit;
		}
	}
	public void SetSpeedLine(bool isEmit)
	{
		if(isEmit)
		{
			// At most one speed-line copy is tracked. Disabling detaches it from speedLine without
			// destroying it and clears the reference, so the next enable creates a new copy.
			if(speedLineCopy==null)
			{
				speedLineCopy = (GameObject)Instantiate(speedLine,speedLine.transform.position,speedLine.transform.rotation);
				speedLineCopy.transform.parent = speedLine.transform;
			}
		}
		else{
			if(speedLineCopy !=null)
				speedLineCopy.transform.parent = null;
			speedLineCopy = null;
		}
	}
	public void SetRuntoStop(bool isEmit)
	{
		stopParticle.emit = isEmit;
	}
	
	
	
	//For player run
	public void RunParticle (bool isRun) {
		// Compares first, so repeated calls with the same value leave the emitter untouched.
		if(particleArray[0].particleEmitter.emit != isRun)
		{
			particleArray[0].particleEmitter.emit = isRun;
		}
	}
	public void JumpUpParticle(){
	}
	public void SecondJumpParticle(){
		Instantiate(particleArray[6],particleArray[6].transform.position,Quaternion.identity);
	}
	public void LandingParticle(){
		Instantiate(particleArray[2],particleArray[2].transform.position,Quaternion.identity);
	}
	
	
	//For Item
	public void RoundStarParticle(bool isRound){
		
		particleArray[3].SetActiveRecursively(isRound);
	}
	public void setFlyParticle(bool isFly){
		
		particleArray[7].SetActiveRecursively(isFly);
	}
	public void Burst(){
	}
	
	//For attack
	public void Trail(){
		// Clones slot 4 with the player's rotation and parents it to the player. A second call
		// replaces the reference, so UnTrail acts only on the newest clone and destroys that
		// clone's first child.
		trail  =(GameObject) Instantiate(particleArray[4],particleArray[4].transform.position,player.rotation);
		
		trail.transform.parent = player;
	}
	
	public void SetTrail(bool isDisplay){
		particleArray[9].SetActiveRecursively(isDisplay);
	}
	
	public void RotateTrail(bool isEmit){
		particleArray[8].SetActiveRecursively(isEmit);
	}
	
	/// <summary>
	/// Inverted: the fly effect in slot 7 shows when isEmit is false and hides when it is true.
	/// </summary>
	public void SetBob(bool isEmit){
		setFlyParticle(!isEmit);
	}
	public void UnTrail(){
		if(trail!=null){
			trail.transform.parent = null;
			if(trail.transform.childCount >0)
				Destroy(trail.transform.GetChild(0).gameObject);
		}
	}
	public void SetSuperParticle(bool isEmit){
	}
	public void EmitFastRun(bool isEmit){
		particleArray[13].SetActiveRecursively(isEmit);
	}
	public void EmitSuperRun(bool isEmit){
		particleArray[14].SetActiveRecursively(isEmit);
	}
	public void SetMagnetMove(bool isEmit)
	{
		magMove.setEmit(isEmit);
	}
	public void EmitHunluan(bool isEmit)
	{
		hunluanBall.emit = isEmit;
	}
	public void EmitWudi(bool isEmit)
	{
		foreach (ParticleEmitter pe in wudiZhao) {
			pe.emit = isEmit;
		}
	}
	public void EmitXishou(bool isEmit)
	{
		xishou.emit = isEmit;
	}
}
