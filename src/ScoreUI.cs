/*
 * Shows the end-of-stage results screen for the sub-level stored in GameData and then advances the
 * game. Awake saves the finished run's counters from GameUI's static fields into PlayerPrefs and
 * GameData, and reads the stored best score. Update then tallies those counters one step at a time
 * into a displayed score: remaining time first, then gold peas, kills, blood items, and last the
 * collected goods. OnGUI draws whatever the tally has reached so far. When the tally ends it saves
 * any new record and allows touch or Back/Menu to call EnterNextLevel, which unlocks and loads the
 * next level or returns to a menu.
 */
using UnityEngine;

/******************************************************************
 * 
 * ScoreUI
 * 
 * brief		得分画面
 * 
 *****************************************************************/
public class ScoreUI : MonoBehaviour
{
	/******************字段******************/
	//显示深度
	public int m_nDepth;

	/// <summary>
	/// Time.timeSinceLevelLoad of the last tally step; Update compares it with
	/// m_fSpaceTime[m_nCurType] to pace the count.
	/// </summary>
	private float m_fByTime;

	//当前关卡数
	private int m_nCurMain;
	/// <summary>
	/// Kept as local copies in Awake because EnterNextLevel increments GameData's current-level
	/// indices before changing screens.
	/// </summary>
	private int m_nCurSub;

	//剩余时间
	private int m_nLeftTime;
	//金豆子数量
	private int m_nGPCount;
	//击杀敌人数量
	private int m_nKillCount;
	//补充血液数量
	private int m_nItemCount;

	//得分
	private int m_nScore;
	//最高分
	private int m_nHighScore;
	/// <summary>
	/// Set when the tally beats the stored record; cleared once the m_gtNew animation reaches its
	/// final size and the record sound has played.
	/// </summary>
	private bool m_bNew;

	//获得物资
	private bool m_bGoods1;
	/// <summary>
	/// Each flag is set when Update has added that item's bonus; OnGUI draws an item in color only
	/// while GameUI reports it collected and its flag is still false.
	/// </summary>
	private bool m_bGoods2;
	private bool m_bGoods3;
	private bool m_bSpeGoods;

	//得分标签的样式
	public GUIStyle	m_gsScore;

	//胜利图片
	public Texture2D	m_texWin;
	//关卡名称
	public Texture2D[]	m_texName;
	
	//获得物品图片
	public Texture2D[]	m_texGoods;
	//没获得物品灰色图片
	public Texture2D[]	m_texGoodsGray;

	//特殊物品
	public Texture2D[]	m_texSpeGoods;
	/// <summary>
	/// Gray variants for the special item, indexed by main level like the arrays above.
	/// </summary>
	public Texture2D[]	m_texSpeGoodsGray;

	//获得boss物品图片
	public Texture2D[]	m_texBossGoods;
	//boss物品灰色图片
	public Texture2D[]	m_texBossGoodsGray;

	/// <summary>
	/// Holds the new-record marker; Awake hides it and Update shows it when the score beats
	/// m_nHighScore.
	/// </summary>
	public Transform m_tfNew;
	/// <summary>
	/// Read in Update to detect when the marker's GradientTexture has finished shrinking.
	/// </summary>
	private GradientTexture m_gtNew;

	//循环音效间隔时间
	public float[] m_fSpaceTime;
	//当前播放音效种类
	private int		m_nCurType;

	//计分音效
	public AudioSource	m_asScore;
	/// <summary>
	/// Played once per new record, after the marker animation ends and only if GameData.g_bSound is
	/// on.
	/// </summary>
	public AudioSource	m_asNew;
	/// <summary>
	/// Stays true while the tally runs; once false, Update stops adding score and accepts the input
	/// that leaves the screen.
	/// </summary>
	private bool		m_bStartScore = true;	//开始计分
	
	/******************函数******************/
	private void Awake()
	{
		// Index 0-based main and sub level, used to index GameData.g_sldSub and the texture
		// arrays.
		m_nCurMain = GameData.g_nCurMainLevel;
		m_nCurSub = GameData.g_nCurSubLevel;

		//调整得分标签字号大小
		m_gsScore.fontSize = (int)(m_gsScore.fontSize*GameData.SCREEN_RATIO.x);
		
		// Builds the PlayerPrefs key suffix "<main+1>_<sub>". If the main level's first sub-level
		// is a CG entry, the sub index is used as is; otherwise it is shifted by one. For example,
		// main 0 and sub 2 without CG give "1_3", and with CG give "1_2".
		string strKey = "";
		string strName = "";
		strKey = (m_nCurMain+1).ToString() + "_";
		if(GameData.g_sldSub[m_nCurMain][0].m_bCG)
		{
			strKey += m_nCurSub.ToString();
		}
		else
		{
			strKey += (m_nCurSub+1).ToString();
		}
		
		//获取玩家得分
		//保存剩余时间
		strName = "SubLeftTime" + strKey;
		// Each counter is saved unconditionally, overwriting the stored value for this sub-level
		// even if the new run was worse.
		PlayerPrefs.SetInt(strName,GameUI.s_nLeftTime);
		// The in-memory GameData copy is updated alongside PlayerPrefs so other screens see the
		// new values without reloading prefs.
		GameData.g_sldSub[m_nCurMain][m_nCurSub].m_nLeftTime = GameUI.s_nLeftTime;

		//保存金豆子数量
		strName = "SubGPCount" + strKey;
		PlayerPrefs.SetInt(strName,GameUI.s_nGPCount);
		GameData.g_sldSub[m_nCurMain][m_nCurSub].m_nGPCount = GameUI.s_nGPCount;

		//保存击杀敌人数量
		strName = "SubKillCount" + strKey;
		PlayerPrefs.SetInt(strName,GameUI.s_nKillCount);
		GameData.g_sldSub[m_nCurMain][m_nCurSub].m_nKillCount = GameUI.s_nKillCount;

		//保存补充血液数量
		strName = "SubItemCount" + strKey;
		PlayerPrefs.SetInt(strName,GameUI.s_nItemCount);
		GameData.g_sldSub[m_nCurMain][m_nCurSub].m_nItemCount = GameUI.s_nItemCount;

		//获得物品
		if(GameUI.s_bGoods1)
		{
			// Goods flags are only ever written as true here, so an item collected in any earlier
			// run stays recorded.
			strName = "SubGoods1_" + strKey;
			PlayerPrefs.SetString(strName,true.ToString());
			GameData.g_sldSub[m_nCurMain][m_nCurSub].m_bGoods1 = true;
		}
		if(GameUI.s_bGoods2)
		{
			strName = "SubGoods2_" + strKey;
			PlayerPrefs.SetString(strName,true.ToString());
			GameData.g_sldSub[m_nCurMain][m_nCurSub].m_bGoods2 = true;
		}
		if(GameUI.s_bGoods3)
		{
			strName = "SubGoods3_" + strKey;
			PlayerPrefs.SetString(strName,true.ToString());
			GameData.g_sldSub[m_nCurMain][m_nCurSub].m_bGoods3 = true;
		}
		if(GameUI.s_bSpeGoods)
		{
			strName = "SubSpeGoods" + strKey;
			PlayerPrefs.SetString(strName,true.ToString());
			GameData.g_sldSub[m_nCurMain][m_nCurSub].m_bSpecialGoods = true;
		}
		
		//最高分
		m_nHighScore = GameData.g_sldSub[m_nCurMain][m_nCurSub].m_nScore;
		
		// Starts the UI music if it is not already playing, for example when coming straight from
		// gameplay.
		if(!GameData.g_asMscUI.isPlaying)
		{
			GameData.g_asMscUI.Play();
		}
		
		// The record marker must start hidden; Update activates it only when a new record is
		// reached.
		if(m_tfNew.gameObject.activeSelf)
		{
			m_tfNew.gameObject.SetActive(false);
		}
		m_gtNew = m_tfNew.GetComponent<GradientTexture>();
	}
	
	private void OnGUI()
	{
		// Positions below are given in a fixed reference layout and multiplied by
		// GameData.SCREEN_RATIO to fit the actual screen.
		GUI.depth = m_nDepth;

		//绘制关卡胜利图片
		if(m_texWin != null)
		{
			GUI.DrawTexture(new Rect((75)*GameData.SCREEN_RATIO.x,
									 200*GameData.SCREEN_RATIO.y,
									 m_texWin.width*GameData.SCREEN_RATIO.x,
									 m_texWin.height*GameData.SCREEN_RATIO.y),
									 m_texWin);
		}

		//绘制关卡名称
		if(m_texName[m_nCurMain] != null)
		{
			// Centers the level name horizontally: half of the screen width minus the scaled
			// texture width.
			GUI.DrawTexture(new Rect((Screen.width-m_texName[m_nCurMain].width*GameData.SCREEN_RATIO.x)*0.5f,
									 74*GameData.SCREEN_RATIO.y,
									 m_texName[m_nCurMain].width*GameData.SCREEN_RATIO.x,
									 m_texName[m_nCurMain].height*GameData.SCREEN_RATIO.y),
									 m_texName[m_nCurMain]);
		}


		//绘制关卡获得物品
		int nWidth,nHeight;
		// The lite build always shows three goods and a special item. The full build shows them
		// only on sub-levels before the last one, and shows a single boss item on the last
		// sub-level.
		if(GameData.g_bLite)
		{
			if(m_texGoods[m_nCurMain] != null && m_texGoodsGray[m_nCurMain] != null)
			{
				nWidth = m_texGoods[m_nCurMain].width;
				nHeight = m_texGoods[m_nCurMain].height;

				if(GameUI.s_bGoods1 && !m_bGoods1)
				{
					// The three goods are laid out around x = 415 with 30-unit gaps. For example,
					// with a 60-wide texture the left edges are 415-90-30 = 295, 415-30 = 385 and
					// 415+30+30 = 475.
					GUI.DrawTexture(new Rect((415-nWidth*1.5f-30)*GameData.SCREEN_RATIO.x,
											 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texGoods[m_nCurMain]);
				}
				else
				{
					GUI.DrawTexture(new Rect((415-nWidth*1.5f-30)*GameData.SCREEN_RATIO.x,
											 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texGoodsGray[m_nCurMain]);
				}

				if(GameUI.s_bGoods2 && !m_bGoods2)
				{
					GUI.DrawTexture(new Rect((415-nWidth*0.5f)*GameData.SCREEN_RATIO.x,
											 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texGoods[m_nCurMain]);
				}
				else
				{
					GUI.DrawTexture(new Rect((415-nWidth*0.5f)*GameData.SCREEN_RATIO.x,
											 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texGoodsGray[m_nCurMain]);
				}

				if(GameUI.s_bGoods3 && !m_bGoods3)
				{
					GUI.DrawTexture(new Rect((415+nWidth*0.5f+30)*GameData.SCREEN_RATIO.x,
											 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texGoods[m_nCurMain]);
				}
				else
				{
					GUI.DrawTexture(new Rect((415+nWidth*0.5f+30)*GameData.SCREEN_RATIO.x,
											 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texGoodsGray[m_nCurMain]);
				}
			}

			//绘制特殊物品
			if(m_texSpeGoods[m_nCurMain] != null && m_texSpeGoodsGray[m_nCurMain] != null)
			{
				nWidth = m_texSpeGoods[m_nCurMain].width;
				nHeight = m_texSpeGoods[m_nCurMain].height;
				
				if(GameUI.s_bSpeGoods && !m_bSpeGoods)
				{
					// The special item sits at a fixed left edge of 565 and is centered vertically
					// on 184.
					GUI.DrawTexture(new Rect((565)*GameData.SCREEN_RATIO.x,
											 (184-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texSpeGoods[m_nCurMain]);
				}
				else
				{
					GUI.DrawTexture(new Rect((565)*GameData.SCREEN_RATIO.x,
											 (184-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
											 nWidth*GameData.SCREEN_RATIO.x,
											 nHeight*GameData.SCREEN_RATIO.y),
											 m_texSpeGoodsGray[m_nCurMain]);
				}
			}
		}
		else
		{
			// A sub index below m_nSubCount-1 means this is not the main level's final sub-level.
			if(m_nCurSub < GameData.g_mldMain[m_nCurMain].m_nSubCount-1)
			{
				if(m_texGoods[m_nCurMain] != null && m_texGoodsGray[m_nCurMain] != null)
				{
					nWidth = m_texGoods[m_nCurMain].width;
					nHeight = m_texGoods[m_nCurMain].height;
					
					if(GameUI.s_bGoods1 && !m_bGoods1)
					{
						GUI.DrawTexture(new Rect((415-nWidth*1.5f-30)*GameData.SCREEN_RATIO.x,
												 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texGoods[m_nCurMain]);
					}
					else
					{
						GUI.DrawTexture(new Rect((415-nWidth*1.5f-30)*GameData.SCREEN_RATIO.x,
												 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texGoodsGray[m_nCurMain]);
					}
					
					if(GameUI.s_bGoods2 && !m_bGoods2)
					{
						GUI.DrawTexture(new Rect((415-nWidth*0.5f)*GameData.SCREEN_RATIO.x,
												 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texGoods[m_nCurMain]);
					}
					else
					{
						GUI.DrawTexture(new Rect((415-nWidth*0.5f)*GameData.SCREEN_RATIO.x,
												 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texGoodsGray[m_nCurMain]);
					}
					
					if(GameUI.s_bGoods3 && !m_bGoods3)
					{
						GUI.DrawTexture(new Rect((415+nWidth*0.5f+30)*GameData.SCREEN_RATIO.x,
												 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texGoods[m_nCurMain]);
					}
					else
					{
						GUI.DrawTexture(new Rect((415+nWidth*0.5f+30)*GameData.SCREEN_RATIO.x,
												 (183-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texGoodsGray[m_nCurMain]);
					}
				}
				
				//绘制特殊物品
				if(m_texSpeGoods[m_nCurMain] != null && m_texSpeGoodsGray[m_nCurMain] != null)
				{
					nWidth = m_texSpeGoods[m_nCurMain].width;
					nHeight = m_texSpeGoods[m_nCurMain].height;
					
					if(GameUI.s_bSpeGoods && !m_bSpeGoods)
					{
						GUI.DrawTexture(new Rect((565)*GameData.SCREEN_RATIO.x,
												 (184-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texSpeGoods[m_nCurMain]);
					}
					else
					{
						GUI.DrawTexture(new Rect((565)*GameData.SCREEN_RATIO.x,
												 (184-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texSpeGoodsGray[m_nCurMain]);
					}
				}
			}
			else
			{
				if(m_texBossGoods[m_nCurMain] != null && m_texBossGoodsGray[m_nCurMain] != null)
				{
					nWidth = m_texBossGoods[m_nCurMain].width;
					nHeight = m_texBossGoods[m_nCurMain].height;
					
					if(!m_bSpeGoods)
					{
						// The boss item is centered horizontally; which texture is used depends
						// only on whether Update has already counted it.
						GUI.DrawTexture(new Rect((Screen.width-nWidth*GameData.SCREEN_RATIO.x)*0.5f,
												 (184-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texBossGoods[m_nCurMain]);
					}
					else
					{
						GUI.DrawTexture(new Rect((Screen.width-nWidth*GameData.SCREEN_RATIO.x)*0.5f,
												 (184-nHeight*0.5f)*GameData.SCREEN_RATIO.y,
												 nWidth*GameData.SCREEN_RATIO.x,
												 nHeight*GameData.SCREEN_RATIO.y),
												 m_texBossGoodsGray[m_nCurMain]);
					}
				}
			}
		}
		
		
		//得分画面标签
		GUI.Label(new Rect(0,
						   236*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   "Time:",
						   m_gsScore);
		// Each value is drawn 100 units to the right of its caption on the same row. The values
		// come from the tally fields, so they count up while Update runs.
		GUI.Label(new Rect(100*GameData.SCREEN_RATIO.x,
						   236*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   m_nLeftTime.ToString(),
						   m_gsScore);
		
		GUI.Label(new Rect(0,
						   296*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   "Gold Pea:",
						   m_gsScore);
		GUI.Label(new Rect(100*GameData.SCREEN_RATIO.x,
						   296*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   m_nGPCount.ToString(),
						   m_gsScore);
		
		GUI.Label(new Rect(0,
						   356*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   "Kills:",
						   m_gsScore);
		GUI.Label(new Rect(100*GameData.SCREEN_RATIO.x,
						   356*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   m_nKillCount.ToString(),
						   m_gsScore);
		
		GUI.Label(new Rect(0,
						   416*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   "Enrich Blood:",
						   m_gsScore);
		GUI.Label(new Rect(100*GameData.SCREEN_RATIO.x,
						   416*GameData.SCREEN_RATIO.y,
						   600*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   m_nItemCount.ToString(),
						   m_gsScore);
		
		// Score and Record share row 506 and differ only in rect width, so the style's alignment
		// decides where each appears.
		GUI.Label(new Rect(0,
						   506*GameData.SCREEN_RATIO.y,
						   292*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   "Score:",
						   m_gsScore);
		GUI.Label(new Rect(100*GameData.SCREEN_RATIO.x,
						   506*GameData.SCREEN_RATIO.y,
						   292*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   m_nScore.ToString(),
						   m_gsScore);
		GUI.Label(new Rect(0,
						   506*GameData.SCREEN_RATIO.y,
						   705*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   "Record:",
						   m_gsScore);
		GUI.Label(new Rect(100*GameData.SCREEN_RATIO.x,
						   506*GameData.SCREEN_RATIO.y,
						   705*GameData.SCREEN_RATIO.x,
						   45*GameData.SCREEN_RATIO.y),
						   m_nHighScore.ToString(),
						   m_gsScore);
	}

	/// <summary>
	/// The tally advances at most one step per elapsed interval. Each category gives a fixed amount
	/// per unit: 5 per second left, 20 per gold pea, 50 per kill, 80 per blood item, 100 per good
	/// and 200 for the special or boss item. For example, 3 seconds and 2 peas give 3*5 + 2*20 =
	/// 55.
	/// </summary>
	private void Update()
	{
		// Waits for the marker animation: the sound plays once the current width or height has
		// shrunk to its final value.
		if(m_bNew)
		{
			if(m_gtNew.m_fOriW <= m_gtNew.m_fFinalW ||
			   m_gtNew.m_fOriH <= m_gtNew.m_fFinalH)
			{
				m_bNew = false;
				if(GameData.g_bSound)
				{
					m_asNew.Play();
				}
			}
		}

		//如果计分间隔时间已到
		if(Time.timeSinceLevelLoad-m_fByTime > m_fSpaceTime[m_nCurType])
		{
			//剩余时间
			if(m_nLeftTime < GameUI.s_nLeftTime)
			{
				//如果不为剩余时间记分类型
				if(m_nCurType != 0)
				{
					// Time is the first category, so it switches type and counts in the same step.
					// The later categories spend one interval only switching m_nCurType, so that
					// their own m_fSpaceTime entry paces the counting that follows.
					m_nCurType = 0;
				}
				
				// The sound is only restarted when it has stopped, so fast intervals do not cut it
				// off.
				if(m_bStartScore && GameData.g_bSound && !m_asScore.isPlaying)
				{
					m_asScore.Play();
				}
				m_nLeftTime ++;
				m_nScore += 5;
				// Stamping the time restarts the interval; steps that only switch the type do not
				// stamp it.
				m_fByTime = Time.timeSinceLevelLoad;
			}
			//金豆子数量
			else if(m_nGPCount < GameUI.s_nGPCount)
			{
				//如果不为金豆子记分类型
				if(m_nCurType != 1)
				{
					// Switching happens on one interval and counting on the next, so each category
					// after the first starts with a one-interval pause.
					m_nCurType = 1;
				}
				else
				{
					if(m_bStartScore && GameData.g_bSound && !m_asScore.isPlaying)
					{
						m_asScore.Play();
					}
					m_nGPCount ++;
					m_nScore += 20;
					m_fByTime = Time.timeSinceLevelLoad;
				}
			}
			//击杀敌人数量
			else if(m_nKillCount < GameUI.s_nKillCount)
			{
				//如果不为击杀敌人记分类型
				if(m_nCurType != 2)
				{
					m_nCurType = 2;
				}
				else
				{
					if(m_bStartScore && GameData.g_bSound && !m_asScore.isPlaying)
					{
						m_asScore.Play();
					}
					m_nKillCount ++;
					m_nScore += 50;
					m_fByTime = Time.timeSinceLevelLoad;
				}
			}
			//补充血液数量
			else if(m_nItemCount < GameUI.s_nItemCount)
			{
				//如果不为补充血液记分类型
				if(m_nCurType != 3)
				{
					m_nCurType = 3;
				}
				else
				{
					if(m_bStartScore && GameData.g_bSound && !m_asScore.isPlaying)
					{
						m_asScore.Play();
					}
					m_nItemCount ++;
					m_nScore += 80;
					m_fByTime = Time.timeSinceLevelLoad;
				}
			}
			else
			{
				// Reached once all four counters match GameUI's values. This final category runs
				// only while the tally is still active.
				if(m_bStartScore)
				{
					//如果不为获得物品记分类型
					if(m_nCurType != 4)
					{
						m_nCurType = 4;
					}
					else
					{
						if(m_bStartScore && GameData.g_bSound && !m_asScore.isPlaying)
						{
							m_asScore.Play();
						}
						// In these blocks each counted good returns immediately, so one good is
						// added per interval. The pass that adds the special or boss item, or that
						// finds nothing left to add, goes on to the record check and ends the
						// tally.
						if(GameData.g_bLite)
						{
							if(GameUI.s_bGoods1 && !m_bGoods1)
							{
								m_bGoods1 = true;
								m_nScore += 100;
								m_fByTime = Time.timeSinceLevelLoad;
								return;
							}
							else if(GameUI.s_bGoods2 && !m_bGoods2)
							{
								m_bGoods2 = true;
								m_nScore += 100;
								m_fByTime = Time.timeSinceLevelLoad;
								return;
							}
							else if(GameUI.s_bGoods3 && !m_bGoods3)
							{
								m_bGoods3 = true;
								m_nScore += 100;
								m_fByTime = Time.timeSinceLevelLoad;
								return;
							}
							else if(GameUI.s_bSpeGoods && !m_bSpeGoods)
							{
								m_bSpeGoods = true;
								m_nScore += 200;
								m_fByTime = Time.timeSinceLevelLoad;
							}
						}
						else
						{
							// On the final sub-level of the full build, the boss item's 200 points
							// are added without checking any GameUI flag.
							if(m_nCurSub < GameData.g_mldMain[m_nCurMain].m_nSubCount-1)
							{
								if(GameUI.s_bGoods1 && !m_bGoods1)
								{
									m_bGoods1 = true;
									m_nScore += 100;
									m_fByTime = Time.timeSinceLevelLoad;
									return;
								}
								else if(GameUI.s_bGoods2 && !m_bGoods2)
								{
									m_bGoods2 = true;
									m_nScore += 100;
									m_fByTime = Time.timeSinceLevelLoad;
									return;
								}
								else if(GameUI.s_bGoods3 && !m_bGoods3)
								{
									m_bGoods3 = true;
									m_nScore += 100;
									m_fByTime = Time.timeSinceLevelLoad;
									return;
								}
								else if(GameUI.s_bSpeGoods && !m_bSpeGoods)
								{
									m_bSpeGoods = true;
									m_nScore += 200;
									m_fByTime = Time.timeSinceLevelLoad;
								}
							}
							else if(!m_bSpeGoods)
							{
								//获得boss物品
								m_bSpeGoods = true;
								m_nScore += 200;
								m_fByTime = Time.timeSinceLevelLoad;
							}
						}
						//判断最高分
						if(m_nScore > m_nHighScore)
						{
							m_bNew = true;
							m_tfNew.gameObject.SetActive(true);
							
							//保存主关卡得分
							string strName = "MainScore" + (m_nCurMain+1).ToString();
							PlayerPrefs.SetInt(strName,PlayerPrefs.GetInt(strName)+(m_nScore-m_nHighScore));
							GameData.g_mldMain[m_nCurMain].m_nScore = PlayerPrefs.GetInt(strName);
							
							//保存分关卡得分
							m_nHighScore = m_nScore;
							GameData.g_sldSub[m_nCurMain][m_nCurSub].m_nScore = m_nHighScore;
							// Uses the same CG-dependent index shift as the key built in Awake, so
							// the score is saved under the same sub-level suffix.
							if(GameData.g_sldSub[m_nCurMain][0].m_bCG)
							{
								strName = "SubScore" + (m_nCurMain+1).ToString() +
										  "_" + m_nCurSub.ToString();
								PlayerPrefs.SetInt(strName,m_nHighScore);
							}
							else
							{
								strName = "SubScore" + (m_nCurMain+1).ToString() +
										  "_" + (m_nCurSub+1).ToString();
								PlayerPrefs.SetInt(strName,m_nHighScore);
							}
						}
						
						// Ends the tally; from now on Update adds no score and accepts input to
						// leave.
						m_bStartScore = false;
					}
				}
			}
		}

		//触屏响应
		if(!m_bStartScore && Input.touchCount == 1)
		{
			// A single touch that has begun or is held still moves on, but only after the tally
			// has finished.
			if(Input.GetTouch(0).phase == TouchPhase.Began ||
			   Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				EnterNextLevel();
			}
		}

		//返回
		if(!m_bStartScore)
		{
			// The Back or Menu key does the same once the tally has ended.
			if(Input.GetKeyUp(KeyCode.Escape) ||
			   Input.GetKeyUp(KeyCode.Menu))
			{
				EnterNextLevel();
			}
		}
	}

	//进入下一关
	private void EnterNextLevel()
	{
		// Decides where to go after the results. The last sub-level of the last main level goes to
		// AboutUI. A level that is already unlocked sends the player to the sub-level selection.
		// Otherwise the next level is unlocked in GameData and PlayerPrefs and loaded directly.
		GameData.g_asBtnEnter.Play();
		
		//如果是最后一个关卡
		if(m_nCurMain+1 >= GameData.g_nMainLevelCount &&
		   m_nCurSub+1 >= GameData.g_mldMain[m_nCurMain].m_nSubCount)
		{
			UIChange.ChangeUI("AboutUI");
			return;
		}
		
		// True when the finished sub-level is the last one in its main level, so progress moves to
		// the next main level.
		bool bOpenMain = false;
		//判断分关卡开启
		if(m_nCurSub+1 >= GameData.g_mldMain[m_nCurMain].m_nSubCount)
		{
			bOpenMain = true;
		}
		
		//开启下一主关卡
		if(bOpenMain)
		{
			if(m_nCurMain+1 >= GameData.g_nMainLevelCount)
			{
				//结束
				UIChange.ChangeUI("AboutUI");
				return;
			}
			else
			{
				//如果已经开启
				if(GameData.g_sldSub[m_nCurMain+1][0].m_bUnlock)
				{
					// If the next main level was unlocked before, nothing is written and the
					// player picks a level instead.
					UIChange.ChangeUI("SelectSubLevelUI");
				}
				else
				{
					// Updates GameData's current indices first, so the loaded level and later
					// screens see the new main level starting at sub 0.
					GameData.g_nCurMainLevel ++;
					GameData.g_nCurSubLevel = 0;
					
					GameData.g_mldMain[GameData.g_nCurMainLevel].m_bUnlock = true;
					string strName = "MainUnlock" + (GameData.g_nCurMainLevel+1).ToString();
					PlayerPrefs.SetString(strName,true.ToString());
					
					GameData.g_sldSub[GameData.g_nCurMainLevel][0].m_bUnlock = true;
					// With a CG entry at sub 0, the first playable scene and unlock key use suffix
					// 0; otherwise they use 1, matching the shift used in Awake.
					if(GameData.g_sldSub[GameData.g_nCurMainLevel][0].m_bCG)
					{
						strName = "SubUnlock" + (GameData.g_nCurMainLevel+1).ToString() +
							"_" + (0).ToString();
						PlayerPrefs.SetString(strName,true.ToString());
						
						strName = "Level" + (GameData.g_nCurMainLevel+1).ToString() +
							"_" + (0).ToString() + "UI"; 
						UIChange.ChangeUI(strName);
					}
					else
					{
						strName = "SubUnlock" + (GameData.g_nCurMainLevel+1).ToString() +
							"_" + (1).ToString();
						PlayerPrefs.SetString(strName,true.ToString());
						
						strName = "Level" + (GameData.g_nCurMainLevel+1).ToString() +
							"_" + (1).ToString() + "UI"; 
						UIChange.ChangeUI(strName);
					}
				}
			}
		}
		else
		{
			//如果已经开启
			if(GameData.g_sldSub[m_nCurMain][m_nCurSub+1].m_bUnlock)
			{
				// An already-unlocked next sub-level leads to the selection screen instead of
				// replaying the unlock.
				UIChange.ChangeUI("SelectSubLevelUI");
			}
			else
			{
				GameData.g_nCurSubLevel ++;
				
				// Unlocks the next sub-level in memory; the PlayerPrefs key and scene name below
				// apply the CG shift. For example, main 0, new sub 2, no CG gives SubUnlock1_3 and
				// Level1_3UI.
				GameData.g_sldSub[m_nCurMain][GameData.g_nCurSubLevel].m_bUnlock = true;
				if(GameData.g_sldSub[m_nCurMain][0].m_bCG)
				{
					string strName = "SubUnlock" + (m_nCurMain+1).ToString() +
						"_" + GameData.g_nCurSubLevel.ToString();
					PlayerPrefs.SetString(strName,true.ToString());
					
					strName = "Level" + (m_nCurMain+1).ToString() +
						"_" + GameData.g_nCurSubLevel.ToString() + "UI"; 
					UIChange.ChangeUI(strName);
				}
				else
				{
					string strName = "SubUnlock" + (m_nCurMain+1).ToString() +
						"_" + (GameData.g_nCurSubLevel+1).ToString();
					PlayerPrefs.SetString(strName,true.ToString());
					
					strName = "Level" + (m_nCurMain+1).ToString() +
						"_" + (GameData.g_nCurSubLevel+1).ToString() + "UI"; 
					UIChange.ChangeUI(strName);
				}
			}
		}
	}
}
