/*
 * Holds the player character's state, tuning values, textures, sounds, effect transforms and
 * on-screen buttons, and sets them up once in Awake. Awake caches the transform, the child named
 * "Animation" and the CharacterController, and sizes the throw power from the screen. It switches
 * off every jump-attack particle effect and five tail emitters. It then keeps either the virtual
 * D-pad buttons or the touch-mode buttons visible, depending on GameData.g_bVirtualDPad, and
 * starts the player grounded with the wood footstep sound. The static fields belong to the class,
 * so they are shared by every Player and can be read from other classes without a reference.
 */
using UnityEngine;

public partial class Player : MonoBehaviour
{
	//动作状态
	[HideInInspector]
	public ePlayerState m_ePSState;
	//贴图
	public Texture2D m_texStand;
	/// <summary>
	/// One public texture per action state, assigned in the Inspector; none of them is read in
	/// Awake.
	/// </summary>
	public Texture2D m_texIdle;
	public Texture2D m_texWalk;
	public Texture2D m_texJump;
	public Texture2D m_texAttack;
	public Texture2D m_texRenew;
	public Texture2D m_texJumpAtk;
	public Texture2D m_texThrow;
	public Texture2D m_texCarry;
	public Texture2D m_texEat;
	public Texture2D m_texPickUp;
	public Texture2D m_texBounce;
	public Texture2D m_texHurt;
	public Texture2D m_texDie;
	public Texture2D m_texWin;
	public Texture2D m_texSuperJumpRight;
	public Texture2D m_texSuperJumpLeft;
	/// <summary>
	/// Five water-attack frames and five water-tail frames, kept as separate numbered fields rather
	/// than an array.
	/// </summary>
	public Texture2D m_texWaterAtkAniV1;
	public Texture2D m_texWaterAtkAniV2;
	public Texture2D m_texWaterAtkAniV3;
	public Texture2D m_texWaterAtkAniV4;
	public Texture2D m_texWaterAtkAniV5;
	public Texture2D m_texWaterTail1;
	public Texture2D m_texWaterTail2;
	public Texture2D m_texWaterTail3;
	public Texture2D m_texWaterTail4;
	public Texture2D m_texWaterTail5;
	//贴图宽
	private const int TEX_PLAYER_WIDTH = 88;
	//横向自动移动标志
	private bool m_bAutoMove;
	//可否吃物标志
	private bool m_bEatItem;
	//每帧速度
	private float m_fCurSpeed;
	//每帧竖直速度
	private float m_fCurVerSpeed;
	//移动速度
	private Vector3 m_vecVelocity;
	//取得左右移动的量
	private Vector3 m_vecPoint;
	//碰撞状态标志
	private CollisionFlags m_cfCollision;
	//Player在冰面移动动作在进行中标志
	private bool m_bOnIce;
	//玩家在冰上行走标志
	private bool m_bWalkOnIce;
	//上次移动的每帧横向移量
	private float m_fCurSpeedOnIce;
	//开始行走的时间
	private float m_fStartTimeOnIce;
	//Player
	private Transform m_tfSelf;
	/// <summary>
	/// Both are looked up in Awake; FindChild returns null if no child is named exactly
	/// "Animation".
	/// </summary>
	private Transform m_tfAnimation;
	private CharacterController m_ccPlayer;
	//Player出现时的时间
	private float m_fSpawnTime;
	//boss地方到达确认
	public static bool s_bBossPoint;
	//发呆改变帧的时间间隔
	private float m_fIdleTime = 3.0f;
	private float m_fIdlingTime = 1.0f;
	private float m_fIdleStartTime;
	//Player行走的速度
	public float m_fWalkSpeed = 7.0f;
	//速度平滑系数
	public float m_fSpeedSmoothing = 5f;
	//保证按着空格跳的时候只跳一次
	private bool m_bCanJump = true;
	//Player跳跃的速度
	public float m_fJumpPower = 11.0f;
	//Player跳跃结束后走动的速度
	public float m_fMaxJumpWalkSpeed = 5.0f;
	//行走过程中跳起来标志
	private bool m_bJumping;
	//attack状态走路标志
	private bool m_bAtkWalking;
	//attack动作结束标志
	private bool m_bAtkEnd;
	//jumpattack动作标志
	private bool m_bJumpAtk;
	//Attack当前移动距离
	private float m_fCurAtkDistance;
	//jampattack阶段三标志
	private bool m_bJumpAtkUp;
	//jampattack阶段三时移动标志
	private bool m_bJumpAtkMove;

	private float m_fLastButtonTime = -10f;
	private float m_fLastJumpTime = -1f;
	public float m_fRepeatTime = 0.05f;
	public float m_fTimeout = 0.15f;
	//Attack移动速度
	public float m_fMaxAtkSpeed = 18f;
	//Attack移动距离
	public float m_fMaxAtkDistance = 12.0f;
	//冰面最大移动速度
	public float m_fMaxSpeedOnIce = 0.015f;
	//jampattack移动速度
	public float m_fMaxJumpAtkSpeed = 20f;
	//jampattack阶段三竖直移动速度
	public float m_fJumpAtkUpSpeed = 8f;
	/// <summary>
	/// Static, so one value is shared by all Player instances and can be read from other classes
	/// through the type name.
	/// </summary>
	public static bool s_bAttack;
	//子弹发射位置
	public Transform m_tfSpawnEffect;
	public static bool s_bJumpAtk;
	public static bool s_bJumpAtkDown;
	//目标锁定
	public Transform m_tfTouchTarget;
	//jumpattack2~7段目标锁定移动距离
	private float m_fJumpAtkDownTime;
	public Transform m_tfAtkAnimationH;
	public Transform m_tfAtkAnimationV;
	public Transform m_tfAtkAnimationVWater;
	public Transform m_tfAtkStartAniH;
	public Transform m_tfAtkStartAniV;
	//Jump Attack第一段落下时的集束效果
	public Transform m_tfAtkDownAni1;
	//Jump Attack第二段落下时的集束效果
	public Transform m_tfAtkDownAni2;
	//Jump Attack第三段落下时的集束效果
	public Transform m_tfAtkDownAni3;
	//Jump Attack第四段落下时的集束效果
	public Transform m_tfAtkDownAni4;
	//Jump Attack第五段落下时的集束效果
	public Transform m_tfAtkDownAni5;
	//Jump Attack第六段落下时的集束效果
	public Transform m_tfAtkDownAni6;
	//Jump Attack第七段落下时的集束效果
	public Transform m_tfAtkDownAni7;
	
	//Jump Attack第一段下落有集束爆炸效果
	public Transform m_tfJumpDownAni1;
	//Jump Attack第二段下落有集束爆炸效果
	public Transform m_tfJumpDownAni2;
	//Jump Attack第三段下落有集束爆炸效果
	public Transform m_tfJumpDownAni3;
	//Jump Attack第四段下落有集束爆炸效果
	public Transform m_tfJumpDownAni4;
	//Jump Attack第五段下落有集束爆炸效果
	public Transform m_tfJumpDownAni5;
	//Jump Attack第六段下落有集束爆炸效果
	public Transform m_tfJumpDownAni6;
	//Jump Attack第七段下落有集束爆炸效果
	public Transform m_tfJumpDownAni7;
	//Player的尾巴
	private Transform m_tfTail;
	/// <summary>
	/// Seven tail transforms; Awake makes m_tfTail1 the current tail and stops emission on tails
	/// one to five.
	/// </summary>
	public Transform m_tfTail1;
	public Transform m_tfTail2;
	public Transform m_tfTail3;
	public Transform m_tfTail4;
	public Transform m_tfTail5;
	public Transform m_tfTail6;
	public Transform m_tfTail7;
	//离开水底枷锁
	public Transform m_tfSuperJump;
	//行走音效
	private AudioSource m_asWalk;
	/// <summary>
	/// One walk source per ground type; m_asWalk holds whichever one is active, and Awake starts it
	/// at wood.
	/// </summary>
	public AudioSource m_asWalkWood;
	public AudioSource m_asWalkLand;
	public AudioSource m_asWalkSoil;
	public AudioSource m_asWalkSnow;
	public AudioSource m_asWalkRock;
	public AudioSource m_asWalkMagic;
	public AudioSource m_asWalkMud;
	public AudioSource m_asWalkWater;
	//落地音效
	public AudioSource m_asOnWood;
	/// <summary>
	/// Landing sounds, one per ground type, matching the walk sources above.
	/// </summary>
	public AudioSource m_asOnLand;
	public AudioSource m_asOnSoil;
	public AudioSource m_asOnSnow;
	public AudioSource m_asOnRock;
	public AudioSource m_asOnMagic;
	public AudioSource m_asOnMud;
	public AudioSource m_asOnWater;
	//动作音效
	public AudioSource m_asJump;
	public AudioSource m_asAtk;
	public AudioSource m_asAtkMonster;
	public AudioSource m_asJumpAtk;
	public AudioSource m_asJumpAtkMonster;
	public AudioSource m_asHurt;
	public AudioSource m_asDie;
	public AudioSource m_asSpawn;
	public AudioSource m_asVictory;
	//虚拟按键
	public GUIButton m_btnLeft;
	/// <summary>
	/// Two control layouts share these fields: Left, Right, Act and Jump form the D-pad set, while
	/// the T-suffixed buttons and the two jump buttons form the touch set. Awake hides one set
	/// depending on GameData.g_bVirtualDPad, and the pause button is left visible in both.
	/// </summary>
	public GUIButton m_btnRight;
	public GUIButton m_btnAct;
	public GUIButton m_btnJump;
	public GUIButton m_btnLeftT;
	public GUIButton m_btnRightT;
	public GUIButton m_btnJumpLT;
	public GUIButton m_btnJumpRT;
	public GUIButton m_btnPause;
	//触摸操作
	private bool m_bJumpAtkTouch;
	/// <summary>
	/// Touch fields are filled only when the D-pad is off; in D-pad mode the camera, layer mask and
	/// touch position keep their default values.
	/// </summary>
	private float m_fPointX;
	private Camera m_cameraMain;
	private Ray m_rayTouch;
	private RaycastHit m_rhHit;
	private LayerMask m_lmTouch;
	private Vector3 m_vecTouchPos;
	private FrameAnimation m_faTouchAni;
	private bool m_bFirst = true;
	//添加变量,增加道具WEAPON时Player拿武器时状态标志
	public static bool s_bWeapon;
	//取消道具处理
	public static bool s_bWeaponDead;
	//Player jump武器区分
	public static bool s_bPickUp;
	//投掷动画一次标志
	public static bool s_bThrow;
	public static bool s_bThrowCounter;
	/// <summary>
	/// Static despite its m_ prefix, so every Player shares one throw direction.
	/// </summary>
	public static Vector2 m_vecThrowDir;
	private Transform m_tfWeapon;
	private Vector2 m_vecThrowPower;
	private bool m_bSpring;
	private bool m_bControl;
	private float m_fBounceX;
	private float m_fBounceY;
	/// <summary>
	/// Public, so values set in the Inspector replace these defaults.
	/// </summary>
	public float m_fGravity = 60f;
	public float m_fGPower = 24f;
	public float m_fMaxFallSpeed = -20f;
	public float m_fCarryPower = 0.8f;
	//被怪物攻击标志
	[HideInInspector]
	public bool m_bFirstHurt = true;
	//被攻击后站立时间
	private float m_fHurtTime;
	private float m_fWinStartTime;
	/// <summary>
	/// A win pose length of two seconds, measured from m_fWinStartTime.
	/// </summary>
	private float m_fWinTime = 2.0f;
	
	private bool m_bPlay = true;
	public static bool s_bEaten;
	private float m_fEatenTime;
	private int m_nLoopCount = 0;
	//当前场景显示帧数
	private int m_nCurFrameNum = 1;
	//每帧的时间
	private float m_fCurFrameTime;
	private float m_fFrameOffset;
	//开始闪烁的时间
	private float m_fFrameStartTime;
	//尾巴类型选择
	private short m_nTailType = 1;
	//横向朝向标志(左1右-1)
	public static int s_nDir = 1;
	//当前触碰到的BAR
	private Transform m_tfCurActiveBar;
	//当前触碰到的移动BAR
	private Transform m_tfCurBar;
	//当前触碰到的移动BAR的相对于BarRoot位置
	private Vector3 m_vecActiveLocalBarPos;
	//当前触碰到的移动BAR的相对于系统坐标 位置
	private Vector3 m_vecActiveGlobalBarPos;
	//Player上次掉落时所在移BAR的横向移速度
	private float m_fLastPlatformSpeedX;
	//Player的状态属性
	public ePlayerState PlayerState
	{
		// Read-only, but m_ePSState is itself public, so code that needs to change the state
		// writes the field directly.
		get
		{
			return m_ePSState;
		}
	}
	//取得武器Transform
	public Transform PlayerWeapon
	{
		get
		{
			return m_tfWeapon;
		}
		set
		{
			m_tfWeapon = value;
		}
	}
	/// <summary>
	/// Plain pass-through to m_bSpring with no checks; BounceX and BounceY below work the same way.
	/// </summary>
	public bool BeSpring
	{
		get
		{
			return m_bSpring;
		}
		set
		{
			m_bSpring = value;
		}
	}
	public float BounceX
	{
		get
		{
			return m_fBounceX;
		}
		set
		{
			m_fBounceX = value;
		}
	}
	public float BounceY
	{
		get
		{
			return m_fBounceY;
		}
		set
		{
			m_fBounceY = value;
		}
	}
	// Use this for initialization
	void Awake()
	{
		// Awake runs once when the object loads, so every cached reference below is ready before
		// any per-frame code uses it.
		m_tfSelf = transform;
		//取得Player动画部分
		m_tfAnimation = m_tfSelf.FindChild("Animation");
		//取得Player角色控制器
		m_ccPlayer = m_tfSelf.GetComponent<CharacterController>();
		//投掷速度比例
		m_vecThrowPower = new Vector2(Screen.width * 0.07f, Screen.height * 0.07f);
		//集束效果
		m_tfAtkDownAni1.particleEmitter.emit = false;
		// All seven focusing effects and all seven explosion effects start with emission off, so
		// nothing shows until a jump attack turns them on.
		m_tfAtkDownAni2.particleEmitter.emit = false;
		m_tfAtkDownAni3.particleEmitter.emit = false;
		m_tfAtkDownAni4.particleEmitter.emit = false;
		m_tfAtkDownAni5.particleEmitter.emit = false;
		m_tfAtkDownAni6.particleEmitter.emit = false;
		m_tfAtkDownAni7.particleEmitter.emit = false;
		//爆炸效果
		m_tfJumpDownAni1.particleEmitter.emit = false;
		m_tfJumpDownAni2.particleEmitter.emit = false;
		m_tfJumpDownAni3.particleEmitter.emit = false;
		m_tfJumpDownAni4.particleEmitter.emit = false;
		m_tfJumpDownAni5.particleEmitter.emit = false;
		m_tfJumpDownAni6.particleEmitter.emit = false;
		m_tfJumpDownAni7.particleEmitter.emit = false;
		// Tail emitters start off too, right before the first tail is chosen.
		m_tfTail1.particleEmitter.emit = false;
		m_tfTail2.particleEmitter.emit = false;
		m_tfTail3.particleEmitter.emit = false;
		m_tfTail4.particleEmitter.emit = false;
		m_tfTail5.particleEmitter.emit = false;
		//尾巴选择
		m_tfTail = m_tfTail1;
		//不使用虚拟方向键时的处理
		if (!GameData.g_bVirtualDPad)
		{
			//目标锁定时的幅画面
			m_faTouchAni = m_tfTouchTarget.GetComponent<FrameAnimation>();
			//隐藏左右键
			m_btnLeft.gameObject.SetActive(false);
			m_btnRight.gameObject.SetActive(false);
			//隐藏action键
			m_btnAct.gameObject.SetActive(false);
			//隐藏jump键
			m_btnJump.gameObject.SetActive(false);
			//相机资源
			m_cameraMain = Camera.mainCamera;
			//触摸层
			m_lmTouch = 1 << LayerMask.NameToLayer("Touch");
			// Starts at a point far from anything on screen rather than at the origin.
			m_vecTouchPos = new Vector3(-99999, -99999, 0);
		}
		else
		{
			//清除搜索对象
			m_tfTouchTarget = null;
			//清除幅画面目标锁
			m_faTouchAni = null;
			//隐藏左右键
			m_btnLeftT.gameObject.SetActive(false);
			// In D-pad mode the touch-specific buttons are hidden, so only one control set is ever
			// visible.
			m_btnRightT.gameObject.SetActive(false);
			//隐藏jump键
			m_btnJumpLT.gameObject.SetActive(false);
			m_btnJumpRT.gameObject.SetActive(false);
		}
		//碰撞标志
		m_cfCollision = CollisionFlags.Below;
		m_asWalk = m_asWalkWood;
		// The spawn sound plays only when the global sound setting is on.
		if (GameData.g_bSound)
		{
			m_asSpawn.Play();
		}
	}
}
