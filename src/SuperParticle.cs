/*
 * Spins this object, swings three child points in and out, pulls each particle toward its point,
 * and eases the whole group toward a target.
 */
using UnityEngine;

public class SuperParticle : MonoBehaviour
{
    public Transform[] threePoint;
    public Transform[] superParticle;
    public int speed;

    public Transform target;

    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {
        transform.Rotate(Vector3.right, Time.deltaTime*speed);
        transform.Rotate(Vector3.forward, Time.deltaTime * speed);
        transform.Rotate(Vector3.up, Time.deltaTime * speed);

        // PingPong over 4 keeps points 0 and 2 between 1 and 5 units out, and point 1 between 1
        // and -3.
        threePoint[0].localPosition = new Vector3(0, 0, Mathf.PingPong(Time.time, 4) + 1);
        threePoint[1].localPosition = new Vector3(0, 0, -Mathf.PingPong(Time.time, 4) +1);
        threePoint[2].localPosition = new Vector3(0, Mathf.PingPong(Time.time, 4) + 1, 0);

        for (int i = 0; i < superParticle.Length; i++)
        {
            // Particle i follows point i, so superParticle must not be longer than threePoint.
            superParticle[i].position = Vector3.Lerp(superParticle[i].position, threePoint[i].position, Time.deltaTime*10);
        }

        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime*3);
    }
}
