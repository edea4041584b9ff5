/*
 * A robot enemy that patrols, pauses and, while attacking is set, holds still and fires two
 * bullets. It dies from player bullets, from a player whose wuding or secondJump is set, or from a
 * contact normal far from the player's up. Start gathers each shoot emitter and its direct child
 * emitters into arrays with emission off, sets clip wrap modes and caches the transform, spawn
 * point and Player-tagged target. Update does nothing once isDead is set. Each death path plays
 * the dead clip, disables the collider, adds 30 to GameState.enemyScore, spawns scorePre, removes
 * the rigidbody and destroys the object after the dead clip's length.
 */
using UnityEngine;
using System.Collections;

public class EnemyRobot : Enemy
{
    public ParticleEmitter shootparticle_left;
    public ParticleEmitter shootparticle_right;
    public Animation selfAnimation;
    public GameObject bullet;
    public SkinnedMeshRenderer[] selfRenderer;
    AnimationState idle;
    AnimationState idle1;
    AnimationState attack;
    AnimationState dead;
    ParticleEmitter[] shootparticle_left_children;
    ParticleEmitter[] shootparticle_right_children;

    public bool attacking;
    float lastPauseTime;
    float shootTime;

    // Use this for initialization
    void Start()
    {
        SuperStart();
        // One slot per direct child plus the parent emitter in the last slot: 2 children give
        // length 3, with the parent at index 2. Every child must carry a ParticleEmitter, since
        // each entry has emit set.
        shootparticle_left_children = new ParticleEmitter[shootparticle_left.transform.childCount+1];
        shootparticle_right_children = new ParticleEmitter[shootparticle_right.transform.childCount + 1];
        shootparticle_left_children[shootparticle_left.transform.childCount] = shootparticle_left;
        shootparticle_right_children[shootparticle_right.transform.childCount] = shootparticle_right;

        for ( int i = 0; i < shootparticle_left.transform.childCount; i++)
        {
            shootparticle_left_children[i] = shootparticle_left.transform.GetChild(i).GetComponent<ParticleEmitter>();
        }
        for (int i = 0; i < shootparticle_right.transform.childCount; i++)
        {
            shootparticle_right_children[i] = shootparticle_right.transform.GetChild(i).GetComponent<ParticleEmitter>();
        }
        foreach (var emitter in shootparticle_left_children)
        {
            emitter.emit = false;
        }
        foreach (var emitter in shootparticle_right_children)
        {
            emitter.emit = false;
        }
        idle = selfAnimation["robot idle"];
        idle1 = selfAnimation["robot idle1"];
        attack = selfAnimation["robot shoot"];
        dead = selfAnimation["robot dead"];

        idle.wrapMode = WrapMode.Loop;
        idle1.wrapMode = WrapMode.Once;
        attack.wrapMode = WrapMode.Once;
        dead.wrapMode = WrapMode.Once;
        PlayIdle();
        SetLayer();
        thisTransform = transform;
        spawnPoint = thisTransform.position;
        target = GameObject.FindWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead) return;
        if (!attacking)
        {
            if (!selfAnimation.IsPlaying(idle1.name))
            {
                SimpleMove();
                LookAtDirection();
            }
            // lastPauseTime starts at 0, so the first pause comes after 10 s; while idle1 plays,
            // Update skips movement, and this timer only runs while not attacking.
            if (Time.time>lastPauseTime+10)
            {
                SoundManager.PlayRobotSound();
                lastPauseTime = Time.time;
                rigidbody.velocity = Vector3.zero;
                PlayIdle1();
            }
            
        }
        else
        {
            // shootTime starts at 0, so attacking first at 12 s fires at once, then again from 17
            // s on. Shoot skips while the shoot clip plays, but shootTime is already reset, so a
            // skipped shot waits another 5 s.
            if (Time.time-5>shootTime)
            {
                shootTime = Time.time;
                Shoot();
            }
            SelfLookAtTarget();
            rigidbody.velocity = Vector3.zero;
            SelfLookAtTarget();
        }
        
    }

    void ShootParticle()
    {
        StartCoroutine(leftShoot());
        StartCoroutine(rightShoot());
    }

    void Shoot() {
        if (!selfAnimation.IsPlaying(attack.name))
        {
            ShootParticle();
            PlayAttack();
        }
    }

    void SelfLookAtTarget()
    {
        if (target.transform.position.x>thisTransform.position.x)
        {
            // Factor 7 times deltaTime turns the body about 12% of the remaining angle per frame
            // at 60 fps.
            trueBody.localEulerAngles = Vector3.Lerp(trueBody.localEulerAngles,Positive,Time.deltaTime*7);
        }
        else
        {
            trueBody.localEulerAngles = Vector3.Lerp(trueBody.localEulerAngles, Negative, Time.deltaTime * 7);
        }
    }

    IEnumerator leftShoot()
    {
        foreach (var emitter in shootparticle_left_children)
        {
            emitter.emit = true;
        }


        GameObject firedBullet=(GameObject)Instantiate(bullet, shootparticle_left.transform.position,shootparticle_left.transform.rotation);
        firedBullet.GetComponent<Bullet>().colliderself = collider;

        SoundManager.PlayRobotShoot();
        // Emission lasts the parent emitter's maxEnergy, its longest particle lifetime; rightShoot
        // repeats this 0.5 s later from the right side.
        yield return new WaitForSeconds(shootparticle_left.maxEnergy);
        foreach (var emitter in shootparticle_left_children)
        {
            emitter.emit = false;
        }
    }

    IEnumerator rightShoot()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (var emitter in shootparticle_right_children)
        {
            emitter.emit = true;
        }


        GameObject firedBullet = (GameObject)Instantiate(bullet, shootparticle_right.transform.position, shootparticle_right.transform.rotation);
        firedBullet.GetComponent<Bullet>().colliderself = collider;

        SoundManager.PlayRobotShoot();
        yield return new WaitForSeconds(shootparticle_right.maxEnergy);
        foreach (var emitter in shootparticle_right_children)
        {
            emitter.emit = false;
        }
    }

    private void PlayIdle()
    {
        selfAnimation.CrossFade(idle.name);
    }
    private void PlayIdle1() {
        selfAnimation.CrossFade(idle1.name);
        // Queuing idle behind the once-only idle1 ends the pause: Update sees that idle1 has
        // stopped and resumes moving.
        selfAnimation.CrossFadeQueued(idle.name);
    }

    private void PlayDead() {
        selfAnimation.CrossFade(dead.name);
    }
    private void PlayAttack() {
        selfAnimation.CrossFade(attack.name);
        selfAnimation.CrossFadeQueued(idle.name);
    }


    void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag("PlayerBullet")) {
            // Each PlayerBullet hit costs one life; with lifeCount 3 the third hit kills, and the
            // earlier ones only return.
            lifeCount--;
            if (lifeCount>0)
              return;
            isDead = true;
            PlayDead();
            collider.enabled = false;
            EmitDeadParticle();
            StartCoroutine(HideSelf());
            GameState.enemyScore += 30;
            Instantiate(scorePre,transform.position,Quaternion.identity);
            SoundManager.PlayRobotDead();
            Destroy(rigidbody);
            
            return;
        }
        if (col.transform.CompareTag("Player"))
        {
            // Either flag kills on any contact, whatever its direction.
            if (target.GetComponent<Player>().wuding||target.GetComponent<Player>().secondJump)
            {
                isDead = true;
                target.GetComponent<Player>().KillMonster();
                PlayDead();
                collider.enabled = false;
                EmitDeadParticle();
                StartCoroutine(HideSelf());
                GameState.enemyScore += 30;
                Instantiate(scorePre, transform.position, Quaternion.identity);
                SoundManager.PlayRobotDead();
                Destroy(rigidbody);
                return;
            }
            // Compares the first contact normal with the player's up: a normal along the player's
            // down gives 180° and kills, while a sideways one gives 90° and injures the player.
            if (col.contacts.Length>0&& Vector3.Angle(col.contacts[0].normal,col.transform.up)>120)
            {
                isDead = true;
                target.GetComponent<Player>().KillMonster();
                PlayDead();
                collider.enabled = false;
                EmitDeadParticle();
                StartCoroutine(HideSelf());
                GameState.enemyScore += 30;
                Instantiate(scorePre, transform.position, Quaternion.identity);
                SoundManager.PlayRobotDead();
                Destroy(rigidbody);
            }else
            {
                target.GetComponent<Player>().Injured();
            }
        }
    }

    IEnumerator HideSelf()
    {
        // Waits the dead clip's length so the clip finishes before the object is destroyed.
        yield return new WaitForSeconds(dead.length);
        foreach (var meshRenderer in selfRenderer)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.CompareTag("HurtHit"))
        {
            // Only a player that is not dead and is falling at 5 units per second or faster kills
            // here; a y velocity of -3 does nothing.
            if (target.rigidbody.velocity.y<=-5 && !target.GetComponent<Player>().isDead)
            {
                isDead = true;
                target.GetComponent<Player>().KillMonster();
                PlayDead();
                collider.enabled = false;
                EmitDeadParticle();
                StartCoroutine(HideSelf());
                GameState.enemyScore += 30;
                Instantiate(scorePre, transform.position, Quaternion.identity);
                SoundManager.PlayRobotDead();
                Destroy(rigidbody);
            }
        }
    }
}
