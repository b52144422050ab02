/*
 * Shows a sideways-scrolling strip of boards, one per sub level of the current main level, and
 * opens a sub level when its unlocked board is tapped. Awake places the boards 480 design units
 * apart and writes each board's x into the shared GameData sub-level records. OnGUI reads those
 * records every frame to draw the boards and to move the tap buttons with them. In Update, a
 * one-finger drag goes to Move, which shifts every board by the same amount. Lifting the finger
 * calls Homing, which picks a snap target that Update then slides toward.
 */
using UnityEngine;
using System.Collections;


public class SelectSubLevelUI : MonoBehaviour 
{
	// 坐标范围
	public const int BOARD_SIZE = 450;
	public const int BOARD_SPACE = 30;
	/// <summary>
	/// Largest x allowed for board 0; at this x the first board sits at its rest position, so the
	/// strip cannot be dragged further right.
	/// </summary>
	public const int MAX_LEFT = 255;
	/// <summary>
	/// Smallest x allowed for board 0, set in Awake to the last snap position, so a full left drag
	/// leaves the last board where board 0 rests at MAX_LEFT.
	/// </summary>
	private int MIN_RIGHT;
	
	// 界面深度
	public int m_nDepth;
	
	/// <summary>
	/// Snap speed in design units per second, used by Update while m_bMove is set.
	/// </summary>
	private float m_fSpeed = 250.0f;
	
	/// <summary>
	/// Set by Homing; cleared when the snap reaches its target or when Move handles a drag.
	/// </summary>
	private bool m_bMove;
	/// <summary>
	/// 0 means no snap, 1 slides the strip right toward m_arrayPos[m_nIndex], 2 slides it left
	/// toward m_arrayPos[m_nIndex + 1].
	/// </summary>
	private short m_nDir;
	/// <summary>
	/// Chosen by Homing so that board 0 lies between m_arrayPos[m_nIndex] and m_arrayPos[m_nIndex +
	/// 1].
	/// </summary>
	private int m_nIndex;
	/// <summary>
	/// Snap positions for board 0: entry i is the board 0 x at which board i sits at MAX_LEFT. The
	/// values are 255, -225, -705 and so on, falling by 480.
	/// </summary>
	private int[] m_arrayPos;
	
	// 物品坐标，需要将板子宽度进行细分
	private float m_fGoods1PosX;
	/// <summary>
	/// Offsets from a board's left edge, filled once in Awake from the texture widths and the gap
	/// for this main level.
	/// </summary>
	private float m_fGoods2PosX;
	private float m_fGoods3PosX;
	private float m_fSpeGoodsPosX;
	/// <summary>
	/// Gap between goods icons, indexed by main level.
	/// </summary>
	public int[] m_arraySpace;
	
	/// <summary>
	/// True when sub level 0 is a CG board; this shifts the number textures and scene names by one.
	/// </summary>
	private bool m_bHasCG;
	
	int m_nCurMainLevel;
	int m_nSubCount;
	
	public GUIStyle m_gsLabel;
	public Texture2D m_texBoard;
	public Texture2D m_texLockBoard;
	public Texture2D m_texScoreBoard;
	public Texture2D m_texLock;
	public Texture2D m_texBtnBack;
	public Texture2D m_texStartCG;
	public Texture2D[] m_texGoods;
	public Texture2D[] m_texGoodsGray;
	public Texture2D[] m_texSpeGoods;
	public Texture2D[] m_texSpeGoodsGray;
	public Texture2D[] m_texBossGoods;
	public Texture2D[] m_texBossGoodsGray;
	public Texture2D[] m_texLevelBG;
	public Texture2D[] m_texLevelName;
	public Texture2D[] m_texNumber;
	
	// 按钮
	private UnityEngine.Rect[] m_rectBtn;
	private CButton m_btnBack;
	private CButton[] m_btnGame;
	/// <summary>
	/// Holds the back button and every game button, so Update and OnGUI can drive all of them in
	/// one loop.
	/// </summary>
	private System.Collections.ArrayList m_arrayBtn;
	
	void Awake() 
	{
		// Scales the font once by the horizontal screen ratio, since labels are placed in design
		// units times the ratio.
		m_gsLabel.fontSize = (int)(m_gsLabel.fontSize * GameData.SCREEN_RATIO.x);
		
		m_nCurMainLevel = GameData.g_nCurMainLevel;
		m_nSubCount = GameData.g_mldMain[m_nCurMainLevel].m_nSubCount;
		
		if(GameData.g_sldSub[m_nCurMainLevel][0].m_bCG)
		{
			m_bHasCG = true;
		}

		int nGoodsWidth = m_texGoods[m_nCurMainLevel].width;
		// Centres three goods icons, the special icon and three gaps inside the board. For
		// example, with a 450 board, 60 goods, 80 special and a gap of 20: (450 - 180 - 80 - 60) /
		// 2 = 65, then 145, 225 and 305. This leaves 65 units on each side.
		m_fGoods1PosX = (m_texBoard.width - nGoodsWidth * 3 - m_texSpeGoods[m_nCurMainLevel].width - m_arraySpace[m_nCurMainLevel] * 3) * 0.5f;
		m_fGoods2PosX = m_fGoods1PosX + nGoodsWidth + m_arraySpace[m_nCurMainLevel];
		m_fGoods3PosX = m_fGoods2PosX + nGoodsWidth + m_arraySpace[m_nCurMainLevel];
		m_fSpeGoodsPosX = m_fGoods3PosX + nGoodsWidth + m_arraySpace[m_nCurMainLevel];
		
		m_arrayPos = new int[m_nSubCount];
		for (int i = 0; i < m_nSubCount; i++)
		{
			// Start positions and snap positions mirror each other. Board i starts at 255 + 480i,
			// so when board 0 moves to 255 - 480i, board i lands exactly at 255.
			m_arrayPos[i] = -480*i + MAX_LEFT;
			GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX = MAX_LEFT + (480) * i;
			
		}
		
		// Last snap position; with three sub levels this is 255 - 960 = -705.
		MIN_RIGHT = m_arrayPos[GameData.g_mldMain[m_nCurMainLevel].m_nSubCount - 1];

		m_arrayBtn = new System.Collections.ArrayList();
		// Back button centred horizontally at design y 572.
		m_btnBack = new CButton(new Rect((Screen.width - m_texBtnBack.width * GameData.SCREEN_RATIO.x) * 0.5f,
										 572 * GameData.SCREEN_RATIO.y, 
										 m_texBtnBack.width * GameData.SCREEN_RATIO.x, 
										 m_texBtnBack.height * GameData.SCREEN_RATIO.y), m_texBtnBack);
		m_arrayBtn.Add(m_btnBack);
		
		m_rectBtn = new UnityEngine.Rect[GameData.g_mldMain[m_nCurMainLevel].m_nSubCount];
		m_btnGame = new CButton[GameData.g_mldMain[m_nCurMainLevel].m_nSubCount];
		for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
		{
			// Only the starting x; OnGUI recomputes x every frame from the board's current
			// position, while y stays at 184.
			m_rectBtn[i] = new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texLockBoard.width) * 0.5f) * GameData.SCREEN_RATIO.x, 
									184 * GameData.SCREEN_RATIO.y, 
									m_texLockBoard.width * GameData.SCREEN_RATIO.x, 
									m_texLockBoard.height * GameData.SCREEN_RATIO.y);
			m_btnGame[i] = new CButton(m_rectBtn[i], null, CButton.eButtonType.NORMAL, CButton.eButtonStyle.UP, true);
			m_arrayBtn.Add(m_btnGame[i]);
		}
		
		// Starts the UI music only if it is not already playing, so it is not restarted.
		if(GameData.g_asMscUI.isPlaying == false)
		{
			GameData.g_asMscUI.Play();			
		}
	}
	
	/// <summary>
	/// Draws the background, then each board and its contents, then moves the button rects. The
	/// buttons are drawn last so they sit on top of the boards.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = m_nDepth;
		
		if(m_texLevelBG[m_nCurMainLevel] != null)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_texLevelBG[m_nCurMainLevel]);		
		}
		
		for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
		{
			if(m_texBoard != null)
			{
				GUI.DrawTexture(new Rect(GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX * GameData.SCREEN_RATIO.x, 
										 120 * GameData.SCREEN_RATIO.y, 
										 m_texBoard.width * GameData.SCREEN_RATIO.x, 
										 m_texBoard.height * GameData.SCREEN_RATIO.y), m_texBoard);
			}
			
			// CG board: shows the start CG image when board 0 is unlocked, or else the lock board
			// and lock icon. Placement and the unlock flag are both read from board 0.
			if(GameData.g_sldSub[m_nCurMainLevel][i].m_bCG == true)
			{
				if(GameData.g_sldSub[m_nCurMainLevel][0].m_bUnlock == true)
				{
					GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX + (m_texBoard.width - m_texStartCG.width) * 0.5f) * GameData.SCREEN_RATIO.x, 
											 224 * GameData.SCREEN_RATIO.y, 
											 m_texStartCG.width * GameData.SCREEN_RATIO.x, 
											 m_texStartCG.height * GameData.SCREEN_RATIO.y), 
									m_texStartCG);
				}
				else
				{
					GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX + (m_texBoard.width - m_texLockBoard.width) * 0.5f) * GameData.SCREEN_RATIO.x, 
											 182 * GameData.SCREEN_RATIO.y, 
											 m_texLockBoard.width * GameData.SCREEN_RATIO.x, 
											 m_texLockBoard.height * GameData.SCREEN_RATIO.y), m_texLockBoard);
					GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX + (m_texBoard.width - m_texLock.width) * 0.5f) * GameData.SCREEN_RATIO.x,
											 224 * GameData.SCREEN_RATIO.y, 
											 m_texLock.width * GameData.SCREEN_RATIO.x, 
											 m_texLock.height * GameData.SCREEN_RATIO.y), m_texLock);				
				}
			}
			else if(GameData.g_sldSub[GameData.g_nCurMainLevel][i].m_bEndCG == true)
			{
				// 结尾的CG板子不绘制数字和物品
			}
			else
			{
				// Number textures count only playable boards: with a CG board first, board 1 shows
				// m_texNumber[0].
				int nNumber = i;
				if(m_bHasCG == true)
				{
					nNumber--;
				}
				
				// The number, lock-board and lock textures must all be set before either branch
				// draws.
				if(m_texNumber[nNumber] != null && m_texLockBoard != null && m_texLock != null)
				{
					if(GameData.g_sldSub[m_nCurMainLevel][i].m_bUnlock == true)
					{
						GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texNumber[nNumber].width) * 0.5f) * GameData.SCREEN_RATIO.x, 
												 210 * GameData.SCREEN_RATIO.y, 
												 m_texNumber[nNumber].width * GameData.SCREEN_RATIO.x, 
												 m_texNumber[nNumber].height * GameData.SCREEN_RATIO.y), 
										m_texNumber[nNumber]);
					}
					else
					{
						GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texLockBoard.width) * 0.5f) * GameData.SCREEN_RATIO.x, 
												 182 * GameData.SCREEN_RATIO.y, 
												 m_texLockBoard.width * GameData.SCREEN_RATIO.x, 
												 m_texLockBoard.height * GameData.SCREEN_RATIO.y), m_texLockBoard);
						GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texLock.width) * 0.5f) * GameData.SCREEN_RATIO.x,
												 224 * GameData.SCREEN_RATIO.y, 
												 m_texLock.width * GameData.SCREEN_RATIO.x, 
												 m_texLock.height * GameData.SCREEN_RATIO.y), m_texLock);		
					}
				}
				
				if(m_texScoreBoard != null)
				{
					GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texScoreBoard.width) * 0.5f)  * GameData.SCREEN_RATIO.x, 
											 472 * GameData.SCREEN_RATIO.y, 
											 m_texScoreBoard.width * GameData.SCREEN_RATIO.x, 
											 m_texScoreBoard.height * GameData.SCREEN_RATIO.y), m_texScoreBoard);
				}
				
				// The score text is drawn over the score board's rectangle, using the scaled label
				// style.
				GUI.Label(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texScoreBoard.width) * 0.5f) * GameData.SCREEN_RATIO.x,
								   472 * GameData.SCREEN_RATIO.y, 
								   m_texScoreBoard.width * GameData.SCREEN_RATIO.x, 
								   m_texScoreBoard.height * GameData.SCREEN_RATIO.y), 
       			"Score:  " + GameData.g_sldSub[m_nCurMainLevel][i].m_nScore, m_gsLabel);

				// Level name, centred at the top at design y 29, drawn at the same spot for each
				// playable board.
				if(m_texLevelName[m_nCurMainLevel] != null)
				{
					GUI.DrawTexture(new Rect((Screen.width - m_texLevelName[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x) * 0.5f, 
											 29 * GameData.SCREEN_RATIO.y, 
											 m_texLevelName[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
											 m_texLevelName[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texLevelName[m_nCurMainLevel]);
				}
				
				// Outside lite mode, nMax is one less than the count, so i == nMax picks the last
				// board as the boss board. In lite mode nMax equals the count, so every board gets
				// the regular goods row and no board shows the boss icon.
				int nMax = GameData.g_mldMain[m_nCurMainLevel].m_nSubCount;
				if(GameData.g_bLite == false)
				{
					nMax -= 1;
				}
				
				
				if(i < nMax)
				{
					// Each goods icon is drawn in colour when its flag is set and in grey
					// otherwise; all icons are bottom-aligned at design y 445.
					if(m_texGoods[m_nCurMainLevel] != null && m_texGoodsGray[m_nCurMainLevel] != null)
					{
						if(GameData.g_sldSub[m_nCurMainLevel][i].m_bGoods1)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fGoods1PosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texGoods[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texGoods[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texGoods[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texGoods[m_nCurMainLevel]);
						}
						else
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fGoods1PosX) * GameData.SCREEN_RATIO.x,
													 (445 - m_texGoodsGray[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texGoodsGray[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texGoodsGray[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texGoodsGray[m_nCurMainLevel]);
						}
						
						
						if(GameData.g_sldSub[m_nCurMainLevel][i].m_bGoods2)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fGoods2PosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texGoods[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texGoods[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texGoods[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texGoods[m_nCurMainLevel]);
						}
						else
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fGoods2PosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texGoodsGray[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texGoodsGray[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texGoodsGray[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texGoodsGray[m_nCurMainLevel]);
						}
						
						
						if(GameData.g_sldSub[m_nCurMainLevel][i].m_bGoods3)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fGoods3PosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texGoods[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texGoods[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texGoods[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texGoods[m_nCurMainLevel]);
						}
						else
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fGoods3PosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texGoodsGray[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texGoodsGray[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texGoodsGray[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texGoodsGray[m_nCurMainLevel]);
						}
					}
				}
					
				
				
				// 特殊部分
				if(i < nMax)
				{
					// Special slot at m_fSpeGoodsPosX, in colour or grey, with each texture
					// null-checked on its own.
					if(GameData.g_sldSub[m_nCurMainLevel][i].m_bSpecialGoods)
					{
						if(m_texSpeGoods[m_nCurMainLevel] != null)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fSpeGoodsPosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texSpeGoods[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texSpeGoods[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texSpeGoods[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texSpeGoods[m_nCurMainLevel]);
						}
					}
					else
					{
						if(m_texSpeGoodsGray[m_nCurMainLevel] != null)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + m_fSpeGoodsPosX) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texSpeGoodsGray[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texSpeGoodsGray[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texSpeGoodsGray[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texSpeGoodsGray[m_nCurMainLevel]);
						}
					}
				}
				else if(i == nMax)
				{
					// The boss board shows one boss icon, centred on the board, in place of the
					// goods row.
					if(GameData.g_sldSub[m_nCurMainLevel][i].m_bSpecialGoods)
					{
						if(m_texBossGoods[m_nCurMainLevel] != null)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texBossGoods[m_nCurMainLevel].width) * 0.5f) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texBossGoods[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texBossGoods[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texBossGoods[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texBossGoods[m_nCurMainLevel]);
						}
					}
					else
					{
						if(m_texBossGoodsGray[m_nCurMainLevel] != null)
						{
							GUI.DrawTexture(new Rect((GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texBossGoodsGray[m_nCurMainLevel].width) * 0.5f) * GameData.SCREEN_RATIO.x, 
													 (445 - m_texBossGoodsGray[m_nCurMainLevel].height) * GameData.SCREEN_RATIO.y, 
													 m_texBossGoodsGray[m_nCurMainLevel].width * GameData.SCREEN_RATIO.x, 
													 m_texBossGoodsGray[m_nCurMainLevel].height * GameData.SCREEN_RATIO.y), m_texBossGoodsGray[m_nCurMainLevel]);
						}
					}
				}
			}

			// 板子有位置，所以它之上的按钮的位置可以这样确定：板子的X加上一个值
			m_rectBtn[i].x = (GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX + (m_texBoard.width - m_texLockBoard.width) * 0.5f) * GameData.SCREEN_RATIO.x;
			// The rect is changed inside the array and then handed to the button, so the tap area
			// follows the board as it slides.
			m_btnGame[i].Area = m_rectBtn[i];
		}
		
		foreach(CButton btn in m_arrayBtn)
		{
			btn.OnGUI();
		}
	}
	
	/// <summary>
	/// Order each frame: update the buttons, handle back and level taps, handle Escape, advance any
	/// snap, then read touch input.
	/// </summary>
	void Update()
	{
		foreach(CButton btn in m_arrayBtn)
		{
			btn.Update();
		}
		
		// Back wins; level buttons are checked only when back was not clicked this frame.
		if(m_btnBack.Click == true)
		{
			GameData.g_asBtnReturn.Play();
			
			UIChange.ChangeUI("SelectMainLevelUI");
		}
		else
		{
			for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
			{
				// Taps on locked boards are ignored, and the break lets only the first qualifying
				// button act.
				if(m_btnGame[i].Click == true && GameData.g_sldSub[m_nCurMainLevel][i].m_bUnlock == true)
				{
					GameData.g_asBtnEnter.Play();
					GameData.g_nCurSubLevel = i;
				
					// 开始界面前肯定有CG，而结尾的界面前有CG
					if(m_bHasCG == true)
					{
						// With a CG board the index is used as is, so board 0 of main level 1
						// opens "Level2_0UI". Without one, board 0 opens "Level2_1UI".
						string strUIName = "Level" + (m_nCurMainLevel + 1).ToString() + "_" + i.ToString() + "UI";
					
						UIChange.ChangeUI(strUIName);
					}
					else
					{
						string strUIName = "Level" + (m_nCurMainLevel + 1).ToString() + "_" + (i + 1).ToString() + "UI";
					
						UIChange.ChangeUI(strUIName);
					}
					
					break;
				}
			}
		}
		
		// Escape does the same as the back button.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			GameData.g_asBtnReturn.Play();
			
			UIChange.ChangeUI("SelectMainLevelUI");
		}
		
		if(m_bMove)
		{
			if(m_nDir == 1)
			{
				float fMoveX = 0;
				// If this frame's step would pass the target, move by exactly the remaining
				// distance and stop, so board 0 ends on m_arrayPos[m_nIndex]. For example, at 250
				// with target 255 and a 4.2 step, the strip moves to 254.2; on the next frame the
				// step would overshoot, so it moves the last 0.8.
				if(GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX + m_fSpeed * Time.deltaTime > m_arrayPos[m_nIndex])
				{
					fMoveX = m_arrayPos[m_nIndex] - GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX;
					m_bMove = false;
					m_nDir = 0;
					
					for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
					{
						GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX += fMoveX;
					}
				}
				else
				{
					for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
					{
						// Every board moves by the same amount, which keeps the 480 spacing.
						GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX += m_fSpeed * Time.deltaTime;
					}
				}
			}
			else if(m_nDir == 2)
			{
				float fMoveX = 0;
				// Mirror of the rightward case: the target is m_arrayPos[m_nIndex + 1], and fMoveX
				// is the positive distance left to travel, which is subtracted.
				if(GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX - m_fSpeed * Time.deltaTime < m_arrayPos[m_nIndex + 1])
				{
					fMoveX = GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX - m_arrayPos[m_nIndex + 1];
					m_bMove = false;
					m_nDir = 0;
					
					for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
					{
						GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX -= fMoveX;
					}
				}
				else
				{
					for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
					{
						GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX -= m_fSpeed * Time.deltaTime;
					}
				}
			}
		}
		
		// Only a single-finger touch scrolls.
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved )
			{	
				// Dividing by the screen ratio turns screen pixels into design units.
				Move(Input.GetTouch(0).deltaPosition.x / GameData.SCREEN_RATIO.x);
			}
		}
		
		if(Input.touchCount == 1)
		{
			// Ending or cancelling the touch starts the snap.
			if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				Homing();
			}
		}
		
	}
	
	void Move(float fDeltaX)
	{
		GameData.g_asBtnDragUI.Play();
		
		// Plays the drag sound on every call and stops any running snap, so the drag controls the
		// strip directly.
		m_bMove = false;
		// Clamps board 0 to the range MIN_RIGHT to MAX_LEFT. For example, board 0 at 250 with a
		// delta of +10 would reach 260 > 255, so every board moves by 5 instead and board 0 ends
		// at 255.
		if(GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX + fDeltaX > MAX_LEFT)
		{
			float fMoveX = MAX_LEFT - GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX;
			for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
			{
				GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX += fMoveX;
			}
		}
		else if(GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX + fDeltaX < MIN_RIGHT)
		{
			float fMoveX = MIN_RIGHT - GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX;
			for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
			{
				GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX += fMoveX;
			}
		}
		else
		{
			for(int i = 0; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; i++)
			{
				GameData.g_sldSub[m_nCurMainLevel][i].m_fPosX += fDeltaX;
			}
		}
	}
	
	void Homing()
	{
		m_bMove = true;
		m_nDir = 0;
		// Finds the first snap position below board 0's x. If there is none (board 0 at MIN_RIGHT
		// or a single sub level), m_nDir stays 0 and Update moves nothing.
		for (int i = 1; i < GameData.g_mldMain[m_nCurMainLevel].m_nSubCount; ++i)
		{
			if (GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX > m_arrayPos[i])
			{
				m_nIndex = i-1;
				// 240 is half the 480 spacing, so nHome is the midpoint between the two
				// neighbouring snap positions. For example, board 0 at 100 gives i = 1 and nHome =
				// 15; since 100 > 15 it slides right to 255. At -100 it slides left to -225.
				int nHome = m_arrayPos[i]+ 240;
				if (GameData.g_sldSub[m_nCurMainLevel][0].m_fPosX > nHome)
				{
					m_nDir = 1;
				}
				else
				{
					m_nDir = 2;
				}
				break;
			}
		}
	}
	
}
