/*
 * Marks an area in the editor by drawing a translucent cyan box sized by the object's scale.
 */
using UnityEngine;

public class ChangeCamScript : MonoBehaviour
{
    void Start()
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 1, 1, 0.5F);
        Gizmos.DrawCube(transform.position, transform.localScale);
    }
}
