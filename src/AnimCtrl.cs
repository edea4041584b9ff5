/*
 * Drives the character's legacy Animation component. Start caches each named clip as an
 * AnimationState once and sets its wrap mode, speed, layer and blending; the public methods then
 * stop, play, cross-fade or queue those states on demand. Jump, landing and stop clips sit on
 * layer 1, and the die and additive flying clips on layer 2, so they take weight over run and
 * stand on layer 0. Many methods also read speed from the Player component or call its expression
 * and particle methods, so Start must run first.
 */
using System;
using UnityEngine;
using System.Collections;

public class AnimCtrl : MonoBehaviour
{
	
	/// <summary>
	/// When true, Start leaves the idle, jump B/C/D, standing-jump and landing B/C states mostly
	/// unconfigured, and PlayUpJump and PlayLanding never choose the standing variants.
	/// </summary>
	public bool lackAnim;
	
	/// <summary>
	/// Legacy Animation component that every Play method drives; if it is left empty in the
	/// inspector, Start takes it from the Player's PlayerGameObject.
	/// </summary>
	public Animation animation_my;
	/// <summary>
	/// Separate Animation whose "Take 001" state Start sets to speed 5 outside EndScene.
	/// </summary>
	public Animation flyAnim;
	public Player player;
	
	AnimationState flyAnimState;
	
	AnimationState run;
	
	public AnimationState runfast;
	
	
	AnimationState jumpup;
	
	AnimationState longjump;
	
	AnimationState jumpdown;
	
	AnimationState flying;
	
	AnimationState flyingup;
	
	AnimationState flyingdown;
	
	AnimationState landing;
	
	public AnimationState attack;
	
	AnimationState jumpupB;
	
	AnimationState jumpupC;
	
	AnimationState longjumpB;
	
	AnimationState landingB;
	
	public AnimationState runtofly;
	
	AnimationState winA;
	
	AnimationState stand;
	
	AnimationState fastruntostop;
	
	AnimationState runtostop;
	
	AnimationState landingC;
	
	AnimationState jumpupAstand;
	
	AnimationState jumpupBStand;
	
	AnimationState jumpupCStand;
	
	AnimationState jumpdownAStand;
	
	AnimationState flyAttacked;
	
	AnimationState flyDie;
	
	AnimationState standA;
	
	AnimationState standHurry;
	
	AnimationState standTurn;
	
	AnimationState standTurnB;
	
	AnimationState standAflip;
	
	AnimationState standHurryflip;
	
	AnimationState jumpupD;
	
	AnimationState jumpdownD;
	
	/// <summary>
	/// Idle pool cycled by PlayIdle: slots 0 to 3 hold the idle and win clips, and slots 4 and 5
	/// get the dance clips later in Start.
	/// </summary>
	AnimationState[] idle = new AnimationState[6];
	
	/// <summary>
	/// Next idle slot to play; it starts at 1 because slot 0 is the fallback idle that PlayIdle
	/// cross-fades to between rotations.
	/// </summary>
	int idleIndex = 1;
	
	AnimationState runtofastrun;
	
	AnimationState sitdown;
	
	AnimationState sit;
	
	AnimationState sitdownflip;
	
	AnimationState sitflip;
	
	AnimationState runAttacked;
	
	AnimationState jumpAttack;
	
	AnimationState die;
	
	public AnimationState attackA;
	
	public AnimationState attackB;
	
	public AnimationState attackC;
	
	public AnimationState attackD;
	
	/// <summary>
	/// Time.time of the last rotated idle; PlayIdle waits 5 seconds after it before picking the
	/// next slot.
	/// </summary>
	float lastIdleTime = 0f;
		
	
	/// <summary>
	/// Set from outside to make the next moving landing use landing B; PlayLanding and ResetAnim
	/// clear it.
	/// </summary>
	public bool isB = false;
	
	/// <summary>
	/// Selects the PlayUpJump variant from 0 to 3; any value outside that range plays nothing.
	/// </summary>
	int jumpIndex = 0;
	
	AnimationState jumpin;
	
	AnimationState shoot;
	
	AnimationState jumpDieDown;
	
	AnimationState jumpDieLand;
	
	/// <summary>
	/// Zeroing lastIdleTime lets the next PlayIdle rotate as soon as Time.time passes 5 seconds;
	/// isB is also cleared, so no landing B is pending.
	/// </summary>
	public void ResetAnim(){
		
		lastIdleTime = 0f;
		
		isB= false;
	}
	
	// Use this for initialization
	void Start ()
	{
	    // Falls back to the Animation on the Player's PlayerGameObject, which needs an object
	    // tagged Player in the scene.
	    if (animation_my == null)
	    {
	        animation_my = GameObject.FindWithTag("Player").GetComponent<Player>().PlayerGameObject.GetComponent<Animation>();
	    }
		
        // In EndScene, player is not looked up and keeps its inspector value, and flyAnim is not
        // touched below.
        if (Application.loadedLevelName != "EndScene")
	    {
	        player = GameObject.FindWithTag("Player").GetComponent<Player>();
	    }

        // Stops whatever clip autoplay started, so no state runs until a Play method picks one.
        animation_my.Stop();
		 
		// States are looked up by clip name; a missing name leaves the field null, and the wrap
		// mode and speed settings below then throw.
		run = animation_my["run"];
		   
        jumpup = animation_my["jump up"];
		 
        jumpdown = animation_my["jump down"];
		 
        flying = animation_my["flying"];
		 
        landing = animation_my["landing"];
		 
        runfast = animation_my["run fast"];
		                             
		
        longjump = animation_my["long jump"];
		
        flyingup = animation_my["flying up"];
		                
        flyingdown = animation_my["flying down"];
		
		attack = animation_my["attack"];
		
		
		idle[0] = animation_my["idle A"];
		idle[1] = animation_my["idle B"];
		idle[2] = animation_my["idle C"];
		idle[3] = animation_my["win A in idle"];
				
		jumpupB = animation_my["jump up B"];
		
		longjumpB = animation_my["long jump B"];
		
		landingB = animation_my["landing B"];
				
		runtofly = animation_my["run to fly"];
		
		winA = animation_my["win A"];
		
		jumpupC = animation_my["jump up C"];
		
		stand = animation_my["stand"];
		
		fastruntostop = animation_my["fastrun to stop"];
		
		runtostop = animation_my["run to stop"];
		
		landingC = animation_my["landing C"];
		
		jumpupAstand = animation_my["jump up A stand"];
		
		jumpupBStand = animation_my["jump up B stand"];
		
		jumpupCStand = animation_my["jump up C stand"];
		
		jumpdownAStand = animation_my["jump down A stand"];
		
		flyAttacked = animation_my["fly attacked"];
		
		flyDie = animation_my["fly die"];
		
		standA = animation_my["stand A"];
				
		standHurry = animation_my["stand hurry"];
		
		standTurn = animation_my["stand turn"];
		
		standTurnB = animation_my["stand turn B"];
		
		standAflip = animation_my["stand A flip"];
		
		standHurryflip = animation_my["stand hurry flip"];
				
		jumpupD = animation_my["jump up D"];
				
		jumpdownD = animation_my["jump down D"];
		
		idle[4] = animation_my["dance B"];
		
		idle[5] = animation_my["dance C"];
		
		runtofastrun = animation_my["run to fastrun"];
		
		sitdown = animation_my["sit down"];
		
		sit = animation_my["sit"];
		
		sitdownflip = animation_my["sit down flip"];
		
		sitflip = animation_my["sit flip"];
		
		runAttacked = animation_my["run attacked"];
		
		attackA = animation_my["attack A"];
		
		attackB = animation_my["attack B"];
		
		attackC = animation_my["attack C"];
		
		attackD = animation_my["attack D"];
		
		jumpAttack = animation_my["jump attack A"];
		
		die = animation_my["run die"];
		
		jumpDieDown =animation_my["jump die down"];
		
		jumpDieLand = animation_my["jump die land"];

        //wrap mode
        runAttacked.wrapMode = WrapMode.Once;
        
		// Loop and ClampForever keep a state active after its clip ends, with ClampForever holding
		// the last frame, while Once stops it, which lets a queued clip take over.
		run.wrapMode = WrapMode.Loop;
        
		jumpup.wrapMode = WrapMode.Once;
        
		jumpdown.wrapMode = WrapMode.ClampForever;
        
		flying.wrapMode = WrapMode.Loop;
        
		landing.wrapMode = WrapMode.Once;
        
		runfast.wrapMode = WrapMode.Loop;
        
		longjump.wrapMode = WrapMode.Once;
		
		// The death clips hold their final frame instead of ending.
		die.wrapMode = WrapMode.ClampForever;
		
		jumpDieDown.wrapMode = WrapMode.ClampForever;
		
		jumpDieLand.wrapMode = WrapMode.ClampForever;

		idle[0].wrapMode = WrapMode.Once;
		if(!lackAnim){
		    idle[1].wrapMode = WrapMode.Once;
		    idle[2].wrapMode = WrapMode.Once;
		    idle[3].wrapMode = WrapMode.Once;
		    jumpupB.wrapMode = WrapMode.Once;
		    longjumpB.wrapMode = WrapMode.ClampForever;
		    landingB.wrapMode = WrapMode.Once;
		    jumpupC.wrapMode = WrapMode.Once;
		    landingC.wrapMode = WrapMode.Once;
		    jumpupAstand.wrapMode = WrapMode.Once;
		    jumpupBStand.wrapMode = WrapMode.Once;
		    jumpupCStand.wrapMode = WrapMode.Once;
		    jumpdownAStand.wrapMode = WrapMode.ClampForever;
		    flyAttacked.wrapMode = WrapMode.Once;
		
		    flyDie.wrapMode = WrapMode.ClampForever;
		
		    jumpupD.wrapMode = WrapMode.Once;
		
		    jumpdownD.wrapMode = WrapMode.ClampForever;
		
		    idle[4].wrapMode = WrapMode.Once;
		
		    idle[5].wrapMode = WrapMode.Once;
		
		    runtofastrun.wrapMode = WrapMode.Once;

			
		// Speeds multiply the state's current speed; for example, a run state at speed 1 ends at
		// 2.25.
		longjumpB.speed *= 1.5f;
		
		run.speed *= 2.25f;
		
		runtostop.speed *= 1.5f;
		
		jumpupB.speed *= 0.5f;
		
		landingC.speed *= 1.2f;
		
		fastruntostop.speed *= 1.5f;
		
		jumpdownD.speed *= 2.0f;
		
		// Layer 1 states take weight before layer 0 ones, so these standing and B/C jumps override
		// a playing run clip while they run.
		jumpupAstand.layer = 1;
		
		jumpupB.layer = 1;
		
		jumpupBStand.layer = 1;
		
		jumpupC.layer = 1;
		
		jumpupCStand.layer = 1;
		
		jumpdownAStand.layer = 1;
		
		landingC.layer = 1;
		
		longjumpB.layer = 1;
		}
		
		jumpupB.wrapMode = WrapMode.Once;
		
		// jumpupB was halved inside the block, so with the full clip set it ends at its starting
		// speed (0.5 × 2), and with lackAnim set it ends at twice that.
		jumpupB.speed *= 2.0f;
		
		jumpupB.layer = 1;
		
		standA.wrapMode = WrapMode.Loop;
		
		standHurry.wrapMode = WrapMode.Once;
		
		standTurn.wrapMode = WrapMode.Once;
		
		standTurnB.wrapMode = WrapMode.Once;
		
		standAflip.wrapMode = WrapMode.Loop;
		
		standHurryflip.wrapMode = WrapMode.Once;
		
		sitdown.wrapMode = WrapMode.Once;
		
		sitdownflip.wrapMode = WrapMode.Once;
		
		sit.wrapMode = WrapMode.Loop;
		
		sitflip.wrapMode = WrapMode.Loop;

		// On layer 1 with Once, run attacked overrides run, then hands the weight back when it
		// stops.
		runAttacked.layer = 1;
		
		longjump.speed *= 1.2f;
		
		landing.speed *= 1.5f;

		runtofly.wrapMode = WrapMode.Once;
		
		winA.wrapMode = WrapMode.Loop;
		
		stand.wrapMode = WrapMode.Loop;
        
		
		fastruntostop.wrapMode = WrapMode.Once;
		
		runtostop.wrapMode = WrapMode.Once;
		
		flyingup.wrapMode = WrapMode.ClampForever;
		
		flyingdown.wrapMode = WrapMode.ClampForever;

		// The flying up/down poses are additive on layer 2 at full weight, so they add on top of
		// the flying clip instead of replacing it; PlayFly and StopFly toggle them, and the
		// normalized-time setters pose them.
		flyingup.blendMode = AnimationBlendMode.Additive;
		
		flyingdown.blendMode = AnimationBlendMode.Additive;
		
		flyingup.layer = 2;
		
		flyingdown.layer = 2;
		
		flyingup.weight = 1f;
		
		flyingdown.weight = 1f;
		
		fastruntostop.layer = 1;
		
		runtostop.layer = 1;
		
		die.layer = 2;
		
		// Assigned, not multiplied, unlike the other speed changes.
		flying.speed = 1.5f;
        // flyAnimState is only assigned and sped up outside EndScene; in EndScene it stays null.
        if(Application.loadedLevelName!="EndScene"){
             flyAnimState = flyAnim["Take 001"];
        }

        if (Application.loadedLevelName != "EndScene")
        {
            flyAnimState.speed = 5f;
        }
           
		flyingup.speed *= 0.7f;
		
		flyingdown.speed *= 0.7f;
		
		runfast.speed *= 1f;
		
		// Jump up and jump down run twice as fast, which also halves how long jump up plays before
		// the queued jump down fades in.
		jumpdown.speed *= 2.0f;
		
		jumpup.speed *=2.0f;
		
		jumpup.layer = 1;
		
		jumpdown.layer = 1;
		
		landing.layer = 1;
		
		longjump.layer = 1;
	}
	
	
	/// <summary>
	/// Stops every state first, so the layer 2 death clip plays alone and holds its last frame.
	/// </summary>
	public void PlayDie(){
		
		animation_my.Stop();
		
		animation_my.Play(die.name);
		
	}
	
	/// <summary>
	/// Real-time length of the death clip: clip length divided by playback speed, e.g. a 2 s clip
	/// at speed 1 gives 2 s.
	/// </summary>
	public float GetDieDuration(){
		
		return die.length / die.speed;
		
	}
	
	/// <summary>
	/// Cross-fades into the looping run from whatever is playing; PlayNormalRun below switches to
	/// it instantly instead.
	/// </summary>
	public void PlayRun()
	{
	    animation_my.CrossFade(run.name);
        player.ShowNormalExpression();
	}

    public void PlayNormalRun()
    {
        animation_my.Play(run.name);
        player.ShowNormalExpression();
    }
	
	/// <summary>
	/// Same sequence as the moving case 1 of PlayUpJump: B jump up, then jump down queued with a
	/// cross-fade, plus the jump B particle.
	/// </summary>
	public void PlayerUPJumpC()
	{
		
	 animation_my.Stop();
		
	    animation_my.Play(jumpupB.name);
		
		animation_my.CrossFadeQueued(jumpdown.name);
		
		player.particleManager.SetJumpUpBParticle(true);
		
		
		
	}
	
	IEnumerator PlayJumpBDown(){
		
		yield return new WaitForSeconds(0.7f);
		
		Debug.Log("jump down b called.......");
		
		animation_my.Stop();
		
		animation_my.Play(jumpdown.name);
		
		
	}
	
	/// <summary>
	/// Each case stops all states, plays a jump-up clip and queues its jump-down with a cross-fade,
	/// so the fall pose follows on its own. In cases 0 to 2, a zero speed on the Player with the
	/// full clip set picks the standing version ending in jump down A stand; otherwise the moving
	/// version ending in jump down is used. Case 3 always uses the D pair.
	/// </summary>
	public void PlayUpJump()
	{
		switch (jumpIndex) {
				
		case 0:
             
			 if(GetComponent<Player>().characterproperty.speed == 0f && !lackAnim){
			
				animation_my.Stop();
				
				animation_my.Play(jumpupAstand.name);
				
				animation_my.CrossFadeQueued(jumpdownAStand.name);
				
				
			}else{
			
			    animation_my.Stop();
			
			    animation_my.Play(jumpup.name);
				
			    animation_my.CrossFadeQueued(jumpdown.name);
			
			}
				
		    break;
				
		case 1:
		    
            if(GetComponent<Player>().characterproperty.speed == 0f && !lackAnim){
		
			    animation_my.Stop();
				
			    animation_my.Play(jumpupBStand.name);
				
			    animation_my.CrossFadeQueued(jumpdownAStand.name);
				
		    }else{
			
			animation_my.Stop();

            animation_my.Play(jumpupB.name);
			
			animation_my.CrossFadeQueued(jumpdown.name);
			
		}
				
			// The B particle fires for both the standing and the moving B jump.
			player.particleManager.SetJumpUpBParticle(true);
			
		    break;
				
		case 2:
            if(GetComponent<Player>().characterproperty.speed == 0f && !lackAnim){
			
				animation_my.Stop();
				
				animation_my.Play(jumpupCStand.name);
				
				animation_my.CrossFadeQueued(jumpdownAStand.name);
				
				
			}else{
			
			    animation_my.Stop();
            
			    animation_my.Play(jumpupC.name);
			
			    animation_my.CrossFadeQueued(jumpdown.name);
			
			}
				
		    break;
				
		case 3:
            
			animation_my.Stop();
            
			animation_my.Play(jumpupD.name);
            
			animation_my.CrossFadeQueued(jumpdownD.name);
            
			break;
		}
		
		
	}
	
	
	
	
	public void PlayLanding()
	{
		
		// Standing landing: landing C plays, Blend fades its weight toward zero over the default
		// fade, and stand is queued to follow it.
		if(GetComponent<Player>().characterproperty.speed == 0f && !lackAnim){
			
			animation_my.Stop();
			
			animation_my.Play(landingC.name);
			
			animation_my.Blend(landingC.name,0f);
			
			animation_my.PlayQueued(stand.name);
			
			
		}else{
		
		    if(!isB)
		    {
				if(UnityEngine.Random.value < 1.0f)
				{
			         animation_my.Stop();
			         animation_my.Play(landing.name);
			         animation_my.Blend(landing.name);
			         animation_my.PlayQueued(run.name);
			
				}else{
      
			        animation_my.Stop();

			        animation_my.Play(landingB.name);

			        animation_my.PlayQueued(run.name);
			
			    }
		    }else
		    {    
			// A requested B landing is used up here, so later landings go back to the default
			// branch.
			animation_my.Stop();
		    
			
			animation_my.Play(landingB.name);
			
			animation_my.PlayQueued(run.name);
			
			isB = false;
		    }
		    
		}
	}
	
	/// <summary>
	/// Enabling the additive poses before the cross-fade lets them layer over flying at once.
	/// </summary>
	public void PlayFly()
	{
        flyingup.enabled = true;
		flyingdown.enabled =true;
        animation_my.CrossFade(flying.name);

       
	}

	/// <summary>
	/// Disables only the additive poses; the base flying clip keeps playing until something else
	/// replaces it.
	/// </summary>
	public void StopFly(){
		
		flyingup.enabled = false;
		flyingdown.enabled =false;

	}
	
	public void PlayFastRun()
	{
		
       
        animation_my.CrossFade(runfast.name);
        player.ShowFastRunExpression();
		
	}
	
	/// <summary>
	/// Jump down follows once the long jump finishes. The trail is cleared after the long jump's
	/// real-time length, e.g. a 1.2 s clip at speed 1.2 gives 1 s.
	/// </summary>
	public void PlayLongJump()
	{
		
        animation_my.CrossFade(longjump.name);

        animation_my.PlayQueued(jumpdown.name);
        StartCoroutine(stopParticle(longjump.length / longjump.speed));
		
	}
	
	IEnumerator stopParticle(float delay)
	{
	
		yield return new WaitForSeconds(delay);
		
		player.particleManager.UnTrail();
		
	}
	
	/// <summary>
	/// Moves the additive flying up state to a point in its clip, with 0 as the start and 1 as the
	/// end.
	/// </summary>
	public void SetFlyingUpNormalizedTime(float time){
		
		flyingup.normalizedTime = time;
		
	}
	
	public void SetFlyingDownNormalizedTime(float time){
		
		flyingdown.normalizedTime = time;
		
	}


	public void PlayAttack()
	{
	}
	
	
	
	/// <summary>
	/// Looks up bounce B by name on each call and sets it to loop before the cross-fade; Start does
	/// not cache it.
	/// </summary>
	public void SphereState()
	{
		animation_my.Stop();
		
		animation_my["bounce B"].wrapMode = WrapMode.Loop;
		
		animation_my.CrossFade("bounce B");
	}
		
	/// <summary>
	/// Only playerIndex 0 rotates idles; every other character replays idle A on each call.
	/// </summary>
	public void PlayIdle()
	{
        if (GameState.playerIndex != 0)
        {
            animation_my.Play("idle A");
            return;
        }
		
		// At most once every 5 seconds, and only when nothing is playing, the next slot plays and
		// idleIndex advances 1→2→3→4→5→0→1. Between rotations, idle A is cross-faded in whenever
		// the Once idle has stopped.
		if(lastIdleTime+5f<Time.time)
		{
            if (!animation_my.isPlaying)
            {
                animation_my.Play(idle[idleIndex].name);
                idleIndex = idleIndex > 4 ? 0 : (idleIndex + 1);
                lastIdleTime = Time.time;
            }
		}else{
		    if(!animation_my.isPlaying)
		    animation_my.CrossFade(idle[0].name);
		}
	}
	
	public void PlayRuntoFly()
	{
		
		animation_my.Stop();
		
		animation_my.CrossFade(runtofly.name);
		
	}
	
	/// <summary>
	/// The check keeps per-frame calls from restarting the cross-fade; the ClampForever clip then
	/// holds its last frame.
	/// </summary>
	public void PlayLongJumpB()
	{
		
		if(!animation_my.IsPlaying("long jump B")){
			animation_my.CrossFade(longjumpB.name);
		}
		
	}
	
	public void PlayWinA()
	{
		animation_my.CrossFade(winA.name);
	}
		
	public void PlayStand()
	{
		
		animation_my.CrossFade(stand.name);
		
		player.ShowStandExpression();
	}
	
	/// <summary>
	/// Plays without a cross-fade on layer 1, so the stop clip snaps in over the run.
	/// </summary>
	public void FastRuntoStop()
	{
		animation_my.Play(fastruntostop.name);
	}
	
	public void RuntoStop()
	{
		animation_my.Play(runtostop.name);
	}
	
	/// <summary>
	/// The queued stand A starts after stand hurry's Once clip ends, then loops.
	/// </summary>
	public void StandHurry()
	{
		
		animation_my.CrossFade(standHurry.name);
		
		animation_my.PlayQueued(standA.name);
		
		player.ShowStandExpression();
	}

	public void StandTurn()
	{
		
		animation_my.CrossFade(standTurn.name);
	}

	public void StandTurnB()
	{
		
		animation_my.CrossFade(standTurnB.name);
	}
	
	/// <summary>
	/// Queues instead of playing, so stand A starts only after the current clip finishes.
	/// </summary>
	public void StandIdleA()
	{
		animation_my.PlayQueued(standA.name);
		
		player.ShowStandExpression();
	}

	public void StandIdleAFlip()
	{
		animation_my.PlayQueued(standAflip.name);
	}

	public void StandHurryFlip()
	{
		animation_my.CrossFade(standHurryflip.name);
		
		animation_my.PlayQueued(standAflip.name);
		
		player.ShowStandExpression();
	}
	
	/// <summary>
	/// Sit down plays once, then the looping sit follows; SitFlip does the same with the flipped
	/// clips.
	/// </summary>
	public void Sit(){
		
		animation_my.CrossFade(sitdown.name);
		
		animation_my.PlayQueued(sit.name);
		
	}
	
	public void SitFlip(){
		
		animation_my.CrossFade(sitdownflip.name);
		
		animation_my.PlayQueued(sitflip.name);
		
	}
	
	public void PlayAttacked()
	{
        animation_my.CrossFade(runAttacked.name);
	}
	
	public void PlayAttackA()
	{
		animation_my.CrossFade(attackA.name);
		
	}
	
	public void PlayAttackB()
	{
		animation_my.CrossFade(attackB.name);
		
	}
	
	public void PlayAttackC()
	{
		animation_my.CrossFade(attackC.name);
		
	}
	
	public void PlayAttackD()
	{
		animation_my.CrossFade(attackD.name);
		
	}
	
	/// <summary>
	/// Stopping first means the cross-fade starts from no active state, so jump attack fades in
	/// alone.
	/// </summary>
	public void PlayJumpAttack()
	{
        animation_my.Stop();
        animation_my.CrossFade(jumpAttack.name);
	}
	
	/// <summary>
	/// For death in the air, jump die down holds its last frame until PlayJumpDieLand cross-fades
	/// to the land clip; GetJumpDieDuration gives its real-time length.
	/// </summary>
	public void PlayJumpDieDown()
	{
	  
      animation_my.Stop();
      
	  animation_my.Play(jumpDieDown.name);
	}
	
	public float GetJumpDieDuration()
	{
		return jumpDieDown.length/jumpDieDown.speed;
	}
	
	public void PlayJumpDieLand(){
		animation_my.CrossFade(jumpDieLand.name);
	}
}
