/*
 * Runs the in-level HUD. On load it shifts and rescales the touch controls and HUD panels for
 * aspect ratios other than 1.5, resets the shared static level state, and sets up the level music.
 * Each unpaused frame, Update reads that public static state. It redraws the life icons and goods
 * slots when their change flags are set, refreshes the counters, counts the time limit down, and
 * reacts to game over or a win. The pause button or the Menu key freezes time and hands control to
 * PauseUI, stamping s_fPauseTime for its slide-in.
 */
using UnityEngine;


public class GameUI : MonoBehaviour 
{
	public Transform m_tfPauseUI;
	
	/// <summary>
	/// Update redraws the life icons only on a frame where this is true, then clears it. A change
	/// to s_nLife therefore shows up only once this flag is set as well.
	/// </summary>
	public static bool s_bLifeChange = false;
	/// <summary>
	/// Same rule for the goods slots: Update applies s_bGoods1 to s_bGoods3 only while this is
	/// true, then clears it.
	/// </summary>
	public static bool s_bGoodsChange = false;
	
	/// <summary>
	/// Set by Init; the countdown in Update runs only once it is true.
	/// </summary>
	private bool m_bStart = false;
	
	/// <summary>
	/// While true, GameUI.Update returns at once and skips timer, input and HUD work; PauseUI
	/// clears it on resume.
	/// </summary>
	public static bool s_bPause = false;
	public static bool s_bWin = false;
	public static bool s_bGameOver = false;
	
	/// <summary>
	/// Once a flag is set, it makes Update give the matching child of m_tfGoods the m_matGoods
	/// material. Clearing the flag later does not restore the previous material.
	/// </summary>
	public static bool s_bGoods1 = false, s_bGoods2 = false, s_bGoods3 = false;
	public static bool s_bSpeGoods = false;
	
	/// <summary>
	/// Static fields outlive a scene load, so Init resets these counters at every level start.
	/// s_nLeftTime is in whole seconds and is counted down by Update.
	/// </summary>
	public static int s_nLife = GameData.MAX_PLAYER_LIFE, s_nLeftTime = 0, s_nGPCount = 0, s_nKillCount = 0, s_nItemCount = 0, s_nScore = 0;
	
	/// <summary>
	/// Level time of the last countdown tick; the next tick needs at least one second of level time
	/// after this.
	/// </summary>
	private float m_fCountTime = 0f;
	
	public Transform m_tfLeft, m_tfRight, m_tfAtk, m_tfJump, m_tfLeftT, m_tfRightT, m_tfJumpLT, m_tfJumpRT, m_tfButtonZoneMove, m_tfButtonZoneAct;
	public Transform m_tfLife, m_tfGoods, m_tfGPAndTime;
	
	public Material m_matGoods;
	
	public TextMesh m_tmGPCount, m_tmLeftTime, m_tmGameOver;
	
	public GUIButton m_btnPause;
	
	public AudioSource m_asBGM;
	/// <summary>
	/// Static handle to this scene's music source, assigned at the end of Awake.
	/// </summary>
	public static AudioSource s_asBGM;
	
	void Awake()
	{
		// Layout is only adjusted for aspect ratios away from 1.5; at exactly 1.5 nothing moves or
		// scales.
		if (GameData.g_bVirtualDPad)
		{
			if (GameData.ASPECT_RATIO > 1.5f)
			{
				// On wide screens the offset is (ratio - 1.5) * 5. At 16:9 (1.7778), x is about
				// 1.39: the movement buttons and the life bar move left by that much, and the
				// action buttons, counters and timer move right.
				float x = (GameData.ASPECT_RATIO - 1.5f) * 5f;
				m_tfLeft.position = new Vector3(m_tfLeft.position.x - x, m_tfLeft.position.y, m_tfLeft.position.z);
				m_tfRight.position = new Vector3(m_tfRight.position.x - x, m_tfRight.position.y, m_tfRight.position.z);
				
				m_tfAtk.position = new Vector3(m_tfAtk.position.x + x, m_tfAtk.position.y, m_tfAtk.position.z);
				m_tfJump.position = new Vector3(m_tfJump.position.x + x, m_tfJump.position.y, m_tfJump.position.z);
				
				m_tfButtonZoneMove.position = new Vector3(m_tfButtonZoneMove.position.x - x, m_tfButtonZoneMove.position.y, m_tfButtonZoneMove.position.z);
				m_tfButtonZoneAct.position = new Vector3(m_tfButtonZoneAct.position.x + x, m_tfButtonZoneAct.position.y, m_tfButtonZoneAct.position.z);
				
				m_tfLife.position = new Vector3(m_tfLife.position.x - x, m_tfLife.position.y, m_tfLife.position.z);
				
				m_tfGPAndTime.transform.position = new Vector3(m_tfGPAndTime.transform.position.x + x, m_tfGPAndTime.transform.position.y, m_tfGPAndTime.transform.position.z);
				m_tmGPCount.transform.position = new Vector3(m_tmGPCount.transform.position.x + x, m_tmGPCount.transform.position.y, m_tmGPCount.transform.position.z);
				m_tmLeftTime.transform.position = new Vector3(m_tmLeftTime.transform.position.x + x, m_tmLeftTime.transform.position.y, m_tmLeftTime.transform.position.z);
			}
			else if (GameData.ASPECT_RATIO < 1.5f)
			{
				// On narrow screens, buttons move inward by (1.5 - ratio) * 5 and the HUD by (1.5
				// - ratio) * 4. At 4:3 (1.3333), x is about 0.083, so buttons move 0.83 and the
				// life bar and counters move 0.67.
				float x = (1.5f - GameData.ASPECT_RATIO) * 0.5f;
				m_tfLeft.position = new Vector3(m_tfLeft.position.x + x * 10f, m_tfLeft.position.y, m_tfLeft.position.z);
				m_tfRight.position = new Vector3(m_tfRight.position.x + x * 10f, m_tfRight.position.y, m_tfRight.position.z);
				
				m_tfAtk.position = new Vector3(m_tfAtk.position.x - x * 10f, m_tfAtk.position.y, m_tfAtk.position.z);
				m_tfJump.position = new Vector3(m_tfJump.position.x - x * 10f, m_tfJump.position.y, m_tfJump.position.z);
				
				m_tfButtonZoneMove.position = new Vector3(m_tfButtonZoneMove.position.x + x * 10f, m_tfButtonZoneMove.position.y, m_tfButtonZoneMove.position.z);
				m_tfButtonZoneAct.position = new Vector3(m_tfButtonZoneAct.position.x - x * 10f, m_tfButtonZoneAct.position.y, m_tfButtonZoneAct.position.z);
				
				m_tfLife.position = new Vector3(m_tfLife.position.x + x * 8f, m_tfLife.position.y, m_tfLife.position.z);
				
				m_tfGPAndTime.transform.position = new Vector3(m_tfGPAndTime.transform.position.x - x * 8f, m_tfGPAndTime.transform.position.y, m_tfGPAndTime.transform.position.z);
				m_tmGPCount.transform.position = new Vector3(m_tmGPCount.transform.position.x - x * 8f, m_tmGPCount.transform.position.y, m_tmGPCount.transform.position.z);
				m_tmLeftTime.transform.position = new Vector3(m_tmLeftTime.transform.position.x - x * 8f, m_tmLeftTime.transform.position.y, m_tmLeftTime.transform.position.z);
			}
		}
		else
		{
			// Without the virtual pad, the button zones are hidden and the invisible touch areas
			// are resized instead of moved alone.
			m_tfButtonZoneMove.gameObject.SetActive(false);
			m_tfButtonZoneAct.gameObject.SetActive(false);
			
			if (GameData.ASPECT_RATIO > 1.5f)
			{
				// x is (ratio - 1.5) * 0.5 and is added to each touch area's x scale while the
				// area moves outward by 5x. At 16:9, x is about 0.139, so the scale grows by 0.139
				// and each area moves about 0.69.
				float x = (GameData.ASPECT_RATIO - 1.5f) * 0.5f;
				m_tfLeftT.transform.localScale = new Vector3(m_tfLeftT.transform.localScale.x + x, m_tfLeftT.transform.localScale.y, m_tfLeftT.transform.localScale.z);
				m_tfLeftT.transform.position = new Vector3(m_tfLeftT.transform.position.x - x * 5f, m_tfLeftT.transform.position.y, m_tfLeftT.transform.position.z);
				m_tfRightT.transform.localScale = new Vector3(m_tfRightT.transform.localScale.x + x, m_tfRightT.transform.localScale.y, m_tfRightT.transform.localScale.z);
				m_tfRightT.transform.position = new Vector3(m_tfRightT.transform.position.x + x * 5f, m_tfRightT.transform.position.y, m_tfRightT.transform.position.z);
				
				m_tfJumpLT.transform.localScale = new Vector3(m_tfJumpLT.transform.localScale.x + x, m_tfJumpLT.transform.localScale.y, m_tfJumpLT.transform.localScale.z);
				m_tfJumpLT.transform.position = new Vector3(m_tfJumpLT.transform.position.x - x * 5f, m_tfJumpLT.transform.position.y, m_tfJumpLT.transform.position.z);
				m_tfJumpRT.transform.localScale = new Vector3(m_tfJumpRT.transform.localScale.x + x, m_tfJumpRT.transform.localScale.y, m_tfJumpRT.transform.localScale.z);
				m_tfJumpRT.transform.position = new Vector3(m_tfJumpRT.transform.position.x + x * 5f, m_tfJumpRT.transform.position.y, m_tfJumpRT.transform.position.z);
				
				m_tfLife.position = new Vector3(m_tfLife.position.x - x * 10f, m_tfLife.position.y, m_tfLife.position.z);
				
				m_tfGPAndTime.transform.position = new Vector3(m_tfGPAndTime.transform.position.x + x * 10f, m_tfGPAndTime.transform.position.y, m_tfGPAndTime.transform.position.z);
				m_tmGPCount.transform.position = new Vector3(m_tmGPCount.transform.position.x + x * 10f, m_tmGPCount.transform.position.y, m_tmGPCount.transform.position.z);
				m_tmLeftTime.transform.position = new Vector3(m_tmLeftTime.transform.position.x + x * 10f, m_tmLeftTime.transform.position.y, m_tmLeftTime.transform.position.z);
			}
			else if (GameData.ASPECT_RATIO < 1.5f)
			{
				// Narrow screens shrink each touch area's x scale by x = (1.5 - ratio) * 0.5 and
				// pull it inward by 5x; the life bar and counters move 8x inward.
				float x = (1.5f - GameData.ASPECT_RATIO) * 0.5f;
				m_tfLeftT.transform.localScale = new Vector3(m_tfLeftT.transform.localScale.x - x, m_tfLeftT.transform.localScale.y, m_tfLeftT.transform.localScale.z);
				m_tfLeftT.transform.position = new Vector3(m_tfLeftT.transform.position.x + x * 5f, m_tfLeftT.transform.position.y, m_tfLeftT.transform.position.z);
				m_tfRightT.transform.localScale = new Vector3(m_tfRightT.transform.localScale.x - x, m_tfRightT.transform.localScale.y, m_tfRightT.transform.localScale.z);
				m_tfRightT.transform.position = new Vector3(m_tfRightT.transform.position.x - x * 5f, m_tfRightT.transform.position.y, m_tfRightT.transform.position.z);
				
				m_tfJumpLT.transform.localScale = new Vector3(m_tfJumpLT.transform.localScale.x - x, m_tfJumpLT.transform.localScale.y, m_tfJumpLT.transform.localScale.z);
				m_tfJumpLT.transform.position = new Vector3(m_tfJumpLT.transform.position.x + x * 5f, m_tfJumpLT.transform.position.y, m_tfJumpLT.transform.position.z);
				m_tfJumpRT.transform.localScale = new Vector3(m_tfJumpRT.transform.localScale.x - x, m_tfJumpRT.transform.localScale.y, m_tfJumpRT.transform.localScale.z);
				m_tfJumpRT.transform.position = new Vector3(m_tfJumpRT.transform.position.x - x * 5f, m_tfJumpRT.transform.position.y, m_tfJumpRT.transform.position.z);
				
				m_tfLife.position = new Vector3(m_tfLife.position.x + x * 8f, m_tfLife.position.y, m_tfLife.position.z);
				
				m_tfGPAndTime.transform.position = new Vector3(m_tfGPAndTime.transform.position.x - x * 8f, m_tfGPAndTime.transform.position.y, m_tfGPAndTime.transform.position.z);
				m_tmGPCount.transform.position = new Vector3(m_tmGPCount.transform.position.x - x * 8f, m_tmGPCount.transform.position.y, m_tmGPCount.transform.position.z);
				m_tmLeftTime.transform.position = new Vector3(m_tmLeftTime.transform.position.x - x * 8f, m_tmLeftTime.transform.position.y, m_tmLeftTime.transform.position.z);
			}
		}
		
		// Resets the shared level state and time scale for this level before any Update reads
		// them.
		Init();
		
		// Stops the UI music if it is still playing and mutes the level music when
		// GameData.g_bMusic is false.
		if (GameData.g_asMscUI.isPlaying)
		{
			GameData.g_asMscUI.Stop();
		}
		m_asBGM.mute = !GameData.g_bMusic;
		s_asBGM = m_asBGM;
	}
	
	void Update () 
	{
		// A paused game skips everything here, including the pause checks, so the Menu key is
		// handled only by PauseUI while paused.
		if (s_bPause)
		{
			return;
		}
		
		// Game over does not return early; the rest of Update still runs every frame.
		if (s_bGameOver)
		{
			SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_GAMEOVER;
			
			// Exactly one touch, whether just begun or held still, restarts the level, so holding
			// a finger down also triggers it.
			if (Input.touchCount == 1) 
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began  || Input.GetTouch(0).phase == TouchPhase.Stationary) 
				{
					// The scene name depends on the CG flag of the main level's first sub-level.
					// With main 0 and sub 2, it is Level1_2UI when the flag is set and Level1_3UI
					// when it is not.
					if (GameData.g_sldSub[GameData.g_nCurMainLevel][0].m_bCG)
					{
						string sName = "Level" + (GameData.g_nCurMainLevel + 1).ToString() + "_" + GameData.g_nCurSubLevel.ToString() + "UI";
						UIChange.ChangeUI(sName);
					}
					else
					{
						string sName = "Level" + (GameData.g_nCurMainLevel + 1).ToString() + "_" + (GameData.g_nCurSubLevel + 1).ToString() + "UI";
						UIChange.ChangeUI(sName);
					}
					m_asBGM.Stop();
					GameData.g_asBtnEnter.Play();
				}
			}
		}
		
		// The flag is cleared right after the request, so the score scene is asked for only once.
		if (s_bWin)
		{
			UIChange.ChangeUI("ScoreUI");
			s_bWin = false;
		}
		
		if (s_bLifeChange)
		{
			s_bLifeChange = false;
			
			// The first s_nLife children get z -985 and the rest get -1085; for 3 lives, children
			// 0-2 sit at -985 and 3-5 at -1085. A value outside 0 to 6 matches no case and leaves
			// the icons unchanged, and m_tfLife needs at least six children.
			switch (s_nLife)
			{
			case 0:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -1085);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -1085);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -1085);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -1085);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -1085);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -1085);
				break;
			case 1:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -985);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -1085);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -1085);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -1085);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -1085);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -1085);
				break;
			case 2:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -985);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -985);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -1085);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -1085);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -1085);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -1085);
				break;
			case 3:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -985);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -985);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -985);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -1085);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -1085);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -1085);
				break;
			case 4:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -985);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -985);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -985);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -985);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -1085);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -1085);
				break;
			case 5:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -985);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -985);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -985);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -985);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -985);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -1085);
				break;
			case 6:
				m_tfLife.GetChild(0).position = new Vector3(m_tfLife.GetChild(0).position.x, m_tfLife.GetChild(0).position.y, -985);
				m_tfLife.GetChild(1).position = new Vector3(m_tfLife.GetChild(1).position.x, m_tfLife.GetChild(1).position.y, -985);
				m_tfLife.GetChild(2).position = new Vector3(m_tfLife.GetChild(2).position.x, m_tfLife.GetChild(2).position.y, -985);
				m_tfLife.GetChild(3).position = new Vector3(m_tfLife.GetChild(3).position.x, m_tfLife.GetChild(3).position.y, -985);
				m_tfLife.GetChild(4).position = new Vector3(m_tfLife.GetChild(4).position.x, m_tfLife.GetChild(4).position.y, -985);
				m_tfLife.GetChild(5).position = new Vector3(m_tfLife.GetChild(5).position.x, m_tfLife.GetChild(5).position.y, -985);
				break;
			}
		}
		
		if (s_bGoodsChange)
		{
			s_bGoodsChange = false;
			
			// Slots are only ever switched to m_matGoods here; the inequality check skips a slot
			// that already uses it.
			if (s_bGoods1 && m_tfGoods.GetChild(0).renderer.material != m_matGoods)
			{
				m_tfGoods.GetChild(0).renderer.material = m_matGoods;
			}
			if (s_bGoods2 && m_tfGoods.GetChild(1).renderer.material != m_matGoods)
			{
				m_tfGoods.GetChild(1).renderer.material = m_matGoods;
			}
			if (s_bGoods3 && m_tfGoods.GetChild(2).renderer.material != m_matGoods)
			{
				m_tfGoods.GetChild(2).renderer.material = m_matGoods;
			}
		}
		
		// Text is rewritten only when it differs from a colon plus the count, for example ":12"
		// for 12.
		if (m_tmGPCount.text != ":" + s_nGPCount.ToString())
		{
			m_tmGPCount.text = ":" + s_nGPCount.ToString();
		}
		
		if (m_tmLeftTime.text != ":" + s_nLeftTime.ToString())
		{
			m_tmLeftTime.text = ":" + s_nLeftTime.ToString();
		}	
		
		// Checked every frame, not only when s_bLifeChange is set. Zero or negative life ends the
		// game and sets the game-over text's offsetZ to 0.
		if (s_nLife <= 0)
		{
			s_bGameOver = true;
			m_tmGameOver.offsetZ = 0f;
		}
		
		// One tick per second of level time. m_fCountTime is reset to the current time rather than
		// advanced by one, so frame overshoot is dropped: after a tick at 3.0, a frame at 4.02
		// ticks and the next tick waits until 5.02. A limit of 0 never starts the countdown.
		if (s_nLeftTime > 0 && m_bStart && !s_bGameOver && !s_bWin && Time.timeSinceLevelLoad - m_fCountTime >= 1f)
		{
			s_nLeftTime--;
			
			// Running out of time ends the game the same way as losing all lives.
			if (s_nLeftTime <= 0)
			{
				s_bGameOver = true;
				m_tmGameOver.offsetZ = 0f;
			}
			
			m_fCountTime = Time.timeSinceLevelLoad;
		}
		
		// Pausing freezes scaled and physics time and swaps this HUD for the pause screen. It also
		// stamps the real time that PauseUI measures its slide-in from. The Menu key below does
		// exactly the same.
		if (m_btnPause.Click)
		{
			m_btnPause.Click = false;
			GameData.g_asBtnEnter.Play();
			s_bPause = true;
			Time.timeScale = 0;
			Time.fixedDeltaTime = 0f;
			GameObjectActive.SetGUIActive(m_tfPauseUI, true);
			GameObjectActive.SetGUIActive(this.transform, false);
			PauseUI.s_fPauseTime = Time.realtimeSinceStartup;
		}
		if (Input.GetKeyUp(KeyCode.Menu))
		{
			m_btnPause.Click = false;
			GameData.g_asBtnEnter.Play();
			s_bPause = true;
			Time.timeScale = 0;
			Time.fixedDeltaTime = 0f;
			GameObjectActive.SetGUIActive(m_tfPauseUI, true);
			GameObjectActive.SetGUIActive(this.transform, false);
			PauseUI.s_fPauseTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Because the fields are static, values from a previous level would otherwise carry into this
	/// one. This resets every shared static to its level-start value and reads the time limit from
	/// the current sub-level's data. It then restores normal time scale and the configured physics
	/// step, and takes the countdown baseline from the current level time.
	/// </summary>
	private void Init()
	{
		m_bStart = true;
		s_bPause = false;
		s_bWin = false;
		s_bGameOver = false;
		s_bGoods1 = false;       s_bGoods2 = false;       s_bGoods3 = false;
		s_bSpeGoods = false;
		s_nLife = GameData.MAX_PLAYER_LIFE;       s_nLeftTime = GameData.g_sldSub[GameData.g_nCurMainLevel][GameData.g_nCurSubLevel].m_nLimitTime;
		s_nGPCount = 0;       s_nKillCount = 0;      s_nItemCount = 0;        s_nScore = 0;
		// The camera goes back to following; game over switches it to ST_GAMEOVER.
		SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_FOLLOW;
		Time.timeScale = 1f;
		Time.fixedDeltaTime = GameData.g_fDeltaTime;
		m_fCountTime = Time.timeSinceLevelLoad;
	}
}
