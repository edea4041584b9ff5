/*
 * Shrinks the main camera's minimum follow distance while the player is inside this trigger
 * volume, and sets it to a fixed 18 when the player leaves.
 */
using UnityEngine;

public class ChangeCamDis : MonoBehaviour
{
    public float minDis = 0.0f;
    /// <summary>
    /// This is private, so the inspector cannot change the distance restored on exit.
    /// </summary>
    private float normalDis = 18.0f;
    public float lowPoint = 0.0f;
    public Player playerss;//Player脚本
    CameraTrack cameraTrack;

    void Start()
    {
        // This needs the main camera to carry a CameraTrack and an object tagged Player to exist
        // when Start runs.
        cameraTrack = Camera.main.GetComponent<CameraTrack>();
        playerss = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 1, 0.5F);
        Gizmos.DrawCube(transform.position, transform.localScale);
    }

    /// <summary>
    /// 角色进入区域改变镜头距离
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            cameraTrack.cameraattribute.minDistance = minDis;
        }
    }
    
    /// <summary>
    /// 角色离开区域恢复镜头距离
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            cameraTrack.cameraattribute.minDistance = normalDis;
        }
    }
    
}
