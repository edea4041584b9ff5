/*
 * Sinks the platform while anything touches it and stops when contact ends.
 */
using UnityEngine;

/// <summary>
/// 触碰后下掉的平台
/// </summary>
public class DownPlatform : MonoBehaviour
{
    /**表示触碰状态*/
    private bool isDown;
    /**缓存Transform*/
    private Transform thisTransform;
    /**下落速度*/
    public float downSpeed = 1f;

    void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        if (isDown)
        {
            //缓慢下落
            thisTransform.Translate(-Vector3.up * downSpeed * Time.deltaTime);  
        }
    }

    void OnCollisionEnter(Collision col)
    {
        isDown = true;
    }

    void OnCollisionExit(Collision col)
    {
        isDown = false;
    }
}
