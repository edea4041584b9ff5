/*
 * Makes a block dip and spring back when something not on the enemy layer lands on it from above.
 */
using UnityEngine;

public class ShakeStyle : MonoBehaviour
{
    private Vector3 startPoint;
    private bool isShake;
	void Start () 
    {
        startPoint = transform.position;
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.collider.transform.position.y > transform.position.y && isShake == false && col.collider.gameObject.layer != Enemy.enemyLayer)
        {
            isShake = true;
            // The 0.75 s delay equals the 0.25 s dip plus the 0.5 s return, so a new shake cannot
            // start mid-tween.
            Invoke("WaitShake", 0.75f);
            iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - 2, "time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeOutQuad));
            // Returns to the y saved in Start, so repeated shakes do not drift the height.
            iTween.MoveTo(gameObject, iTween.Hash("y", startPoint.y, "time", 0.5f, "delay", 0.25f, "easetype", iTween.EaseType.spring));
        }
    }

    void WaitShake()
    {
        isShake = false;
    }
}
