/*
 * Drives the player character in a side-scrolling run: it loads and dresses the model, reads keys
 * and virtual buttons each frame to set speed, jumps and animation, and moves the body in the
 * physics step. Update handles input, the state-specific logic (running, flying, or the ShowTime
 * death and cannon sequence) and then advances the equipment-card timers. FixedUpdate handles card
 * expiry fallbacks, the Z-axis pull, camera limits and movement. The static statusInfos table, the
 * clocks UI and GameData change together whenever a card starts, ticks or ends. Awake must run
 * before Start because Start uses the model and renderers that Awake sets up.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Player : Character
{
	/// <summary>
	/// Timer record for one timed equipment card: enable marks it active, timeTick counts seconds
	/// since it started, and idx is the clock slot it shows on, with -1 meaning no slot has been
	/// assigned yet.
	/// </summary>
	public class StatusInfo {
		public float timeTick;
		public bool enable;
		public float duration;
		public int idx = -1;
		public StatusInfo(float duration) {
			this.duration = duration;
		}
	}	// end class
	/// <summary>
	/// Bitmask that selects only layer 8; CheckLowestPoint's downward ray hits nothing on other
	/// layers.
	/// </summary>
	private const int groundLayerMask = 1 << 8;

	public const int MAX_LIFE = 6;

	#region Status
	public PlayerStatus playStatus = PlayerStatus.Run;
	public int maxJumpCount = 2;
	/// <summary>
	/// Static, so the table is shared by every Player and outlives scene loads; InitStatusInfos
	/// rebuilds all six entries in Awake. Slots are fixed: 0 speed, 1 jump boost, 2 iron suit, 3
	/// scale, 4 invincible, 5 magnet.
	/// </summary>
	private static StatusInfo[] statusInfos = new StatusInfo[6];	// 状态表，负责管理装备卡的状态
	#endregion
	#region Position
	/// <summary>
	/// Respawn point used by Resurrection; NowLand updates it only while standing on ground that
	/// has no PlatformVelocity and is not tagged WenHao.
	/// </summary>
	private Vector3 lastIsgroundPoint = Vector3.zero;
	public Transform wheelGroup;				//车轮组件即为WheelGroup
	private CapsuleCollider selfCollider;	//玩家碰撞器
	public Vector3 jumpColliderCentre;		//跳动时碰撞器的中心位置
	public Vector3 jumpWheelCentre;			//车轮在跳动时的偏移量
	private Vector3 normalColliderCentre;	//正常状态时碰撞器的位置
	private Vector3 normalWheelCentre;		//正常状态时车轮的中心位置
	#endregion
	#region Shoot
	public GameObject tempBullet;			//子弹预设体
	private float shootRate;				//发射子弹速率
	private float shootTime;				//发射子弹时时间点
	public Transform small;					//玩家小号
	public Transform big;					//玩家大号
	#endregion
	#region Attribute
	public GameObject PlayerGameObject;

	[HideInInspector]
	public float magnetTime = -1;
	public float wingDuration = 5f;						//飞行翅膀持续时间
	public float magnetingDuration = 10f;				//磁力板持续时间
	public float wudiDuration = 10;						//无敌持续时间
	public float hunluanDuration = 10;					//混乱持续时间
	#endregion
	#region Animator
	public VirtualKeys virtualKeys;
	private bool lastIsFlying = false;
	public LayerMask groundLayers;										//与地面方向

	[System.NonSerialized]public Animation squrrelanim;	//松鼠动画播放器
	[System.NonSerialized]public AnimCtrl anim;				//松鼠动画控制器
	#endregion
	#region Jump
	public SkinnedMeshRenderer[] PlayerRenderer;	//只需控制小松鼠身体的渲染器
	public int jumpCount = 0;								//跳跃的次数统计
	public bool isJumping;
	[System.NonSerialized]
	public bool isSpecialTerrain = false;					//是否位于特殊地形模式下，如果为true，则无法进行跳跃
	#endregion

	public Rect ButtonArea;
	private float flyTime = 0;
	public bool canJump = true;
	public float attackRate = 0.3f;
	public float attackInvincible = 1.5f;
	private float airborneTime;
	public int life = MAX_LIFE;
	public Transform startPoint;
	private Ray checkRay;
	private RaycastHit checkhit;
	/// <summary>
	/// Set to 99999 once the Fly-state bob block has run, so that block does not run again.
	/// </summary>
	private int bobCount;											//计算Flying至Landing的动画转换次数
	private float bobTime;
	private float stopTime;
	public ParticleManager particleManager;
	private int idleIndex;
	private int lastInputDirection;
	private Transform endPoint;
	private Vector3 scale;
	public CameraTrack cameraTrack;
	private Vector3 lastPoint;
	/// <summary>
	/// Acceleration and deceleration rate in speed units per second: at 20, one 0.1 s frame adds or
	/// removes 2.
	/// </summary>
	private float startFactor = 20f;
	public GameObject stopCube;

	/// <summary>
	/// 角色自身的渲染器
	/// </summary>
	public Renderer[] selfRenderer;

	[HideInInspector]
	public Cannon cannon;
	[HideInInspector]
	public CannonNew cannonNew;
	[HideInInspector]
	public bool inCannon = false;
	[HideInInspector]
	public Vector3 cannonPos;
	public bool isCannoning = false;
	#region Card
	public bool isLookAt = true;					//是否转向
	public bool Winging = false;					//飞行翅膀卡牌效果
	public bool Magneting = false;					//磁性板卡牌效果
	public bool wuding = false;
	public bool hunluan = false;					//混乱卡牌效果
	[HideInInspector]
	public float wingTime = 0;						//飞行翅膀卡牌效果用到的变量
	[HideInInspector]
	public float wuditime = 0;
	[HideInInspector]
	public float hunluanTime = 0;					//混乱卡牌效果用到的变量
	public bool isFanzhuan = false;					//翻转卡效果
	public float fanzhuanDuration = 10f;			//翻转卡持续时间
	[HideInInspector]
	public float fanzhuanTime = 0;					//翻转卡用到的变量
	public bool secondJump = false;					//二段跳卡效果
	#endregion
	#region Attack
	public GameObject attackedStar;					//玩家攻击星星预设
	public bool isAttacking = false;						//玩家是否处于攻击状态
	private int attackIndex = 0;
	public bool isattackProcess = false;
	private float attackAtime;
	private float attackBtime;
	private float attackCtime;
	private float attackDtime;
	private float attackTime;
	private CtrlFistCollider ctrlfistCol;
	public LayerMask attackLayer;
	private Shader normalShader;
	private Shader hurtShader;
	private bool isHurt = false;
	public GameObject hurtAttack;
	#endregion
	#region Dead
	public bool isDead = false;										//角色是否死亡
	public bool isCatched = false;									//角色是否被捉住
	public GameObject endGUI;
	public ProgressBar progress;
	private bool bJump2Attack = false;

	public Texture[] expressionNormal;
	
	
	private bool isGround;
	private bool curLevelIsOver = false;
	#endregion
	#region UI
	/// <summary>
	/// Last pressed direction, +1 right and -1 left; compared with the sign of speed to decide
	/// whether to stop the brake effects.
	/// </summary>
	private int inputDirection = 1;
	private float jumpSpeed;
	private bool speedCard = false;
	public bool ironCard = false;
	private GameObject[] clocks;
	private TextMesh[] clockTexts;
	private GameSceneMenu sceneMenu;
	#endregion
	/// <summary>
	/// Order matters: FindGameObject must set startPoint, cameraTrack and the other scene
	/// references before the position is read and before InitStatusInfos reads the camera.
	/// </summary>
	void Awake()
	{
		tag = "Player";
		FindGameObject();
		lastIsgroundPoint = startPoint.position;
		InitHurtCollider();
		InitStatusInfos();

		// ======== 加载角色模型
		GameObject prefab = (GameObject)Resources.Load("Player/Samll/ComboSquirrel");
		PlayerGameObject = (GameObject)Instantiate(prefab);
		PlayerGameObject.transform.parent = transform;
		PlayerGameObject.transform.position = small.position;
		PlayerGameObject.transform.rotation = small.rotation;
		PlayerGameObject.transform.localScale = Vector3.one;
		PlayerRenderer = PlayerGameObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		selfRenderer = PlayerGameObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>();

		transform.position = lastIsgroundPoint;
		
		// Dresses the model in the cloth saved in GameData; -1 selects the default parts.
		ChoosePlayerSuit(GameData.GetInstance().GetEquippedCloth());
	
		// Stores twice the starting scale; the scale card applies it and Resume or expiry returns
		// to half of it, which is the original size.
		scale = transform.localScale * 2f;
		// Base jump speed; the boost cards multiply this value, never the current one, so the
		// boosts do not stack on each other.
		jumpSpeed = characterproperty.jumpSpeed;
		
		sceneMenu = (GameObject.Find("GUI")).GetComponent<GameSceneMenu>();
	}	// end Awake()

	/// <summary>
	/// Gives each of the three HurtCollider children a trigger BoxCollider in place of its
	/// RaycastCollider and sets a common 0.8 x 0.3 x 0.3 scale. Children 1 and 2 are then moved to
	/// their side offsets. The first lookups go through the whole scene, while the repositioning
	/// uses paths under this transform.
	/// </summary>
	private void InitHurtCollider() {
		
		BoxCollider box0 = GameObject.Find("HurtCollider/0").AddComponent<BoxCollider>();
		GameObject.Find("HurtCollider/0").GetComponent<RaycastCollider>().enabled = false;
		box0.isTrigger = true;
		box0.transform.localScale = new Vector3(0.8f, 0.3f, 0.3f);
		BoxCollider box1 = GameObject.Find("HurtCollider/1").AddComponent<BoxCollider>();
		GameObject.Find("HurtCollider/1").GetComponent<RaycastCollider>().enabled = false;
		box1.isTrigger = true;
		box1.transform.localScale = new Vector3(0.8f, 0.3f, 0.3f);
		BoxCollider box2 = GameObject.Find("HurtCollider/2").AddComponent<BoxCollider>();
		GameObject.Find("HurtCollider/2").GetComponent<RaycastCollider>().enabled = false;
		box2.isTrigger = true;
		box2.transform.localScale = new Vector3(0.8f, 0.3f, 0.3f);

		transform.Find("HurtCollider/1").localPosition = new Vector3(-0.797694f, -0.25f, 0);
		transform.Find("HurtCollider/2").localPosition = new Vector3(1.276605f, -0.25f, 0);
	}

	/// <summary>
	/// Sets the card durations in seconds (10, 15, 20, 15, 10, 10 for slots 0 to 5) and hides the
	/// three clock widgets. These must exist before ExecuteEquipCard or StatusInfoCheck run.
	/// </summary>
	private void InitStatusInfos() {
		// 初始化卡牌持续状态信息
		statusInfos[0] = new StatusInfo(10f);	// 速度翅膀
		statusInfos[1] = new StatusInfo(15);	// 弹跳劲爆
		statusInfos[2] = new StatusInfo(20);	// 钢铁U NA
		statusInfos[3] = new StatusInfo(15);	// 蒜泥鼠
		statusInfos[4] = new StatusInfo(10);	// 无敌
		statusInfos[5] = new StatusInfo(10);	// 吸收
		// 初始化卡牌UI信息
		clocks = new GameObject[3];
		clockTexts = new TextMesh[3];
		float cameraSize = cameraTrack.GetComponent<Camera>().orthographicSize;
		float aspect = System.Convert.ToSingle(Screen.width) / Screen.height;
		float width = aspect * cameraSize;
		for(int i = 0; i < clocks.Length; ++i) {
			clocks[i] = GameObject.Find("/GUI/EquipCardClocks/Clock" + (i + 1));
			clockTexts[i] = GameObject.Find("/GUI/EquipCardClocks/Clock" + (i + 1) + "/text").GetComponent<TextMesh>();
			// Lays the clocks out in a row with a 3.5 unit step: i = 0, 1, 2 gives x = -2.25,
			// 1.25, 4.75, and y and z are kept as they were.
			clocks[i].transform.localPosition = new Vector3((i - 1) * 3.5f + 1.25f, clocks[i].transform.localPosition.y, clocks[i].transform.localPosition.z);
			clocks[i].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Turns every child of the model off, then turns back on and retextures only the parts that
	/// belong to the chosen suit. -1 is the default look, and the other branches match the
	/// ClothShopSC styles. An index that matches no branch leaves the whole model hidden. The iron
	/// card and its expiry also call this to swap the suit at run time.
	/// </summary>
	private void ChoosePlayerSuit(int playerSuitIndex) {
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			child.SetActiveRecursively(false);
		}
		
		if (playerSuitIndex == -1)
		{
			for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
			{
				child = PlayerGameObject.transform.GetChild(i).gameObject;
				if (child.name.Equals("squrrel_body_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_body");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_head_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_hair_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_tail_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_joint"))
				{
					child.SetActiveRecursively(true);
				}
			}
		}
		else if (playerSuitIndex == (int)ClothShopSC.ECs_Style.Style_Initial)
		{
			for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
			{
				child = PlayerGameObject.transform.GetChild(i).gameObject;
				if (child.name.Equals("squrrel_body_clown_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_body_clown");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_head_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_hat_clown_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_clown");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_tail_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_candy_clown_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_candy_clown");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_joint"))
				{
					child.SetActiveRecursively(true);
				}
			}
		}
		else if (playerSuitIndex == (int)ClothShopSC.ECs_Style.Style_Scottish)
		{
			for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
			{
				child = PlayerGameObject.transform.GetChild(i).gameObject;
				if (child.name.Equals("squrrel_body_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_body_india");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_head_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_1_head_india");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_india_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_india");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_tail_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_joint"))
				{
					child.SetActiveRecursively(true);
				}
			}
		}
		else if (playerSuitIndex == (int)ClothShopSC.ECs_Style.Style_Technical)
		{
			for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
			{
				child = PlayerGameObject.transform.GetChild(i).gameObject;
				if (child.name.Equals("squrrel_body_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_body_robot");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_head_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_head_robot");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_light_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_light_robot");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_tail_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_tail_robot");
					child.renderer.material.mainTexture = texture;
					child.SetActiveRecursively(true);
				}
				else if (child.name.Equals("squrrel_joint"))
				{
					child.SetActiveRecursively(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs after Awake. The wheel, axis, centre-of-mass and collider setup comes first, because
	/// startColliderPos captures the normal collider and wheel positions that SetNormalCollider
	/// later restores.
	/// </summary>
	void Start()
	{
		SetWheel();
		LockedAxis();
		SetCentreOfMass();
		startColliderPos();
		anim = GetComponent<AnimCtrl>();
		squrrelanim = anim.animation_my;
		characterproperty.playerZaxis = transform.position.z;

		normalShader = Shader.Find("Unlit/Texture");	// 发光
		hurtShader = Shader.Find("Transparent/Diffuse");// 透明
		// Turns collisions between layer 9 and the enemy layer back on, in case an earlier hurt or
		// respawn left them off.
		Physics.IgnoreLayerCollision(9,Enemy.enemyLayer,false);

		life = MAX_LIFE;
		hurtAttack.SetActiveRecursively(false);
		// Clears the run counters and sets state 2, in which Update and FixedUpdate hold the
		// player idle until the first button press.
		GameState.starCount = 0;
		GameState.gemCount = 0;
		GameState.enemyScore = 0;
		GameState.state = 2;
		bJump2Attack = GameData.GetInstance().IsJumpAttackEquipped();
		SoundManager.PlayBgSound();
	}
	
	/// <summary>
	/// Applies one equipped card and returns true if it took effect. A timed card whose slot is
	/// already enabled falls through and returns false, so the same effect cannot be doubled. The
	/// health cards remove the card at once. The timed cards record the clock slot and are removed
	/// later by StatusInfoCheck. idxInArray also indexes the three-element clocks array, so it must
	/// be 0 to 2 for timed cards.
	/// </summary>
	public bool ExecuteEquipCard(int idxInArray, int cardType)
	{	
		// The analytics event is sent only for a valid index, even when the card then turns out to
		// be already active.
		if(idxInArray >= 0 && idxInArray < GameData.GetInstance().GetnEquippedCardsCount()) {
			SendUMengEvent(GameData.GetInstance().GetEquippedCardName(idxInArray));
		}
		// 无敌
		if (cardType == EquipmentInfo.TYPE_EXTRA_WUDI && !statusInfos[4].enable)
		{
			wuding = true;
			wuditime = Time.time;
			particleManager.EmitWudi(true);
			statusInfos[4].enable = true;
			statusInfos[4].timeTick = 0f;
			statusInfos[4].idx = idxInArray;
			clocks[idxInArray].SetActiveRecursively(true);
			return true;
		}
		// 恢复卡
		else if (cardType == EquipmentInfo.TYPE_EXTRA_FULLBLOOD)
		{	
			life = MAX_LIFE;
			GameData.GetInstance().DelEquippedCard(idxInArray);
			sceneMenu.UpdateEquipCardBtn(idxInArray);
			return true;
		}
		// 恢复卡
		else if (cardType == EquipmentInfo.TYPE_EXTRA_HALFBLOOD)
		{
			// Capped at MAX_LIFE: life 3 becomes 5, but life 5 gives 7, which is not below 6, so
			// it becomes 6.
			if (life + 2 < MAX_LIFE)
			{
				life += 2;
			}
			else
			{
				life = MAX_LIFE;
			}
			GameData.GetInstance().DelEquippedCard(idxInArray);
			sceneMenu.UpdateEquipCardBtn(idxInArray);
			return true;
		}
		// 速度翅膀
		else if (cardType == EquipmentInfo.TYPE_EXTRA_SPEEDUP && !statusInfos[0].enable)
		{
			Winging = true;
			// Raises the speed cap to 50. FixedUpdate ends Winging early once |speed| drops under
			// 40, and after that it eases the cap back toward 24 while speedCard remains set.
			characterproperty.normalMaxspeed = 50f;
			// Keeps the current facing. If direction.x is negative, the speed becomes -50.
			characterproperty.speed = 50f * Mathf.Sign(characterproperty.direction.x);
			wingTime = Time.time;
			speedCard = true;
			statusInfos[0].enable = true;
			statusInfos[0].timeTick = 0f;
			statusInfos[0].idx = idxInArray;
			clocks[idxInArray].SetActiveRecursively(true);
			return true;
		}
		// 磁吸符
		else if(cardType == EquipmentInfo.TYPE_EXTRA_CITIE && !statusInfos[5].enable)
		{
			Magneting = true;
			magnetTime = Time.time;
			particleManager.SetMagnetMove(true);
			particleManager.EmitXishou(true);
			statusInfos[5].enable = true;
			statusInfos[5].timeTick = 0f;
			statusInfos[5].idx = idxInArray;
			clocks[idxInArray].SetActiveRecursively(true);
			return true;
		}
		// 弹跳劲爆
		else if (cardType == EquipmentInfo.TYPE_EXTRA_TANHUA && !statusInfos[1].enable)
		{
			// Jump speed becomes 1.45 times the base speed; for example, a base of 20 gives 29.
			characterproperty.jumpSpeed = jumpSpeed * 1.45f;
			statusInfos[1].enable = true;
			statusInfos[1].timeTick = 0f;
			statusInfos[1].idx = idxInArray;
			clocks[idxInArray].SetActiveRecursively(true);
			return true;	
		}
		// 蒜泥鼠
		else if (cardType == EquipmentInfo.TYPE_EXTRA_SCALE && !statusInfos[3].enable)
		{
			transform.localScale = scale;
			// The 1.2 boost applies only if no other boost is active. With the jump card already
			// running, the 1.45 value stays.
			if (jumpSpeed == characterproperty.jumpSpeed)
			{
				characterproperty.jumpSpeed = jumpSpeed * 1.2f;
			}
			statusInfos[3].enable = true;
			statusInfos[3].timeTick = 0f;
			statusInfos[3].idx = idxInArray;
			clocks[idxInArray].SetActiveRecursively(true);
			return true;
		}
		// 钢铁U NA
		else if (cardType == EquipmentInfo.TYPE_EXTRA_IRON && !statusInfos[2].enable)
		{
			ChoosePlayerSuit((int)ClothShopSC.ECs_Style.Style_Technical);
			ironCard = true;
			statusInfos[2].enable = true;
			statusInfos[2].timeTick = 0f;
			statusInfos[2].idx = idxInArray;
			clocks[idxInArray].SetActiveRecursively(true);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Logs the card and reports a use_item analytics event through the Android plugin or the iOS
	/// binding; other platforms only log.
	/// </summary>
	private void SendUMengEvent(string cardName) {
		Debug.Log("cardName = " + cardName);
		if(Application.platform == RuntimePlatform.Android) {
			AndroidPlugin.CallAndroidFunction(AndroidPlugin.ANDROID_UMENG_EVENT_FUNCTION, "use_item," + cardName);
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			UMengBinding.UMengOnEvent("use_item", cardName);
		}
	}

	/// <summary>
	/// Undoes the visual and speed effects of the speed, scale, jump and iron cards. It does not
	/// touch statusInfos, so their timers keep running until StatusInfoCheck clears them.
	/// </summary>
	private void Resume()
	{
		transform.localScale = scale * 0.5f;
		characterproperty.jumpSpeed = jumpSpeed;
		ChoosePlayerSuit(GameData.GetInstance().GetEquippedCloth());

		Winging = false;
		particleManager.SetShield(false);
		particleManager.EmitSuperRun(false);
		speedCard = false;
		ironCard = false;
	}

	// 负责管理装备卡信息
	private void StatusInfoCheck(float deltaTime) {
		for(int i = 0; i < statusInfos.Length; ++i) {
			if(statusInfos[i].enable) {
				if(isDead) {
					GameData.GetInstance().DelEquippedCard(statusInfos[i].idx);
					clocks[statusInfos[i].idx].SetActiveRecursively(false);
					statusInfos[i].enable = false;
					sceneMenu.UpdateEquipCardBtn(statusInfos[i].idx);
				} else {
					statusInfos[i].timeTick += deltaTime;
					// Remaining seconds as text. With duration 10 and 2.5 s elapsed this is "7.5":
					// the dot is at 1, there are not two decimals, and the result is "07:50".
					// "12.3456" has the dot at 2 and gives "12:34". Text with no dot leaves the
					// label unchanged.
					string remaining = string.Empty + (statusInfos[i].duration - statusInfos[i].timeTick);
					int dotIndex = remaining.IndexOf(".");
					if(dotIndex > 0) {
						bool hasTwoDecimals = (dotIndex + 2 < remaining.Length);
						clockTexts[statusInfos[i].idx].text = (dotIndex == 1 ? "0" : string.Empty) + 
						remaining.Substring(0, dotIndex) + ":" + remaining.Substring(dotIndex + 1, (hasTwoDecimals ? 2 : 1)) + (hasTwoDecimals ? string.Empty : "0");
					}
					// Expiry restores only this slot's effect, so cards that share a field can end
					// in any order. For example, both slots 1 and 3 reset jumpSpeed to the base
					// value.
					if(statusInfos[i].timeTick >= statusInfos[i].duration) {
						Debug.Log(i + "  finish");
						if(i == 0) {
							Winging = false;
							particleManager.SetShield(false);
							particleManager.EmitSuperRun(false);
							speedCard = false;
						} else if(i == 1) {
							characterproperty.jumpSpeed = jumpSpeed;
						} else if(i == 2) {
							ChoosePlayerSuit(GameData.GetInstance().GetEquippedCloth());
							ironCard = false;
						} else if(i == 3) {
							transform.localScale = scale * 0.5f;
							characterproperty.jumpSpeed = jumpSpeed;
						} else if(i == 4) {
							wuding = false;
							particleManager.EmitWudi(false);
						} else if(i == 5) {
							Magneting = false;
							particleManager.SetMagnetMove(false);
							particleManager.EmitXishou(false);
							magnetTime = -1;
						}

						GameData.GetInstance().DelEquippedCard(statusInfos[i].idx);
						clocks[statusInfos[i].idx].SetActiveRecursively(false);
						statusInfos[i].enable = false;
						sceneMenu.UpdateEquipCardBtn(statusInfos[i].idx);
					}
				}
			}
		}
	}

	/// <summary>
	/// Latch set by LevelOver; Update checks it so the end-of-level and fall-death paths run only
	/// once per level.
	/// </summary>
	public void SetCurLevelIsOver(bool isOver) {
		curLevelIsOver = isOver;
	}

	public bool CurLevelIsOver() {
		return curLevelIsOver;
	}

	/// <summary>
	/// The player has passed EndTerrain: the run is recorded in the level, the next level opens, and the
	/// result screen follows through Loading.
	/// </summary>
	void LevelOver() {
		SetCurLevelIsOver(true);
		GameData data = GameData.GetInstance();
		data.GetCurLevelInfo().SetLastRecord(GameState.gameTime, GameState.gemCount, GameState.starCount, GameState.enemyScore);
		data.CurQuestLevelComplete();
		// The level record and the progress are saved before the scene changes; Loading then opens
		// EndScene.
		data.Save(null);
		LoadingScript.levelName = "EndScene";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Scene lookups by name and tag; each one throws if its object is missing, and Awake depends
	/// on all of them.
	/// </summary>
	private void FindGameObject()
	{
		endPoint = GameObject.Find("EndTerrain").transform;
		startPoint = GameObject.FindWithTag("StartPoint").transform;
		cameraTrack = GameObject.FindWithTag("MainCamera").GetComponent<CameraTrack>();
		virtualKeys = GameObject.FindWithTag("VirtualKeys").GetComponent<VirtualKeys>();
		progress = GameObject.Find("/GUI/GameInfo/ProgressBar").GetComponent<ProgressBar>();
	}
	
	/// <summary>
	/// 作用是将玩家角色与相关组件属性回归的重来关卡与重来关卡初始时的位置
	/// </summary>
	public void ResetPlayer()
	{
		LockedAxis();
		anim.animation_my.Stop();
		playStatus = PlayerStatus.Run;
		lastIsFlying = false;
		isSpecialTerrain = false;
		jumpCount = 0;
		flyTime = 0;
		life = MAX_LIFE;
		transform.position = startPoint.position;
		cameraTrack.cameraattribute.cameraMoveLimit.yMin = transform.position.y - 6f;
		characterproperty.playerZaxis = startPoint.position.z;
		characterproperty.speed = 0f;
		characterproperty.extraSpeed = 0f;
		cameraTrack.enabled = true;
		isDead = false;
		GameObject.Find("GameInfo").GetComponent<GameInfoMono>().duration = GameState.duration;
		// Setting velocity is skipped on a kinematic body, which is how the body stays during the
		// idle start states.
		if(!this.rigidbody.isKinematic) {
			rigidbody.velocity = Vector3.zero;
		}
		particleManager.setFlyParticle(false);
		cameraTrack.cameraattribute.normalTrack = true;
		Physics.IgnoreLayerCollision(9,Enemy.enemyLayer,false);
	}
	
	/// <summary>
	/// 复活角色，设定好复活时候的相关参数（如果动画等等，与角色属性等等）
	/// </summary>
	public void Resurrection()
	{
		LockedAxis();
		anim.animation_my.Stop();
		anim.PlayStand();
		playStatus = PlayerStatus.Run;
		Physics.IgnoreLayerCollision(9,Enemy.enemyLayer,true);
		isHurt = true;
		cameraTrack.enabled = true;
		Invoke("ResetHurt",3f);
		foreach(SkinnedMeshRenderer smr in selfRenderer)
		{
			smr.material.shader = hurtShader;
		}
		isSpecialTerrain = false;
		GameObject.Find("GameInfo").GetComponent<GameInfoMono>().duration = 200f;
		
		jumpCount = 0;
		flyTime = 0;
		life = MAX_LIFE;
		// At the start point the body goes exactly there; anywhere else it is dropped from 3 units
		// higher so it lands on the ground instead of inside it.
		if (lastIsgroundPoint.x == startPoint.position.x)
		{
			Debug.Log("==");
			transform.position = lastIsgroundPoint;
		}
		else
		{
			Debug.Log("!=");
			transform.position = lastIsgroundPoint + Vector3.up * 3f;
		}
		cameraTrack.cameraattribute.cameraMoveLimit.yMin = transform.position.y - 6f;
		characterproperty.playerZaxis = startPoint.position.z;
		characterproperty.speed = 0f;
		characterproperty.extraSpeed = 0f;
		isDead = false;
	}

	/// <summary>
	/// Per-frame input and animation. It waits while tips are shown, starts the run on the first
	/// press in state 2, ends the level past endPoint, runs the branch for playStatus, and finally
	/// ticks the card timers.
	/// </summary>
	void Update()
	{		
		if (GameSceneMenu.bShowTips)
		{
			return;
		}

		// The first press leaves the waiting state: physics is enabled and the camera resets. The
		// check below then returns in the same frame only if the state is still 1 or 2.
		if(GameState.state == 2 && MyInput.GetButtonDown()) {
			GameState.state = 0;
			anim.PlayNormalRun();
			rigidbody.isKinematic = false;
			cameraTrack.cameraattribute.ResetPos();
		}
		if(GameState.state == 1 || GameState.state == 2) {
			anim.PlayIdle();
			return;
		}
		if(!isDead && !CurLevelIsOver() && transform.position.x >= endPoint.position.x) {
			LevelOver();
		}

		switch (playStatus)
		{
		case PlayerStatus.Run:
			// A fall counts as death once the body is 10 units below the camera's lower limit.
			if(transform.position.y < cameraTrack.cameraattribute.cameraMoveLimit.yMin - 10 
				&& !isDead && !CurLevelIsOver()) 
			{
				Debug.Log(transform.position.x + "  " + lastIsgroundPoint.x);
				// Keeps the respawn point out of the hole. With ground at x = 100 and a fall at
				// 98.5, the gap of 1.5 is under 3, so the point moves 4 units away to 104.
				if(Mathf.Abs(transform.position.x - lastIsgroundPoint.x) < 3)
				{
					lastIsgroundPoint += lastIsgroundPoint.x >= transform.position.x ?
						Vector3.right * 4 : Vector3.right * (-4);
				}
				PlayerDead();
			}
			if(!isSpecialTerrain)
			{
				// Jump input is read before movement. A cannon jump ends the frame here, so no
				// running input is applied while it flies.
				playerJump();
				if (isCannoning)
					return ;
			}
			if((Input.GetKey(KeyCode.LeftArrow) || virtualKeys.virtualKey[0].GetButton()) && !isSpecialTerrain)
			{
				inputDirection = -1;
				// Changing direction while slower than half the cap starts again from 0; at the
				// default cap of 12, that means any |speed| under 6.
				if(lastInputDirection != inputDirection && Mathf.Abs(characterproperty.speed) < Mathf.Abs(characterproperty.normalMaxspeed / 2f))
				{
					characterproperty.speed = 0f;
				}
				lastInputDirection = inputDirection;
				if(characterproperty.speed > 0)
				{
					characterproperty.speed = 0f;
				}
				else
				{
					// Negative speed means moving left; the clamp below keeps the value within
					// plus or minus normalMaxspeed.
					characterproperty.speed -= Time.deltaTime * startFactor;
				}
				characterproperty.speed = Mathf.Clamp(characterproperty.speed,-characterproperty.normalMaxspeed,characterproperty.normalMaxspeed);
				//快速跑步时，点击方向键会发生减速
				if(characterproperty.speed > 0f && anim.animation_my.IsPlaying("run fast") && isGrounded())
				{
					anim.FastRuntoStop();
					SoundManager.playStop();
					particleManager.SetRuntoStop(true);	//产生刹车粒子
					particleManager.SetBrake(true);
				}
			}
			else if((Input.GetKey(KeyCode.RightArrow) || virtualKeys.virtualKey[1].GetButton()) && !isSpecialTerrain)
			{
				inputDirection = 1;
				if(lastInputDirection != inputDirection && Mathf.Abs(characterproperty.speed) < Mathf.Abs(characterproperty.normalMaxspeed / 2f))
				{
					characterproperty.speed = 0f;
				}
				lastInputDirection = inputDirection;
				if(characterproperty.speed < 0f)
				{
					characterproperty.speed = 0f;
				}
				else
				{
					characterproperty.speed += Time.deltaTime * startFactor;
				}
				characterproperty.speed = Mathf.Clamp(characterproperty.speed,-characterproperty.normalMaxspeed,characterproperty.normalMaxspeed);
				//快速跑步时，点击方向键会发生减速
				if(characterproperty.speed < 0f && anim.animation_my.IsPlaying("run fast") && isGrounded())
				{
					anim.FastRuntoStop();
					SoundManager.playStop();
					particleManager.SetRuntoStop(true);
					particleManager.SetBrake(true);
				}
			}
			//两个方向键都没按，且速度不为0，发生减速
			else
			{
				// With no key held, speed eases toward 0 by startFactor per second and is clamped
				// so it cannot pass 0. For example, 10 falls to 8 after 0.1 s.
				if(characterproperty.speed > 0f)
				{
					characterproperty.speed -= Time.deltaTime * startFactor;
					characterproperty.speed = Mathf.Clamp(characterproperty.speed,0f,characterproperty.normalMaxspeed);
				}
				else 
				{
					characterproperty.speed += Time.deltaTime * startFactor;
					characterproperty.speed = Mathf.Clamp(characterproperty.speed,-characterproperty.normalMaxspeed,0f);
				}
				if(Mathf.Round(characterproperty.speed) == 0 && anim.animation_my.IsPlaying("run") && !anim.animation_my.IsPlaying("landing B"))
				{
					anim.PlayStand();
				}
			}
			//朝着移动方向相同时，停止刹车效果
			if(Mathf.Sign(characterproperty.speed) == inputDirection || characterproperty.speed == 0f)
			{
				particleManager.SetRuntoStop(false);
				particleManager.SetBrake(false);
				anim.animation_my.Stop("fastrun to stop");
			}
			//落地
			if(isGrounded())
			{            
				//起跳跳到时着陆发生落地动画，一般第二次跳跃后会发生
				if(isJumping && lastTime + 0.1f < Time.time)
				{
					secondJump = false;
					anim.PlayLanding();
					// Vertical velocity is zeroed on landing, and jumpCount is reset so both jumps
					// are available again.
					Vector3 v = rigidbody.velocity;
					v.y = 0;
					rigidbody.velocity = v;
					SoundManager.Landing();
					particleManager.LandingParticle();
					particleManager.UnTrail();
					particleManager.RotateTrail(false);
					jumpCount = 0;
					isJumping = false;
					hurtAttack.SetActiveRecursively(false);
					stopCube.transform.localPosition = new Vector3(0.75f,0.75f, 0f);
				}
				// Idle time counts only while standing still on the ground. Any movement or
				// airtime resets both the timer and the idle stage.
				if(characterproperty.speed == 0f && airborneTime == 0f)
				{
					stopTime += Time.deltaTime;
				}
				else
				{
					stopTime = 0f;
					idleIndex = 0;
				}
				// Each idle stage plays once, in order: turn and idle after 3 s, hurry after 6 s,
				// and sit after 10 s. idleIndex moves to the next stage after each one.
				if(stopTime > 3 && idleIndex == 0)
				{
					idleIndex++;
					if(characterproperty.direction.x == 1f)
					{
						anim.StandTurn();
						anim.StandIdleA();
					}
					else
					{
						anim.StandTurnB();
						anim.StandIdleAFlip();
					}
				}
				if(stopTime > 6 && idleIndex == 1)
				{
					if(characterproperty.direction.x == 1f)
					{
						anim.StandHurry();
					}
					else
					{
						anim.StandHurryFlip();
					}
					idleIndex++;
				}
				if(stopTime > 10 && idleIndex == 2)
				{
					if(characterproperty.direction.x == 1f)
					{
						anim.Sit();
					}
					else
					{
						anim.SitFlip();
					}
					idleIndex++;
				}
			}
			//腾空：位于空中时，不会执行任何的动画
			if(!isGrounded())
			{
				airborneTime += Time.deltaTime;
				if(airborneTime > 0.05f)
				{
					particleManager.RunParticle(false);
				}
			}
			// 只有满足是地面且不是跳跃时可以执行restand，跳跃的下落情况中没有任何事件
			if(isGrounded() && !isJumping)
			{
				airborneTime = 0f;
				// && binds tighter than ||. Fast-run effects play when rounded |speed| is above
				// the cap, or when the cap is above 20 while no speed card is active.
				if(Mathf.Round(Mathf.Abs(characterproperty.speed)) > characterproperty.normalMaxspeed || characterproperty.normalMaxspeed > 20f && !speedCard)
				{
					// Dust size grows with speed: at speed 12, min is 0.35 * 12 / 5 = 0.84 and max
					// is 0.6 * 12 / 5 = 1.44.
					particleManager.particleArray[0].GetComponent<ParticleEmitter>().minSize = 0.35f * Mathf.Abs(characterproperty.speed) / 5;
					particleManager.particleArray[0].GetComponent<ParticleEmitter>().maxSize = 0.6f * Mathf.Abs(characterproperty.speed) / 5;
					particleManager.RunParticle(true);
					if (!anim.animation_my.IsPlaying ("landing B")) {
						anim.PlayFastRun ();
					} 
					// At the cap, the fast-run clip is played 1.5 times faster.
					if (Mathf.Round (Mathf.Abs (characterproperty.speed)) >= characterproperty.normalMaxspeed) {
						if (anim.animation_my.IsPlaying ("run fast")) {
							particleManager.EmitSuperRun (true);
						} else {
							particleManager.EmitSuperRun (false);
						}
						particleManager.SetSpeedLine (true);
						anim.runfast.speed = 1.5f;
					} else {
						anim.runfast.speed = 1;
					}
				}
				else
				{
					particleManager.EmitSuperRun(false);
					particleManager.SetSpeedLine(false);
					if(Mathf.Abs(Mathf.Round(characterproperty.speed)) > 0f && !anim.animation_my.IsPlaying("landing B"))
					{
						if(Mathf.Sign(characterproperty.speed) == inputDirection)
						{
							if(!anim.animation_my.IsPlaying("landing B"))
							{
								anim.PlayRun();	
							}
						}
						else
						{
							if(!anim.animation_my.IsPlaying("landing B"))
							{
								anim.PlayStand();
							}
						}
					}
					else
					{
						particleManager.RunParticle(false);
						if(!anim.animation_my.IsPlaying("landing B") && stopTime < 3)
						{
							anim.PlayStand();
						}
					}
				}
			}			
			break;
		case PlayerStatus.Fly:
			particleManager.RunParticle(false);
			Fly();
			// This runs once bobTime is 2.5 s in the past, then moves bobTime far ahead so the bob
			// stop and fly restart happen only once.
			if((bobTime + 2.5f) < Time.time)
			{
				particleManager.SetBob(false);
				anim.animation_my.Stop();
				anim.PlayFly();
				characterproperty.flySpeed = Mathf.Lerp(characterproperty.flySpeed,15f, Time.deltaTime);
				bobTime = 99999f;
			}
			// The GUI Rect has its origin at the top left while the input position has it at the
			// bottom left, so y is flipped before the test. Presses inside ButtonArea do not lift
			// the player.
			if(MyInput.GetButton() && !ButtonArea.Contains(new Vector2(MyInput.GetButtonPosition().x,Screen.height-MyInput.GetButtonPosition().y)))
			{
				FlyUp();
				// flyTime moves 3 units per second within -1 to 1. Holding for 0.2 s from 0 gives
				// 0.6, which drives the fly-up clip; negative values drive the fly-down clip.
				flyTime += Time.deltaTime * 3;
			}
			else
			{
				flyTime -= Time.deltaTime * 3;
			}
			flyTime = Mathf.Clamp(flyTime,-1,1);
			if(flyTime > 0)
			{
				anim.SetFlyingUpNormalizedTime(flyTime);
				anim.SetFlyingDownNormalizedTime(0);
			}
			else
			{
				anim.SetFlyingUpNormalizedTime(0);
				anim.SetFlyingDownNormalizedTime(-flyTime);
			}
			break;
		case PlayerStatus.ShowTime:
			if(isDead)
			{
				// The dead body is frozen except on Y once it lands. In the air, its velocity is
				// pulled toward (-20 times the facing direction, -30, 0).
				if(isGrounded())
				{
					if(!this.rigidbody.isKinematic) {
						rigidbody.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY;
					}
					anim.PlayJumpDieLand();
				}
				else
				{
					if(!this.rigidbody.isKinematic) {
						rigidbody.velocity = Vector3.Lerp(rigidbody.velocity,new Vector3(-characterproperty.direction.x * 20, -30, 0), Time.deltaTime * 5);
					}
				}
			}
			particleManager.RotateTrail(false);
			particleManager.RunParticle(false);
			particleManager.UnTrail();
			break;
		}

		StatusInfoCheck(Time.deltaTime);
	}
	
	/// <summary>
	/// Physics step. It ends card effects that the status table does not track, eases the speed
	/// cap, handles the orientation card, and moves or clamps the body according to playStatus.
	/// </summary>
	void FixedUpdate()
	{
		if(GameState.state == 1 || GameState.state == 2) {
			if(isGrounded()) {
				// In the idle states the body becomes kinematic once it is grounded, and Update
				// turns physics back on at the first press.
				rigidbody.isKinematic = true;
			}
			return ;
		}
		// 吸收卡不处于状态表管理时，按持续时间结束吸取
		if(Magneting && !statusInfos[5].enable && magnetTime + magnetingDuration < Time.time && magnetTime != -1)
		{
			Magneting = false;
			particleManager.SetMagnetMove(false);
			particleManager.EmitXishou(false);
			magnetTime = -1;
		}
		if(wuding && !statusInfos[4].enable && wuditime + wudiDuration < Time.time)
		{
			wuding = false;
			particleManager.EmitWudi(false);
		}
		if(hunluan && hunluanTime + hunluanDuration < Time.time)
		{
			hunluan = false;
			particleManager.EmitHunluan(false);
			// Swapping the two virtual keys again restores the controls; the swap undoes itself in
			// the same way as SetFlipControl.
			VirtualKey leftKey = virtualKeys.virtualKey[0];
			virtualKeys.virtualKey[0] = virtualKeys.virtualKey[1];
			virtualKeys.virtualKey[1] = leftKey;
		}
		if(Winging) {
			if (wingTime + wingDuration < Time.time)
			{
				Winging = false;
				particleManager.SetShield(false);
			}
			if (Mathf.Abs(characterproperty.speed) < 40) {
				Winging = false;
				particleManager.SetShield(false);
				particleManager.EmitSuperRun (false);
			}
		} else {
			// When Winging is off, the cap eases toward 24 while speedCard is set and toward 12
			// otherwise, at a rate of 5 * deltaTime per step.
			characterproperty.normalMaxspeed = Mathf.Lerp(characterproperty.normalMaxspeed, speedCard ? 24f : 12f, Time.deltaTime * 5);
		}

		if(isFanzhuan && fanzhuanTime + fanzhuanDuration < Time.time)
		{
			isFanzhuan = false;
			if(Screen.orientation == ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
			else
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		//三种状态的不同表现
		if(playStatus == PlayerStatus.Run)
		{
			Vector3 curpos = transform.position;
			//时刻保持人物的稳定，在Z轴正方向从零往前走
			curpos.z = Mathf.Lerp(curpos.z,characterproperty.playerZaxis,Time.deltaTime * 10);
			transform.position = curpos;
			//用ray探测从玩家位置点向下的射线，定义游戏场景最低点及是否发生摔倒死亡情况
			CheckLowestPoint();
			//非地形
			if(!isSpecialTerrain)
			{
				if(isGrounded())
				{
				}
				//不在地面时的表现
				else if(characterproperty.direction.x == 1)
				{
					// In the air, the body rotates back to upright facing right, or to 175 degrees
					// about Y when facing left.
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, Time.deltaTime * 10);
					
				}
				else
				{
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 175, 0), Time.deltaTime * 10);
				}
				if(isLookAt)
				{
					RotateToDirection();
				}
				if(!isDead) 
				{
					// NowLand updates platformSpeed and the respawn point only while alive, so a
					// dying body cannot move the respawn.
					NowLand();
				}
				NormalMove();
			}
			//特殊地形
			else if(isGrounded())
			{
				SpecialMove();
				ProbeLand();
				AddDownForce();
				UnLockedAxis();
				characterproperty.extraSpeed = Mathf.Lerp(characterproperty.extraSpeed,0,Time.deltaTime / 2);
			}
		}
		
		if(playStatus == PlayerStatus.Fly)
		{
			//飞行时在Z轴上的表现
			Vector3 curpos = transform.position;
			curpos.z = Mathf.Lerp(curpos.z,characterproperty.playerZaxis,Time.deltaTime * 10);
			transform.position = curpos;
			//人物受到摄影机视角的上下限制
			curpos.y = Mathf.Clamp(curpos.y, cameraTrack.lowestPoint, cameraTrack.highestPoint -3);
			transform.position = curpos;
		}
	}
	
	/// <summary>
	/// Handles jump input, up to maxJumpCount jumps per airtime, with a cannon entry in place of
	/// the jump when next to a cannon and facing right. Holding the key calls Jump every frame, and
	/// extraSpeed decays at the end of the method.
	/// </summary>
	void playerJump()
	{
		if(!canJump) return;
		if(virtualKeys.virtualKey[3].GetButtonDown() || Input.GetKeyDown(KeyCode.Space))
		{
			if(jumpCount < maxJumpCount)
			{
				if (inCannon && (characterproperty.direction.x == 1))
				{
					playStatus = PlayerStatus.ShowTime;
					lastIsFlying = false;
					anim.SphereState();
					isCannoning = true;
					// The arc peaks 10 units above the halfway point to the cannon and lasts 1 s,
					// which matches the 1 s wait in JumpInCannon before the player is hidden.
					ParabolaFun(transform,transform.position, transform.position + (cannonPos - transform.position) / 2.0f + Vector3.up * 10, cannonPos, 1);
					StartCoroutine(JumpInCannon(1));
					return ;
				}
				if(jumpCount == 0) // 起跳
				{
					anim.PlayUpJump();
					particleManager.EmitSuperRun(false);
					SoundManager.playJump();
					stopCube.transform.localPosition = new Vector3(1f, 0.75f, 0);
				}
				else // 二次跳
				{
					// With the jump-attack item equipped, the second jump uses the attack clip and
					// sets secondJump instead of the burst particles.
					if(!bJump2Attack) {
						anim.PlayUpJump();
					} else {
						anim.PlayerUPJumpC();
					}
					particleManager.EmitSuperRun(false);
					SoundManager.playlongJump();
				}
				if(jumpCount == 0)
				{
					particleManager.JumpUpParticle();
				}
				else
				{
					if(bJump2Attack) {
						secondJump = true;
					} else {
						particleManager.Burst();
						particleManager.SecondJumpParticle();
					}
					if(anim.isB)
					{
						particleManager.RotateTrail(true);
					}
				}
				particleManager.RunParticle(false);
				jumpCount++;
				isJumping = true;
				// The hurt-attack object is turned on 0.25 s after each jump; landing turns it
				// off.
				Invoke("SetHurtAttack",0.25f);
				lastTime = Time.time;
			}
		}
		if(virtualKeys.virtualKey[3].GetButton() || Input.GetKey(KeyCode.Space))
		{
			Jump();
		}
		// Rounding to 0 means |extraSpeed| is under 0.5, and then it snaps to 0; otherwise it
		// eases toward 0 at 3 * deltaTime per frame.
		if(Mathf.Round(characterproperty.extraSpeed) == 0f)
		{
			characterproperty.extraSpeed = 0;
		}
		else
		{
			characterproperty.extraSpeed = Mathf.Lerp(characterproperty.extraSpeed,0,Time.deltaTime * 3);
		}
	}
	
	/// <summary>
	/// Casts a ray 300 units straight down, starting 3 units above the body and 3 units ahead in
	/// the facing direction, against layer 8. The camera's lower limit eases toward the hit point
	/// and then toward a tag-specific offset below it. No hit leaves the limit unchanged.
	/// </summary>
	private void CheckLowestPoint()
	{
		checkRay = new Ray(transform.position + Vector3.up * 3 + new Vector3(3, 0, 0) * characterproperty.direction.x ,-Vector3.up);
		//定义从玩家角色开始，向下延伸300未长度的rayhit值
		if (Physics.Raycast(checkRay, out checkhit, 300, groundLayerMask))
		{
			lastPoint = checkhit.point;
			cameraTrack.cameraattribute.cameraMoveLimit.yMin = Mathf.Lerp(cameraTrack.cameraattribute.cameraMoveLimit.yMin, checkhit.point.y, Time.deltaTime * 10);
			switch(checkhit.transform.tag)
			{
			// On Round ground the limit drops 13 below the hit point when speed is over 40, and 5
			// below it otherwise.
			case "Round":               //滚石，小于40m离开速度和大于40m离开速度对摄影机视觉表现不同
				if(characterproperty.speed > 40f)
				{
					cameraTrack.cameraattribute.cameraMoveLimit.yMin = Mathf.Lerp(cameraTrack.cameraattribute.cameraMoveLimit.yMin, checkhit.point.y - 13, Time.deltaTime * 10);
				}
				else
				{
					cameraTrack.cameraattribute.cameraMoveLimit.yMin = Mathf.Lerp(cameraTrack.cameraattribute.cameraMoveLimit.yMin, checkhit.point.y - 5, Time.deltaTime * 10);
				}
				break;
			case "wave":                //海浪，在海浪上奔跑是年底随浪下落
				// On waves the limit follows the wave object's own position, not the hit point, so
				// it moves with the wave.
				cameraTrack.cameraattribute.cameraMoveLimit.yMin = Mathf.Lerp(cameraTrack.cameraattribute.cameraMoveLimit.yMin, checkhit.transform.position.y-8, Time.deltaTime * 10);
				break;
			default:
				cameraTrack.cameraattribute.cameraMoveLimit.yMin = Mathf.Lerp(cameraTrack.cameraattribute.cameraMoveLimit.yMin, checkhit.point.y - 10, Time.deltaTime * 10);
				cameraTrack.cameraattribute.minDistance = 18;
				break;
			}
		}
	}
	
	void Shoot()
	{
		UnityEngine.Object.Instantiate(tempBullet, transform.position + transform.right * 2.25f + Vector3.up * 1, Quaternion.identity);
	}
	
	/// <summary>
	/// Checks each wheel's ground contact. Every wheel overwrites platformSpeed, so the last wheel
	/// in wheelList decides the value.
	/// </summary>
	void NowLand()
	{
		foreach (WheelCollider wheel in wheelList)
		{
			WheelHit wheelhit;
			if(wheel.GetGroundHit(out wheelhit))
			{
				if(wheelhit.collider.transform.GetComponent<PlatformVelocity>())
				{
					platformSpeed = wheelhit.collider.transform.GetComponent<PlatformVelocity>().selfVecocity;
				}
				else
				{
					platformSpeed = Vector3.zero;
					if (!wheelhit.collider.CompareTag("WenHao"))
					{
						lastIsgroundPoint = transform.position;
					}
				}
			}
			else
			{
				platformSpeed = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Tilts the body toward the average ground normal. Layer 2 is Unity's Ignore Raycast layer,
	/// and the body sits on it during the probes so the rays skip its own colliders. The layer is
	/// restored afterward.
	/// </summary>
	void AdjustToGravity()
	{
		int originalLayer = gameObject.layer;
		gameObject.layer = 2;
		Vector3 currentUp = transform.up;
		float t = Mathf.Clamp01(Time.deltaTime * 5);
		RaycastHit hit;
		Vector3 sum = Vector3.zero;
		
		// i takes the values 0, 2, 4 and 6, giving angles of 0, 90, 180 and 270 degrees: four
		// probes, one unit out around the up axis and nudged half a unit along the direction.
		for(int i=0; i < 8; i+=2)
		{
			Vector3 newCenter = transform.position + transform.up + Quaternion.AngleAxis(360 * i / 8, transform.up) * (transform.right * 1) + characterproperty.direction.normalized *0.5f;
			

			
			// Only normals within 45 degrees of the current up count, so walls and steep faces do
			// not tip the body.
			if(Physics.Raycast(newCenter, transform.up * -5, out hit, 5, groundLayers.value) && Vector3.Angle(transform.up, hit.normal) < 45)
			{
				sum += hit.normal;
			}
		}
		sum = (currentUp + sum).normalized;
		// Blends toward the averaged normal by t = clamp01(5 * deltaTime); for example, 0.1 at 50
		// fps. Changes of 0.01 degrees or less are ignored.
		Vector3 newUp = (currentUp + sum * t).normalized;
		float deltaAngle = Vector3.Angle(currentUp, newUp);
		
		if(deltaAngle > 0.01)
		{
			Vector3 axis = Vector3.Cross(currentUp, newUp).normalized;
			Quaternion rotation = Quaternion.AngleAxis(deltaAngle,axis);
			transform.rotation = rotation * transform.rotation;
		}
		gameObject.layer = originalLayer;
	}
	
	/// <summary>
	/// 显示或隐藏自己
	/// </summary>
	public void HideSelf(bool visible)
	{
		foreach(Renderer part in selfRenderer)
		{
			if(part.tag != "Winkers")
				part.enabled = visible;
			else
				part.gameObject.active = visible;
		}
	}
	
	public void ParabolaFun(Transform tran, Vector3 start,Vector3 centre,Vector3 end,float duration)
    {
		StartCoroutine(Parabola2(tran, start,centre,end, duration));
	}
	
	public void StopParabolaFun()
    {
		StopCoroutine("Parabola2");
	}
	
	/// <summary>
	/// Moves tran along the parabola y = a*x*x + b*x + c through start, centre and end, with x and
	/// z interpolated linearly over duration. The three x values must differ, or the denominators
	/// become zero. The loop runs 0.05 s past duration, and Lerp clamps at 1, so the last frames
	/// hold the end point.
	/// </summary>
	private IEnumerator Parabola2(Transform tran, Vector3 start,Vector3 centre,Vector3 end,float duration)
    {
		float x0 = start.x;
		float x1 = centre.x;
		float x2 = end.x;
		
		float y0 = start.y;
		float y1 = centre.y;
		float y2 = end.y;
		
		// b and a come from eliminating c between the three point equations, and c is then taken
		// from the start point.
		float b = ((y0 - y2) * (x0 * x0 - x1 * x1) - (y0 - y1) * (x0 * x0 - x2 * x2)) / ((x0 - x2) * (x0 * x0 - x1 * x1) - (x0 - x1) * (x0 * x0 - x2 * x2));
		float a = (y0 - y1 - b * (x0 - x1)) / (x0 * x0 - x1 * x1);
		float c = y0 - a * x0 * x0 - b * x0;
		float startTime = Time.time;
		while(startTime + duration+0.05f > Time.time)
       {
			float x = Mathf.Lerp(start.x,end.x,(Time.time - startTime) / duration);
			float z = Mathf.Lerp(start.z,end.z,(Time.time - startTime) / duration);
			
			tran.position = new Vector3(x,x * x * a + b * x + c,z);
			yield return 0;
		}
	}

	/// <summary>
	/// After the arc time, it hides the player, stops physics and starts the cannon animation. If
	/// cannon is null, cannonNew is used. While the iron card is active, the technical suit is
	/// shown regardless of the saved cloth.
	/// </summary>
	private IEnumerator JumpInCannon(float jumpTime)
	{		
		particleManager.EmitSuperRun(false);
		yield return new WaitForSeconds (jumpTime);
		HideSelf(false);
		particleManager.SetTrail(false);
		rigidbody.isKinematic = true;
		if(cannon == null) {
			cannonNew.PlayJumpIn();
		} else if(statusInfos[2].enable) {
			cannon.PlayJumpIn((int)ClothShopSC.ECs_Style.Style_Technical);
		} else {
			cannon.PlayJumpIn(GameData.GetInstance().GetEquippedCloth());
		}
	}

	/// <summary>
	/// Does nothing in ShowTime or while caught. A hit outside the hurt window costs one life, sets
	/// speed to 0, and ignores enemy collisions for 1.5 s until ResetHurt. Life 1 becomes 0, which
	/// is below 1, so PlayerDead runs.
	/// </summary>
	public void Injured()
	{
		if(playStatus != PlayerStatus.ShowTime && !isCatched)
		{
			if(!isHurt)
			{
				anim.PlayAttacked();				//播放受伤动画
				characterproperty.speed = 0;
				life--;
				SoundManager.PlaySound("hurt");
				
				if(life < 1)
				{
					PlayerDead();
				}
				Physics.IgnoreLayerCollision(9,Enemy.enemyLayer,true);
				isHurt = true;
				
				Invoke("SetHurtAttack",0.25f);
				Invoke("ResetHurt",1.5f);
				foreach(SkinnedMeshRenderer smr in selfRenderer)
				{
					smr.material.shader = hurtShader;			//伤害判定效果使用透明的shader
				}
				cameraTrack.ShowInjuredEffect();
				
			}
			// The injured face is shown on every hit that passes the first check, even during the
			// hurt window.
			showInjuredExpression();
		}
	}	
	
	private void SetHurtAttack()
	{
		hurtAttack.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Runs from Invoke after an injury or respawn. It restores the shader and, only when alive,
	/// turns enemy collisions back on and hides the hurt-attack object.
	/// </summary>
	private void ResetHurt()
	{
		isHurt = false;
		foreach(SkinnedMeshRenderer smr in selfRenderer)
		{
			smr.material.shader = normalShader;
		}
		if(!isDead)
		{
			Physics.IgnoreLayerCollision(9,Enemy.enemyLayer,false);			//角色遇到中断后的复原行为
			hurtAttack.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// 杀死怪物之后使角色进入跳跃状态
	/// </summary>
	public void KillMonster()
	{
		SoundManager.PlayKillMonster();
		ExtraJump();
		anim.PlayUpJump();
		jumpCount = 0;
		lastTime = Time.time;
		isJumping = true;
		particleManager.UnTrail();
		particleManager.RotateTrail(false);
		particleManager.SetJumpUpBParticle(false);
	}
	
	public void SetFlipControl()
	{
		VirtualKey leftKey = virtualKeys.virtualKey[0];
		virtualKeys.virtualKey[0] = virtualKeys.virtualKey[1];
		virtualKeys.virtualKey[1] = leftKey;
	}
	
	/// <summary>
	/// Alternates the shaders on the body renderers 12 times at 0.1 s intervals, about 1.2 s in
	/// total, starting and ending on the pattern set by even steps.
	/// </summary>
	IEnumerator setPlayerFliker()
	{
		for(int i=0;i<12;i++)
		{
			foreach(SkinnedMeshRenderer smr in PlayerRenderer)
			{
				if(i%2 == 0)
				{
					smr.material.shader = normalShader;
				}
				else
				{
					smr.material.shader = hurtShader;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// 飞行状态参数初始化
	/// </summary>
	public void ChangetoFly()
	{
		// Switching to Fly turns off the running effects and sets the camera offset width to 12.
		playStatus = PlayerStatus.Fly;
		anim.animation_my.Stop();
		anim.PlayFly();
		particleManager.setFlyParticle(true);
		particleManager.SetTrail(false);
		particleManager.RunParticle(false);
		particleManager.EmitSuperRun(false);
		particleManager.SetSpeedLine(false);
		cameraTrack.cameraattribute.offsetWidth = 12;
		lastIsFlying = true;
	}
	
	public void CreateStar()
	{
		// Collisions between objects on layer 16 are turned off before the stars spawn.
		Physics.IgnoreLayerCollision(16, 16, true);
		for(int i = 0; i < 5; i ++)
		{
			// Angles use integer division, 360 * i / 8 for i = 0 to 4, giving 0, 45, 90, 135 and
			// 180 degrees: five stars on a half circle of radius 3 centred one unit above the
			// body.
			Vector3 position = transform.position + Vector3.up + Quaternion.AngleAxis(360 * i / 8, Vector3.forward) * Vector3.right * 3;
			GameObject star = (GameObject)Instantiate(attackedStar,position,Quaternion.identity);
			star.AddComponent<Rigidbody>();
			star.rigidbody.constraints = RigidbodyConstraints.None;
			star.rigidbody.useGravity = true;
			star.collider.isTrigger = false;
		}
	}
	
	/// <summary>
	/// The two collider helpers depend on startColliderPos having saved the normal centres in
	/// Start.
	/// </summary>
	private void SetJumpCollider()
	{
		selfCollider.center = jumpColliderCentre;
		wheelGroup.localPosition = jumpWheelCentre;
	}
	
	private void SetNormalCollider()
	{
		selfCollider.center = normalColliderCentre;
		wheelGroup.localPosition = normalWheelCentre;
	}
	
	private void startColliderPos()
	{
		normalWheelCentre = wheelGroup.localPosition;
		selfCollider = GetComponent<CapsuleCollider>();
		normalColliderCentre = selfCollider.center;
	}
	
	/// <summary>
	/// Combo attack. If the previous swing is still within its animation time plus attackRate, the
	/// chain continues; otherwise it restarts at A. The order is A, B, C, D and back to A. A new
	/// input is accepted after 75% of the clip, and the fist collider stays active for
	/// attackInvincible seconds after the latest swing.
	/// </summary>
	private void newAttack()
	{
		// Attacking cuts speed to at most 1 in either direction.
		characterproperty.speed = Mathf.Clamp(characterproperty.speed,-1,1);
		if(!isattackProcess) {
			switch(attackIndex)
			{
				case 0:
					if(attackTime + attackDtime + attackRate > Time.realtimeSinceStartup)
					{
						attackIndex = 0;
					}
					break;
				case 1:
					if(attackTime + attackAtime + attackRate > Time.realtimeSinceStartup)
					{
						attackIndex = 1;
					}
					else
					{
						attackIndex = 0;
					}
					break;
				case 2:
					if(attackTime + attackBtime + attackRate > Time.realtimeSinceStartup)
					{
						attackIndex = 2;
					}
					else
					{
						attackIndex = 0;
					}
					break;
				case 3:
					if(attackTime + attackCtime + attackRate > Time.realtimeSinceStartup)
					{
						attackIndex = 3;
					}
					else
					{
						attackIndex = 0;
					}
					break;
			}
		} else {
			return ;
		}
		switch(attackIndex)
		{
		case 0:
			anim.PlayAttackA();
			attackIndex ++;
			Invoke("ResetAttack",attackAtime*0.75f);
			break;
		case 1:
			anim.PlayAttackB();
			attackIndex ++;
			Invoke("ResetAttack",attackBtime * 0.75f);
			break;
		case 2:
			anim.PlayAttackC();
			attackIndex ++;
			Invoke("ResetAttack",attackCtime * 0.75f);
			break;
		case 3:
			anim.PlayAttackD();
			attackIndex = 0;
			Invoke("ResetAttack",attackDtime * 0.75f);
			break;
		}
		isAttacking = true;
		isattackProcess = true;
		ctrlfistCol.SetFistCollider(true);
		attackTime = Time.realtimeSinceStartup;
		// Cancelling first restarts the attackInvincible window from this swing, so an earlier
		// swing cannot turn the fist off early.
		CancelInvoke("ResetPlayAttackStatus");
		Invoke("ResetPlayAttackStatus", attackInvincible);
	}
	
	private void JumpAttack()
	{
		anim.PlayJumpAttack();
	}
	
	private void ResetAttack()
	{
		isattackProcess = false;
	}
	
	private void ResetPlayAttackStatus()
	{
		isAttacking = false;
		ctrlfistCol.SetFistCollider(false);
	}
	
	/// <summary>
	/// Ends the run. Card effects are undone, camera tracking stops, a ground or air death
	/// animation is chosen, and the body is left able to move except on Z. MakeRolling then shows
	/// the end screen, and a failure event is reported with the level index.
	/// </summary>
	public void PlayerDead()
	{
		Resume();
		
		cameraTrack.enabled = false;
		playStatus = PlayerStatus.ShowTime;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY & ~RigidbodyConstraints.FreezePositionX;
		
		isGround = isGrounded();
		if(isGround)
		{
			anim.PlayDie();
			//播放地板上死亡动画
		}
		else
		{
			//当动作播放后角色瞬间形变，需要模糊从站立到死亡的动作picture
			anim.PlayJumpDieDown();
			if(!rigidbody.isKinematic) {
				// An air death sends the body up and forward at (20, 30, 0); the ShowTime branch
				// of Update then pulls it back down.
				rigidbody.velocity = new Vector3(20f,30f,0f);
			}
			//死亡动画播放
		}
		isDead = true;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		StartCoroutine(MakeRolling());
		RollingMonoNew.bShow = true;
		showDeadExpression();
		particleManager.setFlyParticle(false);
		particleManager.SetTrail(false);
		particleManager.RunParticle(false);
		particleManager.EmitSuperRun(false);
		particleManager.SetSpeedLine(false);
		string levelName = "fail_level_" + GameData.GetInstance().GetCurLevelIdx();
		// Integer division, so progress 73 is reported as 7.
		int percentage = progress.GetProgress() / 10;
		if(Application.platform == RuntimePlatform.Android) {
			AndroidPlugin.CallAndroidFunction(AndroidPlugin.ANDROID_UMENG_EVENT_FUNCTION, levelName + "," + percentage);
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			UMengBinding.UMengOnEvent(levelName, percentage.ToString());
		}
	}
	
	/// <summary>
	/// Waits for the chosen death clip, then creates the rolling end screen only if no object
	/// tagged EndGUI exists yet.
	/// </summary>
	IEnumerator MakeRolling()
	{
		if(isGround)
		{
			yield return new WaitForSeconds(anim.GetDieDuration());
			//地上死亡动画播放完毕
		}
		else
		{
			yield return new WaitForSeconds(anim.GetJumpDieDuration());
			//空中死亡动画播放完毕
		}
		if(GameObject.FindWithTag("EndGUI") == null)
		{
			endGUI = (GameObject)Instantiate(Resources.Load("GameComponent/RollingPrefab"));
			endGUI.name = "RollingPrefab";
			endGUI.GetComponent<RollingMonoNew>().camera = Camera.mainCamera;
		}
	}
	
	
	/// <summary>
	/// This and the following show methods swap only the head part's texture with an entry from
	/// expressionNormal; the array must be long enough for the index used.
	/// </summary>
	public void ShowStandExpression()
	{
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			if (child.name.Equals("squrrel_head_mo"))
			{
				Texture texture = expressionNormal[0];
				child.renderer.material.mainTexture = texture;
			}
		}
	}
	
	public void showDeadExpression()
	{
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			if (child.name.Equals("squrrel_head_mo"))
			{
				Texture texture = expressionNormal[1];
				child.renderer.material.mainTexture = texture;
			}
		}
	}
	
	public void showGainGoldExpression()
	{
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			if (child.name.Equals("squrrel_head_mo"))
			{
				Texture texture = expressionNormal[2];
				child.renderer.material.mainTexture = texture;
			}
		}
	}
	
	public void showInjuredExpression()
	{
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			if (child.name.Equals("squrrel_head_mo"))
			{
				Texture texture = expressionNormal[4];
				child.renderer.material.mainTexture = texture;
			}
		}
	}
	
	public void ShowFastRunExpression()
	{
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			if (child.name.Equals("squrrel_head_mo"))
			{
				Texture texture = expressionNormal[5];
				child.renderer.material.mainTexture = texture;
			}
		}
	}
	
	public void ShowNormalExpression()
	{
		GameObject child = null;
		for (int i = 0; i < PlayerGameObject.transform.childCount; i ++)
		{
			child = PlayerGameObject.transform.GetChild(i).gameObject;
			if (child.name.Equals("squrrel_head_mo"))
			{
				Texture texture = expressionNormal[6];
				child.renderer.material.mainTexture = texture;
			}
		}
	}
	/// <summary>
	/// Top-level mode read by Update and FixedUpdate: Run is normal running, Fly is the flying
	/// mode, and ShowTime is used for the death and cannon sequences, which ignore normal input.
	/// </summary>
	public enum PlayerStatus {
		Fly,
		Run,
		ShowTime
	}
} // end class
