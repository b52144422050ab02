/*
 * Runs a tutorial sign made of a "Tip" board and an "AniTip" arrow. The board grows, turns and
 * swaps textures while the player is near; the arrow animates and shows or hides according to what
 * m_tfTrack is and the player's state. Awake keeps the object active only if the flag for the
 * current control mode is set, and caches the Weapon, Monster and Player components the arrow
 * checks use. HasPlayer comes from the AniTipTrack trigger child. Update turns the component off
 * once the player is beyond 1.75 orthographic sizes in x, and OnBecameVisible turns it back on; in
 * range Update runs the arrow logic, then the grow and shrink cycle kept by m_bEnlarge and m_bMax.
 */
using UnityEngine;

public class Teacher : MonoBehaviour
{
	public bool m_bVirtualDPad;
	public bool m_bTouch;
	public bool m_bAniTip;
	public bool m_bAniTipTrack;
	/// <summary>
	/// m_bEnlarge is true while the player is within trigger range. m_bMax is set when growth
	/// reaches full size and cleared at every switch, so the board only turns while fully grown.
	/// </summary>
	private bool m_bEnlarge;
	private bool m_bMax;

	public bool m_bRotate;
	public bool m_bChange;
	public bool m_bNeedWeapon;
	private bool m_bPlayer;//人物是否在触发半径内

	private float m_fRotation = 180;
	/// <summary>
	/// Advances by 0.5 every 0.2 s. The 1.0 it reaches is reset to 0 at the top of the next frame
	/// before it is applied, so only offsets 0 and 0.5 are ever shown.
	/// </summary>
	private float m_fFrameOffset;//播放动画的下标偏移
	private float m_fFrameTime;//播放一帧的时间

	public Texture2D m_texTip1;
	public Texture2D m_texTip2;

	private Vector2 m_vecSize;
	private Vector3 m_vecScale;

	private Transform m_tfSelf;//传送带自身的transform
	private Transform m_tfTip;//左右跳动的牌子的transform
	private Transform m_tfAniTip;//箭头提示的牌子的transform
	private Transform m_tfTouchZone;
	public Transform m_tfTrack;//当前要跟踪的对象(不一定是人物, 可以是怪物或可拾取的道具)
	public Transform m_tfPlayer;//人物的transform

	private Weapon m_weapon;
	private Monster m_monster;
	private Player m_player;

	public bool HasPlayer
	{
		get{return m_bPlayer;}
		set{m_bPlayer = value;}
	}

	private void Awake()
	{
		m_tfSelf = transform;//获取自身transform

		// Children named AniTip, Tip and TouchZone must exist.
		m_tfAniTip = m_tfSelf.FindChild("AniTip");//初始化箭头提示的transform
		m_tfAniTip.gameObject.SetActive(false);//默认是不激活状态
		m_tfTip = m_tfSelf.FindChild("Tip");//初始化左右跳动提示的transform
		m_tfTouchZone = m_tfSelf.FindChild("TouchZone");
		m_tfTouchZone.gameObject.SetActive(false);//默认是不激活状态

		// Both branches differ only in which flag, m_bVirtualDPad or m_bTouch, keeps the object
		// active for the current control mode.
		if(GameData.g_bVirtualDPad)
		{
			if(!m_bVirtualDPad)//如果是虚拟方向盘且是不存在是隐藏周围的物件
			{
				m_tfSelf.gameObject.SetActive(false);
			}
			else
			{
				if(m_bAniTip)
				{
					m_tfTouchZone.gameObject.SetActive(true);
					// A horizontal texture scale of 0.5 shows half the image, one of the two
					// frames that the 0.5 offset steps in Update switch between.
					m_tfAniTip.renderer.material.SetTextureScale("_MainTex", new Vector2(0.5f, 1));//修改箭头提示的图片以适应手机触摸的提示
				}
			}
		}
		else
		{
			if(!m_bTouch)//如果是触摸屏且不存在时隐藏周围的物件
			{
				m_tfSelf.gameObject.SetActive(false);
			}
			else
			{
				if(m_bAniTip)
				{
					m_tfTouchZone.gameObject.SetActive(true);
					m_tfAniTip.renderer.material.SetTextureScale("_MainTex", new Vector2(0.5f, 1));//修改箭头提示的图片以适应手机触摸的提示
				}
			}
		}

		if(m_tfTip.gameObject.activeSelf)//如果传送带是存在的
		{
			m_tfTip.renderer.material.mainTexture = m_texTip1;//初始化提示牌子为横牌子
			if(m_texTip1.width >= m_texTip1.height)//判断长宽
			{
				// m_vecScale is the growth rate per second. The shorter side gets 0.8 and the
				// longer side 0.8 times the aspect ratio, so both axes finish together; a 256x128
				// texture gives (1.6, 0, 0.8). Its y stays 0, so the thickness remains 0.1.
				m_vecScale = new Vector3(0.8f * m_texTip1.width / m_texTip1.height, 0, 0.8f);//初始化左右跳动缩放比例
			}
			else
			{
				m_vecScale = new Vector3(0.8f, 0, 0.8f * m_texTip1.height / m_texTip1.width);//初始化左右跳动缩放比例
			}
			// The minimum size uses a factor 1000 times smaller than the maximum used in Update
			// (0.0015625). With a 256x128 texture and local scale 1 they are (0.0004, 0.0002) and
			// (0.4, 0.2). Dividing by this object's scale makes the board's size independent of
			// it.
			m_vecSize = new Vector2(m_texTip1.width*0.0000015625f / m_tfSelf.localScale.x, m_texTip1.height*0.0000015625f / m_tfSelf.localScale.y);
			m_tfTip.localScale = new Vector3(m_vecSize.x, 0.1f, m_vecSize.y);//初始化大小
		}
		
		if(m_tfTrack != null)//如果不是提示关卡目标的传送带(比如提示人物技能的传送带)
		{
			if(m_tfTrack.tag == "tag_Weapon")//如果要跟踪的是武器
			{
				m_weapon = m_tfTrack.GetComponent<Weapon>();
			}
			else if(m_tfTrack.tag == "tag_Monster")//如果跟踪的是怪物
			{
				m_monster = m_tfTrack.GetComponent<Monster>();
			}
		}
		m_player = m_tfPlayer.GetComponent<Player>();//初始化人物player
	}

	private void Update()
	{
		// With an orthographic size of 5, the cut-off is 8.75 units. The board is snapped back to
		// its minimum and the arrow hidden before the component disables itself.
		if(Mathf.Abs(m_tfPlayer.position.x - m_tfSelf.position.x) > SmoothFollow.s_tfSelf.camera.orthographicSize * 1.75f)//如果人物的x坐标与该传送带x坐标的距离大于屏幕宽度一半的1.75倍(视野外半径)
		{
			if(m_tfTip.localScale != new Vector3(m_vecSize.x, 0.1f, m_vecSize.y))
			{
				m_tfTip.localScale = new Vector3(m_vecSize.x, 0.1f, m_vecSize.y);
			}
			if(enabled)
			{
				enabled = false;//视野外处于静止状态
				if(m_tfAniTip.gameObject.activeSelf)
				{
					m_tfAniTip.gameObject.SetActive(false);
				}
			}
			return;
		}

		// Pause skips the arrow and board updates, but the distance cut-off above still runs.
		if(GameUI.s_bPause)
		{
			return;
		}

		if(m_bAniTip)//如果使用了箭头提示
		{
			if(m_fFrameOffset > 0.5f + 0.0000001f)//超出帧数从第一帧重播
			{
				m_fFrameOffset = 0;
			}
			m_tfAniTip.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fFrameOffset, 0));//播放动画
			if(Time.timeSinceLevelLoad - m_fFrameTime > 0.2f)//0.2秒后换下一帧
			{
				m_fFrameOffset += 0.5f;
				m_fFrameTime = Time.timeSinceLevelLoad;
			}
			
			if(m_bAniTipTrack)//如果是提示背上蜘蛛网(判断条件有当前是否有武器，是否在使用武器)
			{
				// Hiding here is not final: the weapon branch below can show the arrow again in
				// the same frame.
				if(!m_tfTrack.gameObject.activeSelf)
				{
					m_tfAniTip.gameObject.SetActive(false);
				}
				// With no weapon and a target in WS_STAND neither condition holds, so the arrow
				// keeps its last state.
				if(m_tfTrack.tag == "tag_Weapon")//如果要提示的目标是武器
				{
	    		// && binds tighter than ||, so this reads: player has a weapon, or the weapon is
	    		// neither standing nor idle.
	    		if(Player.s_bWeapon || m_weapon.WeaponState != Weapon.eWeaponState.WS_STAND && m_weapon.WeaponState != Weapon.eWeaponState.WS_IDLE)//如果当前已经佩戴了武器 或者 武器不在待收回状态时
	    		{
	    			m_tfAniTip.gameObject.SetActive(false);
	    		}
		  		else if(!Player.s_bWeapon && m_weapon.WeaponState == Weapon.eWeaponState.WS_IDLE)//如果当前未佩戴武器 且 武器处于闲置状态
		  		{
		  			m_tfAniTip.gameObject.SetActive(true);
		  		}
	  		}
	  		else if(m_tfTrack.tag == "tag_Box")//如果要提示的目标是宝箱
	  		{
					// The arrow shows only when the player's weapon ownership equals
					// m_bNeedWeapon; the flower and crush branches use the same rule.
					if(m_bPlayer && m_tfTrack.gameObject.activeSelf && ((m_bNeedWeapon&&Player.s_bWeapon) || (!m_bNeedWeapon&&!Player.s_bWeapon)))//如果人物在触发范围内 要提示的目标不是被隐藏了 有武器但蜘蛛网是大于5箱就不提示 没有武器但蜘蛛网是小于等于5箱就不提示
					{
	  					m_tfAniTip.gameObject.SetActive(true);
					}
					else
					{
						m_tfAniTip.gameObject.SetActive(false);
					}
	  		}
	  		else if(m_tfTrack.tag == "tag_Monster")//如果要提示的目标是怪物
	  		{
					if(m_bPlayer && m_tfTrack.gameObject.activeSelf && m_monster.State != Monster.eMonsterState.DIE && m_monster.State != Monster.eMonsterState.EATEN && m_monster.State != Monster.eMonsterState.ITEM &&
					((m_bNeedWeapon&&Player.s_bWeapon) || (!m_bNeedWeapon&&!Player.s_bWeapon)))//如果人物在触发范围内 要提示的目标不是被隐藏了 有武器但蜘蛛网是大于5箱就不提示 没有武器但蜘蛛网是小于等于5箱就不提示 怪物没有死亡、被吃掉、成为道具
					{
	  					m_tfAniTip.gameObject.SetActive(true);
					}
					else
					{
						m_tfAniTip.gameObject.SetActive(false);
					}
	  		}
	  		else if(m_tfTrack.tag == "tag_Item")//如果要提示的目标是道具
	  		{
	  			m_tfAniTip.gameObject.SetActive(false);
	  		}
	  		else if(m_tfTrack.tag == "tag_EdibleFlower")//如果要提示的目标是食人花
	  		{
					if(m_bPlayer && m_tfTrack.gameObject.activeSelf && ((m_bNeedWeapon&&Player.s_bWeapon) || (!m_bNeedWeapon&&!Player.s_bWeapon)))//如果人物在触发范围内 要提示的目标不是被隐藏了 有武器但蜘蛛网是大于5箱就不提示 没有武器但蜘蛛网是小于等于5箱就不提示
					{
	  					m_tfAniTip.gameObject.SetActive(true);
					}
					else
					{
						m_tfAniTip.gameObject.SetActive(false);
					}
	  		}
	  		else if(m_tfTrack.tag == "tag_Crush")//如果要提示的目标是铁柱子
	  		{
					if(m_bPlayer && m_tfTrack.gameObject.activeSelf && ((m_bNeedWeapon&&Player.s_bWeapon) || (!m_bNeedWeapon&&!Player.s_bWeapon)))//如果人物在触发范围内 要提示的目标不是被隐藏了 有武器但蜘蛛网是大于5箱就不提示 没有武器但蜘蛛网是小于等于5箱就不提示
					{
	  					m_tfAniTip.gameObject.SetActive(true);
					}
					else
					{
						m_tfAniTip.gameObject.SetActive(false);
					}
	  		}
	  		m_tfAniTip.position = new Vector3(m_tfTrack.position.x, m_tfTrack.position.y, m_tfAniTip.position.z);//如果该传送带是用于跟踪目标 那么箭头提示的传送带应该跟目标的位置
	  	}
	  	else if(m_tfTrack != null)//如果要跟踪的目标是人物
	  	{
	    		if(m_bPlayer && m_tfTrack.tag == "tag_Player" && m_player.PlayerState == Player.ePlayerState.ATTACK)//如果人物在触发范围内 且 要提示的目标是人物 且 人物当前是攻击状态
    			{
	  					m_tfAniTip.gameObject.SetActive(true);
    			}
	  		else
	  		{
	  			m_tfAniTip.gameObject.SetActive(false);
	  		}
	  	}
		  else//如果没有目标物对象
		  {
	  		if(m_bPlayer)
	  		{
	  			m_tfAniTip.gameObject.SetActive(true);
	  		}
		  	else
		  	{
	  			m_tfAniTip.gameObject.SetActive(false);
		  	}
		  }
		}

		if(!m_tfTip.gameObject.activeSelf)//如果左右跳动提示的提示牌不存在
		{
			return;
		}
		
		if(m_bEnlarge)//变大状态
		{
			if(!m_bMax)//如果还没有最大
			{
				// Grows until either axis passes its maximum, then clamps both and sets m_bMax. At
				// rate (1.6, 0.8) toward (0.4, 0.2) that takes about a quarter second.
				if(m_tfTip.localScale.x < m_texTip1.width*0.0015625f / m_tfSelf.localScale.x && m_tfTip.localScale.z < m_texTip1.height*0.0015625f / m_tfSelf.localScale.y)//如果还没缩放到确定值 则缩放
				{
					m_tfTip.localScale += m_vecScale * Time.deltaTime;//设置缩放
					if(m_tfTip.localScale.x > m_texTip1.width*0.0015625f/m_tfSelf.localScale.x || m_tfTip.localScale.z > m_texTip1.height*0.0015625f/m_tfSelf.localScale.y)//如果大于确定值则缩放到确定大小
					{
						m_tfTip.localScale = new Vector3(m_texTip1.width*0.0015625f/m_tfSelf.localScale.x, 0.1f, m_texTip1.height*0.0015625f/m_tfSelf.localScale.y);
						m_bMax = true;
					}
				}
			}
		}
		else//变小状态
		{
			if(!m_bMax)//如果还没缩小
			{
				// Shrinking never sets m_bMax; it stops once an axis reaches its minimum.
				if(m_tfTip.localScale.x > m_texTip1.width*0.0000015625f / m_tfSelf.localScale.x && m_tfTip.localScale.z > m_texTip1.height*0.0000015625f / m_tfSelf.localScale.y)//如果还没缩放到确定值 则缩放
				{
					m_tfTip.localScale -= m_vecScale * Time.deltaTime;//设置缩放
					if(m_tfTip.localScale.x < m_texTip1.width*0.0000015625f/m_tfSelf.localScale.x || m_tfTip.localScale.z < m_texTip1.height*0.0000015625f/m_tfSelf.localScale.y)//如果小于确定值则缩放到确定大小
					{
						m_tfTip.localScale = new Vector3(m_texTip1.width*0.0000015625f/m_tfSelf.localScale.x, 0.1f, m_texTip1.height*0.0000015625f/m_tfSelf.localScale.y);
					}
				}
			}
		}

		//如果不是提示特定技能的传送带 则左右跳动的牌子翻转
		if(m_bRotate && m_bMax)
		{
			// At 60 degrees per second the angle goes from 180 to about 90 in 1.5 s, then jumps to
			// -90. It reaches -180 after 1.5 s more, so a full cycle takes about 3 s.
			m_fRotation -= Time.deltaTime * 60;
			if(m_fRotation < -180)
			{
				m_fRotation = 180;
			}

			if(m_fRotation >= 89 && m_fRotation <= 91)//如果允许换牌子则轮流换横牌子和竖牌子
			{
				m_fRotation = -90;
			}

			if(m_bChange)
			{
				// Exactly -90 occurs only on the frame after the jump, so the texture swaps once
				// per cycle.
				if( m_fRotation == -90 )
				{
					if(m_tfTip.renderer.material.mainTexture == m_texTip1)
					{
						m_tfTip.renderer.material.mainTexture = m_texTip2;
					}
					else
					{
						m_tfTip.renderer.material.mainTexture = m_texTip1;
					}
				}
			}
			
			m_tfTip.localEulerAngles = new Vector3(90, m_fRotation, 0);
		}

		// Entering range happens once per approach. The first frame resets the angle, texture and
		// size and starts growing; later frames inside return early.
		if(Mathf.Abs(m_tfPlayer.position.x - m_tfSelf.position.x) <= SmoothFollow.s_tfSelf.camera.orthographicSize * 1.24999f)//如果人物的x坐标与该传送带x坐标的距离小于屏幕宽度一半的1.25倍(触发半径)
		{
			if(!m_bEnlarge)//如果牌子还没最大
			{
				m_bEnlarge = true;//变大
			}
			else
			{
				return;
			}

			if(m_bMax)//如果大小还是最大
			{
				m_bMax = false;//则重新变小后变大
			}
			if(m_fRotation != 180f)
			{
				m_fRotation = 180;//跳动牌子重置可见状态
			}
			if(m_tfTip.renderer.material.mainTexture != m_texTip1)
			{
				m_tfTip.renderer.material.mainTexture = m_texTip1;//动画牌子重置为横牌子
			}
			m_tfTip.localScale = new Vector3(m_vecSize.x, 0.1f, m_vecSize.y);//大小归零
		}
		else
		{
			// Leaving range starts shrinking from the current size. Since m_bMax is cleared, the
			// turning stops at its current angle.
			if(m_bEnlarge)//如果牌子是最大的
			{
				m_bEnlarge = false;//变小
			}
			else
			{
				return;
			}

			if(m_bMax)//如果牌子是最大的
			{
				m_bMax = false;//则重新变小
			}
		}
	}

	private void OnBecameVisible()
	{
		enabled = true;//视野内外可见状态改变
	}
}
