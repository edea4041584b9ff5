/*
 * Moves a platform back and forth between two marker points and measures its velocity each physics
 * step, exposed through selfVecocity. Start caches the marker positions and detaches the markers.
 * FixedUpdate moves the platform, then derives velocity from the position change. When the player
 * dies, the platform snaps back to where it began.
 */
using UnityEngine;

public class PlatformVelocity : MonoBehaviour
{
    public bool isStatic = false;
    [HideInInspector]
    public Vector3 selfVecocity = Vector3.zero;
    public float speed;
    public Transform startPointTran;
    public Transform endPointTran;
    private Vector3 startPoint;
    private Vector3 endPoint;
    private Vector3 direction;
    private Vector3 lastPosition = Vector3.zero;
    private Vector3 nowPosition = Vector3.zero;
    private Transform thisTransform;
    private float moveTime = 0f;
    private Vector3 initialPos;
    private Transform player;
    private Player playerTarget;
    void Awake()
    {
        //初始化
        thisTransform = transform;
        lastPosition = thisTransform.position;
        nowPosition = thisTransform.position;
        //记录最初始坐标
        initialPos = thisTransform.position;
    }

    void Start()
    {
        if (!isStatic && startPointTran != null)
        {
            startPoint = startPointTran.position;
            endPoint = endPointTran.position;
            // Left parented, the markers would ride along with the platform and the path would
            // drift.
            startPointTran.parent = null;
            endPointTran.parent = null;
        }

        this.gameObject.layer = 0;
        this.gameObject.tag = "Platform";

        player = GameObject.FindWithTag("Player").transform;
        playerTarget = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    void FixedUpdate()
    {
        // In the editor the markers are reread every step, so moving them during play reshapes the
        // path.
        if (Application.isEditor && startPointTran != null)
        {
            startPoint = startPointTran.position;
            endPoint = endPointTran.position;
            startPointTran.parent = null;
            endPointTran.parent = null;
        }

        if (!isStatic && startPointTran != null)
        {
            moveTime += Time.deltaTime;
            // Moves from start to end and back.
            transform.position = startPoint + (endPoint - startPoint) * Mathf.PingPong(moveTime * speed, 1f);
        }

        if (!isStatic || startPointTran == null)
        {
            lastPosition = nowPosition;
            nowPosition = thisTransform.position;
            // Velocity is the distance over one fixed step; for example, 0.1 units in a 0.02 s
            // step gives 5 units per second.
            selfVecocity = (nowPosition - lastPosition) / Time.fixedDeltaTime;
        }
        
        //玩家死亡时回到起始位置
        if (playerTarget.isDead)
        {
            if (!isStatic || startPointTran == null)
            {
                transform.position = initialPos;
                // Both samples are reset so the snap back is not read as a velocity spike.
                nowPosition = initialPos;
                lastPosition = initialPos;
                moveTime = 0;
                return;
            }
        }
    }
    void ResetPosition()
    {
        thisTransform.position = initialPos;
        moveTime = 0;
    }
}
