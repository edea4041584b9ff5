/*
 * Shared base for the enemies, holding patrol and chase settings plus helpers that subclasses call
 * from their own Start and FixedUpdate. The move helpers push the rigidbody toward selfDirection
 * times speed along x, LookAtDirection turns trueBody toward the matching stored angles, and
 * AdjustToGravity tilts the object toward the ground below. Subclasses must set thisTransform,
 * target and spawnPoint before the move helpers run.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{	
	//敌人层
	public const int enemyLayer = 13;

	//敌人追踪
	public bool isChase;
	//巡逻区域的范围,先按照x轴来算
	public int MoveRange;
	//转向速度
	public int turnSpeed;
	//巡逻速度
	public float speed;
	//forDaodan
	public float jumpSpeed;
	public int lifeCount = 3;

	//上一层是这个的会和敌人发生碰撞
	public LayerMask groundLayers; 

	//有GameObject默认的layer属性要特别关心哗哟
	public Vector3 selfDirection;
	public Vector3 spawnPoint;
	public Vector3 Negative;
	public Vector3 Positive;

	//物体死亡的动画发射位置
	public Transform particlePosition;
	public Transform trueBody;
	//死亡粒子
	public GameObject deadParticle;

	//是否死了
	protected bool isDead;

	//自己的位置
	protected Transform thisTransform;
	//追击目标
	protected Transform target;
	//生成的得分
	protected GameObject scorePre;
	
	protected void SuperStart()
	{
		//得到30分的预设,create一个ScorePre_30
		scorePre = Resources.Load("ScorePre_" + 30.ToString()) as GameObject;
	}

	//应用射线检测调整到当前的地面
	//这一步当移动到平台上时会有问题，不知道是为什么
	protected void AdjustToGravity()
	{
		//必须要离开身体IgnoreRaycast层~并移动位置发射射线，要不然会产生意想不到的问题
		int oldLayer = gameObject.layer;
		gameObject.layer = 2;
		
		Vector3 startUp = transform.up;
		// At a Time.deltaTime of 0.02 the ratio is 0.1, so the up vector moves only part of the
		// way toward the ground normal each step.
		float rotationRatio = Mathf.Clamp01(Time.deltaTime * 5);
		RaycastHit hit;
		
		Vector3 averageUp = Vector3.zero;
		// The loop runs once, casting one ray from a point one unit up, half a unit right and two
		// units ahead along selfDirection.
		for(int i = 0; i < 1; i ++)
		{
			Vector3 rayOrigin = transform.position + transform.up +  Quaternion.AngleAxis(360 * i / 8, transform.up) * (transform.right * 0.5f) + selfDirection.normalized * 2f;
			if(Physics.Raycast(rayOrigin, transform.up * -5, out hit, 5, groundLayers.value))
			{
				// Normals more than 60 degrees from the current up, such as walls, are skipped so
				// the enemy does not tilt onto them.
				if(Vector3.Angle(transform.up,hit.normal) < 60)
				{
					averageUp += hit.normal;
					Debug.DrawRay(hit.point,hit.normal,Color.red);
				}
			}
		}
		averageUp = (startUp + averageUp).normalized;
		startUp = (startUp + averageUp * rotationRatio).normalized;

		float angle = Vector3.Angle(transform.up, startUp);
		
		if(angle > 0.01f)
		{
			Vector3 cross = Vector3.Cross(transform.up, startUp).normalized;
			Quaternion rotation = Quaternion.AngleAxis(angle, cross);
			transform.rotation = rotation * transform.rotation;
		}
		//搞定之后teleport回去
		gameObject.layer = oldLayer;
	}
	//简单的边缘巡逻
	protected void SimpleMove()
	{
		// Direction flips only past the edges: with spawn x 10 and MoveRange 3 it turns right
		// below 7 and left above 13, keeping its heading in between.
		if(thisTransform.position.x < spawnPoint.x - MoveRange)
		{
			selfDirection = new Vector3(1,0,0);
		}
		else if(thisTransform.position.x > spawnPoint.x + MoveRange)
		{
			selfDirection = new Vector3(-1,0,0);
		}
		// The force is the gap between target and current velocity: speed 4 with an x velocity of
		// 1 gives 3, so the push fades as the enemy reaches full speed.
		Vector3 force = selfDirection * speed - rigidbody.velocity;
		if(rigidbody.useGravity)
			force.y = 0;
		rigidbody.AddForce(force * rigidbody.mass * Time.deltaTime * 2f, ForceMode.Acceleration);
	}
	//追踪目标
	protected void ChaseMove()
	{
		if(target.position.x > thisTransform.position.x)
		{
			selfDirection = new Vector3(1,0,0);
		}
		else
		{
			selfDirection = new Vector3(-1,0,0);
		}
		Vector3 force = selfDirection * speed - rigidbody.velocity;
		if(rigidbody.useGravity)
			force.y = 0;
		rigidbody.AddForce(force * rigidbody.mass * Time.deltaTime * 2f, ForceMode.Acceleration);
	}
	//某个转身动画
	protected void LookAtDirection ()
	{
		if(selfDirection.x == 1)
		{
			trueBody.localEulerAngles = Vector3.Lerp(trueBody.localEulerAngles, Positive, Time.deltaTime * turnSpeed);
		}
		else if(selfDirection.x == -1)
		{
			trueBody.localEulerAngles = Vector3.Lerp(trueBody.localEulerAngles, Negative, Time.deltaTime * turnSpeed);
		}
	}

	//简单的跳跃
	protected void Jump()
	{
		Vector3 vel = rigidbody.velocity;
		vel.y = jumpSpeed;
		rigidbody.velocity = vel;
	}
	
	//把母类的layer置为enemy层
	protected void SetLayer ()
	{
		gameObject.layer = enemyLayer;
	}

	//显示巡逻范围
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawRay(transform.position,Vector3.left * MoveRange);
		Gizmos.DrawRay(transform.position,Vector3.right * MoveRange);
	}

	protected void EmitDeadParticle()
	{
		Instantiate(deadParticle, particlePosition.position,Quaternion.identity);
	}
}
