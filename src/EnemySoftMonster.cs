/*
 * Ground enemy built on the Enemy base class. Start caches its two animation states and the player
 * transform. FixedUpdate then moves it each physics step, using ChaseMove when isChase is set and
 * SimpleMove otherwise, until isDead stops it. The collision and trigger handlers decide death:
 * every death path sets isDead, plays the dead clip, disables the collider, removes the rigidbody,
 * adds 30 to GameState.enemyScore, spawns scorePre and starts setSelfFliker. Hero contact that is
 * not a kill calls Injured instead.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Ground crawler that patrols or chases, turns at walls, and dies to bullets, stomps or falling
/// hits.
/// </summary>
public class EnemySoftMonster : Enemy
{
	public Animation animation;
    public SkinnedMeshRenderer[] selfRenderer;
    AnimationState move;
    AnimationState dead;
	// Use this for initialization
	void Start () {
        SuperStart();
        SetLayer();
        thisTransform = transform;
        spawnPoint = thisTransform.position;       
        target = GameObject.FindWithTag("Player").transform;
        // Clip names must match clips on the Animation component, or the wrapMode lines below
        // fail.
        move = animation["softmonster move"];
        dead = animation["softmonster dead"];
        move.wrapMode = WrapMode.Loop;
        // Once mode plays the death clip a single pass, so dead.length in setSelfFliker is the
        // time it takes.
        dead.wrapMode = WrapMode.Once;
        PlayMove();
	}

	void FixedUpdate () {

        // Dead monsters skip all movement, facing and gravity work while the flicker runs.
        if (isDead) return;

        if (isChase)
        {
            ChaseMove();
        }
        else
        {
            SimpleMove();
        }
        LookAtDirection();
        AdjustToGravity();
	}
    private void PlayMove() {
        animation.Play(move.name);
    }
    public void PlayDead() {
        animation.Play(dead.name);
    }
    void OnCollisionEnter(Collision col) {
        if (col.collider.CompareTag("PlayerBullet")) {
            isDead = true;
            PlayDead();
            // Collider off first so no further hits count during the death flicker.
            collider.enabled = false;
            EmitDeadParticle();
            Destroy(rigidbody);
            StartCoroutine(setSelfFliker());
            GameState.enemyScore += 30;
            Instantiate(scorePre, transform.position, Quaternion.identity);
            return;
        }

        if (col.transform.CompareTag("Player"))
        {
            // wuding is read from the collided hero, and secondJump from the cached target.
            if (col.transform.GetComponent<Player>().wuding
                ||target.GetComponent<Player>().secondJump
                ||col.collider.CompareTag("PlayerBullet"))
            {
                isDead = true;
                target.GetComponent<Player>().KillMonster();
                PlayDead();
                collider.enabled = false;
                EmitDeadParticle();
                Destroy(rigidbody);
                StartCoroutine(setSelfFliker());
                GameState.enemyScore += 30;
                Instantiate(scorePre, transform.position, Quaternion.identity);
                return;
            }
            // Same stomp rule as the robot: normal over 120 degrees from the hero's up.
            if (col.contacts.Length>0&& Vector3.Angle(col.contacts[0].normal,col.transform.up)>120)
            {
                isDead = true;
                target.GetComponent<Player>().KillMonster();
                PlayDead();
                collider.enabled = false;
                EmitDeadParticle();
                Destroy(rigidbody);
                StartCoroutine(setSelfFliker());
                GameState.enemyScore += 30;
                Instantiate(scorePre, transform.position, Quaternion.identity);
            }else
            {
                target.GetComponent<Player>().Injured();
            }
        }
        else if (col.gameObject.layer != 8)
        {
            // Reverses on contact normals within 30 degrees of the other object's up or beyond
            // 150.
            if (Vector3.Angle(col.contacts[0].normal, col.transform.up) > 150 || Vector3.Angle(col.contacts[0].normal, col.transform.up) < 30)
            {
                // Flipping the sign, for example (1,0,0) to (-1,0,0), makes LookAtDirection turn
                // the body on the next step.
                selfDirection *= -1;
            }
        }
    }
    /// <summary>
    /// Lets other code start the delayed flicker and removal.
    /// </summary>
    public void setSelfFlikerNO() {
        StartCoroutine(setSelfFliker());
    }

    IEnumerator setSelfFliker() {
        // Waiting the dead clip's length lets the death animation finish before the flicker
        // starts.
        yield return new WaitForSeconds(dead.length);
        // Five 0.1 s steps toggle renderers hidden, shown, hidden, shown, hidden, then the object
        // is removed.
        for (int i = 0; i < 5; i++)
        {
            foreach (var meshRenderer in selfRenderer)
            {
                if (i % 2 == 0)
                {
                    meshRenderer.enabled = false;
                }
                else
                {
                    meshRenderer.enabled = true;
                }

            }
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(gameObject);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("HurtHit"))
        {
            // A falling hero kills it. For example, velocity.y of -6 kills, while -4 does nothing.
            if (target.rigidbody.velocity.y <= -5 && !target.GetComponent<Player>().isDead)
            {
                isDead = true;
                target.GetComponent<Player>().KillMonster();
                PlayDead();
                collider.enabled = false;
                EmitDeadParticle();
                Destroy(rigidbody);
                StartCoroutine(setSelfFliker());
                GameState.enemyScore += 30;
                Instantiate(scorePre, transform.position, Quaternion.identity);
            }
        }
    }
    
}
