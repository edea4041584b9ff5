/*
 * A ghost enemy that, once the player enters its trigger, hides, reappears 5 units behind the
 * player, attacks once and fades out. OnTriggerEnter starts rotateToTarget, which disables the
 * renderers, waits 0.5 s, places and shows the ghost and calls PlayAttack. The produceDao
 * coroutine that PlayAttack starts spawns attackGuang or attackGuangFlip 2.2 s later, sets dispear
 * so Update fades the materials, and destroys the ghost 1.5 s after that. Before the trigger,
 * FixedUpdate only calls LookAtDirection; after it, the ghost also eases toward the player.
 */
using UnityEngine;
using System.Collections;

public class EnemyGhost : Enemy
{
    public bool attack;
    public SkinnedMeshRenderer[] selfRenderer;
    public Animation animation;
    public ParticleEmitter xiaoshi;
    public ParticleEmitter chuxian;
    public GameObject attackGuang;
    public GameObject attackGuangFlip;
    private bool dispear;
    private AnimationState idle;
    private AnimationState attackAnim;
    // Use this for initialization
    void Start()
    {
        thisTransform = transform;
        spawnPoint = thisTransform.position;
        idle = animation["small ghost walk"];
        attackAnim = animation["small ghost attack"];

        idle.wrapMode = WrapMode.Loop;
        attackAnim.wrapMode = WrapMode.Once;
        target = GameObject.FindWithTag("Player").transform;
        xiaoshi.gameObject.SetActiveRecursively(false);
        chuxian.gameObject.SetActiveRecursively(false);
        target = GameObject.FindWithTag("Player").transform;
        PlayIdle();

    }

    // Update is called once per frame
    void Update()
    {
        if (dispear)
        {
            foreach (var meshRenderer in selfRenderer)
            {
                // At 60 fps each frame moves the color 5% of the way to fully transparent black,
                // leaving about 1% after the 1.5 s before destruction.
                meshRenderer.material.color = Color.Lerp(meshRenderer.material.color, Color.clear, Time.deltaTime*3);
            }
        }
    }

    void FixedUpdate()
    {
        if (!attack)
        {
            LookAtDirection();
        }
        else
        {
            thisTransform.position = Vector3.Lerp(thisTransform.position, target.position, Time.deltaTime);
            if (thisTransform.position.x - target.position.x > 0)
            {
                selfDirection = new Vector3(-1, 0, 0);
            }
            else
            {
                selfDirection = new Vector3(1, 0, 0);
            }
            LookAtDirection();
        }
    }

    public void PlayAttack()
    {
        animation.Play(attackAnim.name);
        StartCoroutine(produceDao());
    }

    private void PlayIdle()
    {
        animation.Play(idle.name);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            target = col.transform;
            attack = true;
            StartCoroutine(rotateToTarget());
            // Removing this trigger collider keeps the sequence from starting again.
            Destroy(collider);
        }
    }
    IEnumerator rotateToTarget()
    {
        Instantiate(xiaoshi, xiaoshi.transform.position, Quaternion.identity);
        foreach (var meshRenderer in selfRenderer)
        {
            meshRenderer.enabled = false;
        }
        yield return new WaitForSeconds(0.5f);
        // With direction.x of 1 the offset is (-5, 0, 0), behind a player facing +x, and the body
        // is turned to Positive to face it.
        transform.position = target.position + Vector3.left * target.GetComponent<Player>().characterproperty.direction.x *5;
        if (target.GetComponent<Player>().characterproperty.direction.x>0)
        {
            trueBody.localEulerAngles = Positive;
        }
        else
        {
            trueBody.localEulerAngles = Negative;
        }
        Instantiate(chuxian, chuxian.transform.position, Quaternion.identity);
        SoundManager.PlayGhostDisplay();
        foreach (var meshRenderer in selfRenderer)
        {
            meshRenderer.enabled = true;
        }
        PlayAttack();
        // Counted from the trigger: the attack starts at 0.5 s, this sound plays at 2.5 s,
        // produceDao spawns at 2.7 s and the ghost is destroyed at 4.2 s.
        yield return new WaitForSeconds(2);
        SoundManager.PlayDaoguang();
       
    }

    IEnumerator produceDao()
    {
        yield return new WaitForSeconds(2.2f);

        // Any value other than -1 picks attackGuangFlip.
        if (selfDirection.x==-1)
        {
            Instantiate(attackGuang, xiaoshi.transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(attackGuangFlip, xiaoshi.transform.position, Quaternion.identity);
        }
        dispear = true;
        yield return new WaitForSeconds(1.5f);
        Destroy(thisTransform.gameObject);
    }
}
