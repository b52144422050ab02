/*
 * Draws a settings panel with on/off toggles for music, sound and, in one layout, the virtual
 * D-pad, flips the matching GameData flag when a toggle is clicked, and stores it in PlayerPrefs
 * as a string. m_btType picks the layout: 0 shows three rows and returns to MainUI, and 1 shows
 * two rows and returns to PauseUI and GameUI. Awake builds every rect once from design coordinates
 * multiplied by GameData.SCREEN_RATIO, so the layout is fixed by the m_btType value at that
 * moment. Update ticks all buttons first, then handles at most one click per frame.
 */
using UnityEngine;
using System.Collections;

public class SettingUI : MonoBehaviour
{
  public int m_nDepth = 0;						// GUI深度

	/// <summary>
	/// Any value other than 0 or 1 gets the two-row rects from Awake, but no labels in OnGUI and no
	/// screen to return to in Update.
	/// </summary>
	private byte m_btType;							// 界面类型
  private Rect m_rectMusic;                   // 音乐滑动效果区
	private Rect m_rectSound;                   // 音效滑动效果区
	private Rect m_rectVirtualDPad;             // 虚拟方向盘滑动效果区
	private Rect m_rectBoard;                   // 面板显示区
	private Rect m_rectName;                    // 标题显示区
  public GUIStyle m_gsSetting;							// 文字显示类型
  public Texture2D m_texBoard;                // 面板
  public Texture2D m_texName;                 // 标题
  public Texture2D m_texBtnOn;						// 按钮开
  public Texture2D m_texBtnOff;						// 按钮关
	public Texture2D m_texBtnBack;					// 按钮返回
	private CButton m_btnBack;									// 返回按钮
	private CButton m_btnMusic;                 // 打开关闭游戏背景音乐
	private CButton m_btnSound;                 // 打开关闭游戏音效
	private CButton m_btnVirtualDPad;           // 打开关闭虚拟方向盘
	private ArrayList m_arrayBtn;						// 按钮链表

  public byte UIType
  {
		get { return m_btType; }
		set { m_btType = value; }
	}

	private void Awake()
	{
		// 调整各UI尺寸比例
	  m_gsSetting.fontSize = (int)(m_gsSetting.fontSize * GameData.SCREEN_RATIO.x);

		// The font size above is truncated to int, so 30 at SCREEN_RATIO.x 0.5 becomes 15. Rows
		// sit at a fixed x with equal vertical steps, 83 units in layout 0 and 90 in layout 1. At
		// ratio 0.5 the x of 538 lands at 269 pixels, and every toggle takes the on texture's
		// size.
		if(m_btType == 0)
		{
			m_rectMusic = new Rect(538*GameData.SCREEN_RATIO.x, 190*GameData.SCREEN_RATIO.y, m_texBtnOn.width*GameData.SCREEN_RATIO.x, m_texBtnOn.height*GameData.SCREEN_RATIO.y);
			m_rectSound = new Rect(538*GameData.SCREEN_RATIO.x, 273*GameData.SCREEN_RATIO.y, m_texBtnOn.width*GameData.SCREEN_RATIO.x, m_texBtnOn.height*GameData.SCREEN_RATIO.y);
			m_rectVirtualDPad = new Rect(538*GameData.SCREEN_RATIO.x, 356*GameData.SCREEN_RATIO.y, m_texBtnOn.width*GameData.SCREEN_RATIO.x, m_texBtnOn.height*GameData.SCREEN_RATIO.y);
		}
		else
		{
			m_rectMusic = new Rect(463*GameData.SCREEN_RATIO.x, 228*GameData.SCREEN_RATIO.y, m_texBtnOn.width*GameData.SCREEN_RATIO.x, m_texBtnOn.height*GameData.SCREEN_RATIO.y);
			m_rectSound = new Rect(463*GameData.SCREEN_RATIO.x, 318*GameData.SCREEN_RATIO.y, m_texBtnOn.width*GameData.SCREEN_RATIO.x, m_texBtnOn.height*GameData.SCREEN_RATIO.y);
		}

		// Centred horizontally: on a 960-pixel screen with an 800-pixel board at ratio 1, x = (960
		// - 800) * 0.5 = 80.
		m_rectBoard = new Rect( (Screen.width-m_texBoard.width*GameData.SCREEN_RATIO.x)*0.5f, 51*GameData.SCREEN_RATIO.y, m_texBoard.width*GameData.SCREEN_RATIO.x, m_texBoard.height*GameData.SCREEN_RATIO.y);
		m_rectName = new Rect( (Screen.width-m_texName.width*GameData.SCREEN_RATIO.x)*0.5f, 20*GameData.SCREEN_RATIO.y, m_texName.width*GameData.SCREEN_RATIO.x, m_texName.height*GameData.SCREEN_RATIO.y);

		// 初始化按键
		m_arrayBtn = new ArrayList();
		m_btnBack = new CButton(new Rect((Screen.width-m_texBtnBack.width*GameData.SCREEN_RATIO.x)*0.5f,567*GameData.SCREEN_RATIO.y,m_texBtnBack.width*GameData.SCREEN_RATIO.x,m_texBtnBack.height*GameData.SCREEN_RATIO.y),m_texBtnBack);
		// These buttons take the on texture, but OnGUI never calls their OnGUI; it draws the on or
		// off texture at the same rects instead.
		m_btnMusic = new CButton(m_rectMusic,m_texBtnOn, CButton.eButtonType.NORMAL);
		m_btnSound = new CButton(m_rectSound,m_texBtnOn, CButton.eButtonType.NORMAL);
		if(m_btType == 0)
		{
			m_btnVirtualDPad = new CButton(m_rectVirtualDPad, m_texBtnOn, CButton.eButtonType.NORMAL);
		}

		// The list lets Update tick every button; the D-pad button exists and is listed only in
		// layout 0.
		m_arrayBtn.Add(m_btnBack);
		m_arrayBtn.Add(m_btnMusic);
		m_arrayBtn.Add(m_btnSound);
		if(m_btType == 0)
		{
			m_arrayBtn.Add(m_btnVirtualDPad);
		}
	}
	
	private void OnGUI()
  {
    GUI.depth = m_nDepth;
    if (m_texBoard != null)
    {
      GUI.DrawTexture(m_rectBoard, m_texBoard);
    }
    if (m_texName != null)
    {
      GUI.DrawTexture(m_rectName, m_texName);
    }

    if(m_btType == 0)
		{
			GUI.Label(new Rect(0*GameData.SCREEN_RATIO.x, 190*GameData.SCREEN_RATIO.y, 508*GameData.SCREEN_RATIO.x, 51*GameData.SCREEN_RATIO.y), "Music:", m_gsSetting);
			GUI.Label(new Rect(0*GameData.SCREEN_RATIO.x, 273*GameData.SCREEN_RATIO.y, 508*GameData.SCREEN_RATIO.x, 51*GameData.SCREEN_RATIO.y), "Sound:", m_gsSetting);
			GUI.Label(new Rect(0*GameData.SCREEN_RATIO.x, 356*GameData.SCREEN_RATIO.y, 508*GameData.SCREEN_RATIO.x, 51*GameData.SCREEN_RATIO.y), "Virtual Dpad:", m_gsSetting);
		}
		else if(m_btType == 1)
		{
			GUI.Label(new Rect(0*GameData.SCREEN_RATIO.x, 228*GameData.SCREEN_RATIO.y, 433*GameData.SCREEN_RATIO.x, 51*GameData.SCREEN_RATIO.y), "Music:", m_gsSetting);
			GUI.Label(new Rect(0*GameData.SCREEN_RATIO.x, 318*GameData.SCREEN_RATIO.y, 433*GameData.SCREEN_RATIO.x, 51*GameData.SCREEN_RATIO.y), "Sound:", m_gsSetting);
		}

	  // Toggle images are drawn only when both textures are set, and they follow the GameData
	  // flags each frame.
	  if(m_texBtnOn != null && m_texBtnOff != null)
		{
			if(GameData.g_bMusic)
			{
				GUI.DrawTexture(m_rectMusic, m_texBtnOn);
			}
			else
			{
				GUI.DrawTexture(m_rectMusic, m_texBtnOff);
			}
			
			if(GameData.g_bSound)
			{
				GUI.DrawTexture(m_rectSound, m_texBtnOn);
			}
			else
			{
				GUI.DrawTexture(m_rectSound, m_texBtnOff);
			}
			
			if(m_btType == 0)
			{
				if(GameData.g_bVirtualDPad)
				{
					GUI.DrawTexture(m_rectVirtualDPad, m_texBtnOn);
				}
				else
				{
					GUI.DrawTexture(m_rectVirtualDPad, m_texBtnOff);
				}
			}
		}

		m_btnBack.OnGUI();
	}
	
	private void Update()
  {
		// Buttons are updated before any Click is read, so the checks below see this frame's
		// input.
		foreach(CButton btn in m_arrayBtn)
		{
			btn.Update();
		}
    // The else-if chain handles one button per frame, checking Back, Music, Sound and D-pad in
    // that order.
    if(m_btnBack.Click)
    {
	    GameData.g_asBtnReturn.Play();
			GameObjectActive.SetChildActive("SettingUI", false);
			if(m_btType == 0)
			{
				GameObjectActive.SetChildActive("MainUI", true);
			}
			else if(m_btType == 1)
			{
				GameObjectActive.SetChildActive("PauseUI", true);
				GameObjectActive.SetChildActive("GameUI", true);
			}
		}
		else if(m_btnMusic.Click)
    {
	    GameData.g_asBtnEnter.Play();
	    GameData.g_bMusic = !GameData.g_bMusic;
	    // bool.ToString stores "True" or "False". The UI music source is muted, and the game's BGM
	    // source too when one exists.
	    PlayerPrefs.SetString("Music",GameData.g_bMusic.ToString());
			GameData.g_asMscUI.mute = !GameData.g_bMusic;
	    if(GameUI.s_asBGM != null)
	    {
     		GameUI.s_asBGM.mute = !GameData.g_bMusic;
	    }
		}
		else if(m_btnSound.Click)
    {
	    GameData.g_asBtnEnter.Play();
	    GameData.g_bSound = !GameData.g_bSound;
	    PlayerPrefs.SetString("Sound", GameData.g_bSound.ToString());
			GameData.g_asBtnEnter.mute = !GameData.g_bSound;
			GameData.g_asBtnReturn.mute = !GameData.g_bSound;
			GameData.g_asBtnDragUI.mute = !GameData.g_bSound;
		}
		else if(m_btType == 0 && m_btnVirtualDPad.Click)
		{
			GameData.g_asBtnEnter.Play();
			GameData.g_bVirtualDPad = !GameData.g_bVirtualDPad;
			// Teacher and TeacherZone read GameData.g_bVirtualDPad only in their Awake, so objects
			// already set up keep the old mode.
			PlayerPrefs.SetString("VirtualDPad", GameData.g_bVirtualDPad.ToString());
		}

	  //===Android自带返回按键监测===//
	  if(Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Menu))
	  {
	    // This key check runs outside the click chain, so it repeats the Back behaviour even in a
	    // frame where a toggle was clicked.
	    GameData.g_asBtnReturn.Play();
	    GameObjectActive.SetChildActive("SettingUI", false);
			if(m_btType == 0)
			{
				GameObjectActive.SetChildActive("MainUI", true);
			}
			else if(m_btType == 1)
			{
				GameObjectActive.SetChildActive("PauseUI", true);
				GameObjectActive.SetChildActive("GameUI", true);
			}
	  }
	}
}
