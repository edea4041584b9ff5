/*
 * Runs a chasing enemy as a state machine on evilStatus, after Start plays its out clip and
 * records the start time. Follow eases toward the player and enters Catch when the player is not
 * dead and is within 3 units in y and 8 in x. Catch repeats the attack clip, arms attackCol during
 * each swing and returns to Follow beyond a distance of 8. CatchPlayer holds the player, spins and
 * lifts the enemy, then uses Invoke to move it at 4 s and release the player at 6 s. Follow and
 * Catch remove the enemy Presencetime seconds after Start.
 */
using UnityEngine;

public class EnemyEvilNewest : MonoBehaviour {
    /// <summary>
    /// Back has no work in Update, so the enemy is left to the tweens and Invoke calls that
    /// CatchPlayer started.
    /// </summary>
    public enum EvilStatus {
        Follow,
        Catch,
        CatchPlayer,
        Back,
    }

    public Animation animation_my;
    public ParticleEmitter disappearSmoke;
    public Transform trueBody;

    public float speed;
    public float turnSpeed;
    public Vector3 Positive;
    public Vector3 Negative;
    public EvilStatus evilStatus;

    /// <summary>
    /// Disabled at Start; Catch enables them once a swing passes 0.45 and disables them again past
    /// 0.6.
    /// </summary>
    public Collider[] attackCol;

    Transform target;
    Transform thisTransform;

    Vector3 selfDirection;

    float Presencetime=20;  
    private AnimationState idle;
    private AnimationState attack;
    AnimationState outAnim;

    Player player;

    private float inatialTime;

    /// <summary>
    /// Lets the smoke, shrink tween and DestroySelf start once, while Update keeps running during
    /// the 2 s before destruction.
    /// </summary>
    private bool isDead;
    void Start() {
        target = GameObject.FindWithTag("Player").transform;
        player = target.GetComponent<Player>();
        thisTransform = transform;
        idle = animation_my["idle"];
        attack = animation_my["attack"];
        outAnim = animation_my["out"];
        idle.wrapMode = WrapMode.Loop;
        outAnim.wrapMode = WrapMode.Once;
        // ClampForever keeps the attack state alive at its last frame, so normalizedTime keeps
        // growing past 1 and Catch can read that the swing has ended.
        attack.wrapMode = WrapMode.ClampForever;
        foreach (var attackCollider in attackCol)
        {
            attackCollider.enabled = false;
        }
        OutAnim();
        inatialTime = Time.time;
    }
    void DestroySelf() {
        Destroy(gameObject);
    }

    void Update() {
        switch (evilStatus) {
            case EvilStatus.Follow:
                // The two axes are tested separately: enemy at (10, 1) and player at (15, 3) give
                // gaps of 2 and 5, so Catch starts, though the rest of this case still runs this
                // frame.
                if (Mathf.Abs(thisTransform.position.y-target.position.y)<3)
                {
                    if (Mathf.Abs(thisTransform.position.x-target.position.x)<8&&!player.isDead)
                    {
                        evilStatus = EvilStatus.Catch;
                    }
                }
                // Lerp by Time.deltaTime closes about 1/60 of the gap per frame at 60 fps toward a
                // point one unit below the player, so the approach slows as it nears.
                thisTransform.position = Vector3.Lerp(thisTransform.position, target.position-Vector3.up, Time.deltaTime);
                // A positive x gap puts the player to the left, so the enemy faces -x; equal x
                // counts as +x.
                if (thisTransform.position.x - target.position.x> 0)
                {
                    selfDirection = new Vector3(-1,0,0);
                }else
                {
                    selfDirection = new Vector3(1,0,0);
                }
                LookAtDirection();

                if (inatialTime+Presencetime <Time.time)
                {
                    if (!isDead)
                    {
                        isDead = true;
                        Instantiate(disappearSmoke, thisTransform.position, Quaternion.identity);
                        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1, "delay", 0));
                        Invoke("DestroySelf",2);
                    }
                    
                }
                break;

            case EvilStatus.Catch:
                if (thisTransform.position.x - target.position.x > 0)
                {
                    selfDirection = new Vector3(-1, 0, 0);
                }
                else
                {
                    selfDirection = new Vector3(1, 0, 0);
                }
                LookAtDirection();

                // The clamped clip plays on past its end, so a swing that has ended is rewound.
                if (!animation_my.IsPlaying(attack.name) || attack.normalizedTime > 1)
                {
                    attack.normalizedTime = 0;
                    Attack();
                }
                // Uses the full distance, not the per-axis test from Follow: with equal z, gaps of
                // 7.5 in x and 2.9 in y pass Follow yet give about 8.04 here, so the enemy can
                // drop back at the next swing boundary.
                if (Vector3.Distance(thisTransform.position, target.position)>8)
                {
                    // Leaves Catch only between swings, at 0: before the clip has run, or once
                    // an ended swing has been rewound above.
                    if (attack.normalizedTime > 1||attack.normalizedTime==0)
                    {
                        evilStatus = EvilStatus.Follow;
                        Idle();
                    }

                    
                }
                // Both checks run in order, so past 0.6 the second one wins; with a 2 s clip the
                // colliders are live from 0.9 s to 1.2 s.
                if (animation_my.IsPlaying(attack.name))
                {
                    if (attack.normalizedTime > 0.45f)
                    {
                        foreach (var attackCollider in attackCol)
                        {
                            attackCollider.enabled = true;
                        }
                    }
                    if (attack.normalizedTime > 0.6f)
                    {
                        foreach (var attackCollider in attackCol)
                        {
                            attackCollider.enabled = false;
                        }
                    }
                }

                if (inatialTime + Presencetime < Time.time)
                {
                    if (!isDead)
                    {
                        isDead = true;
                        Instantiate(disappearSmoke, thisTransform.position, Quaternion.identity);
                        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1, "delay", 0));
                        Invoke("DestroySelf", 2);
                    }

                }
                break;

            case EvilStatus.CatchPlayer:
                // These lines run every frame until the clip passes 0.8, keeping the player
                // parented, kinematic and in ShowTime while held.
                target.parent = thisTransform;
                player.playStatus = Player.PlayerStatus.ShowTime;
                target.rigidbody.isKinematic = true;
                player.isCatched = true;
                if (attack.normalizedTime>0.8f)
                {
                    // Because it is parented, the player sits at (6, 2, 0) in this enemy's local
                    // space and turns with it.
                    target.localPosition = new Vector3(6, 2, 0);
                    player.anim.animation_my.Stop();
                    // Switching to Back here makes the tweens and Invoke calls below start only
                    // once.
                    evilStatus = EvilStatus.Back;
                    // 7200 degrees is 20 turns over 6 s, easing out; the rise to a y of 60 takes 3
                    // s, so BacktoStartPoint at 4 s comes after the rise and ResetPlayerStatus at
                    // 6 s comes as the spin ends.
                    iTween.RotateTo(thisTransform.gameObject, iTween.Hash("y", 7200, "time", 6, "delay", 0, "easeType", iTween.EaseType.easeOutCubic));
                    iTween.MoveTo(thisTransform.gameObject, iTween.Hash("y", 60, "time", 3, "delay", 0));
                    Invoke("BacktoStartPoint",4);
                    Invoke("ResetPlayerStatus", 6);
                }
                break;
            case EvilStatus.Back:
                break;
        }
    }
    void BacktoStartPoint()
    {
        Instantiate(disappearSmoke, thisTransform.position,Quaternion.identity);
        thisTransform.position = player.startPoint.position;
        Instantiate(disappearSmoke, thisTransform.position, Quaternion.identity);
    }
    void ResetPlayerStatus() {
        // Unparenting first keeps the player out of the hierarchy that Destroy removes; Destroy
        // takes effect at the end of the frame, so the lines after it still run.
        target.parent = null;
        Instantiate(disappearSmoke, thisTransform.position, Quaternion.identity);
        Destroy(gameObject);
        target.rigidbody.isKinematic = false;
        player.playStatus = Player.PlayerStatus.Run;
        player.isCatched = false;
        
    }
    protected void ChaseMove() {
        if (target.position.x>thisTransform.position.x) {
            selfDirection = new Vector3(1,0,0);
        }else {
            selfDirection = new Vector3(-1,0,0);
        }
        
        thisTransform.Translate((target.position -thisTransform.position).normalized*speed*Time.deltaTime, Space.World);
    }

    protected void LookAtDirection() {
        

        // Exact comparison is enough, since selfDirection is only assigned x values of 1 and -1.
        if (selfDirection.x==1)
        {
            trueBody.localEulerAngles = Vector3.Lerp(trueBody.localEulerAngles, Positive, Time.deltaTime * turnSpeed);
        }
        else if (selfDirection.x == -1)
        {
            trueBody.localEulerAngles = Vector3.Lerp(trueBody.localEulerAngles, Negative, Time.deltaTime * turnSpeed);
        }
    }

    private void Attack()
    {
        animation_my.Play(attack.name);
    }

    private void Idle() {
        animation_my.CrossFade(idle.name);
    }

    private void OutAnim() {
        animation_my.Play(outAnim.name);
        animation_my.PlayQueued(idle.name);
    }
    private void StopAttack() {
        animation_my.Stop();
        animation_my.Play( idle.name);
    }
}
