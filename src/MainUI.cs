/*
 * Main menu built once in Awake from textures set in the Inspector. Positions are design
 * coordinates scaled by GameData.SCREEN_RATIO. Five menu buttons are stacked and centred, and
 * three share buttons sit along the bottom right. Awake also starts the UI music if it is not
 * already playing. OnGUI draws the board and then each button. Update first updates every button,
 * then acts on at most one click per frame in if/else order, then checks the Menu and Escape keys.
 */
using UnityEngine;
using System.Collections;

//主页面UI
public class MainUI : MonoBehaviour
{
	public int m_nDepth = 1;
	public SettingUI m_sSettingUI;
	
	public Texture2D m_texBoard;
	public Texture2D m_texBtnPlay;
	public Texture2D m_texBtnSetting;	
	public Texture2D m_texBtnAbout;
	public Texture2D m_texBtnMore;
	public Texture2D m_texBtnExit;
	public Texture2D m_texBtnTwitter;
	public Texture2D m_texBtnFacebook;
	public Texture2D m_texBtnSina;
	
	private Rect m_rectBoard;
	
	private CButton m_btnPlay;
	private CButton m_btnSetting;
	private CButton m_btnAbout;
	private CButton m_btnMore;
	private CButton m_btnExit;
	private CButton m_btnTwitter;
	private CButton m_btnFacebook;
	private CButton m_btnSina;
	
	private ArrayList m_arrayBtn;

	void Awake()
	{
		// The board width is already scaled, so centring subtracts it from the real Screen.width;
		// the top sits at 145 design units.
		m_rectBoard = new Rect( (Screen.width - m_texBoard.width * GameData.SCREEN_RATIO.x) * 0.5f, 
		                       145.0f * GameData.SCREEN_RATIO.y, 
		                       m_texBoard.width * GameData.SCREEN_RATIO.x, 
		                       m_texBoard.height * GameData.SCREEN_RATIO.y );
		
		m_arrayBtn = new ArrayList();

		// All five menu buttons use the Play texture's size, truncated to whole pixels.
		int nWidth = (int)(m_texBtnPlay.width * GameData.SCREEN_RATIO.x);
		int nHeight = (int)(m_texBtnPlay.height * GameData.SCREEN_RATIO.y);
		
		// Menu buttons sit at y 195, 265, 335, 405 and 475, 70 design units apart.
		m_btnPlay = new CButton ( new Rect( (Screen.width - nWidth) * 0.5f, 
		                                   195.0f * GameData.SCREEN_RATIO.y, 
		                                   nWidth, 
		                                   nHeight ), m_texBtnPlay );		
		m_arrayBtn.Add( m_btnPlay );
		
		m_btnSetting = new CButton ( new Rect( (Screen.width - nWidth) * 0.5f, 
		                                      265.0f * GameData.SCREEN_RATIO.y, 
		                                      nWidth, 
		                                      nHeight ), m_texBtnSetting );		
		m_arrayBtn.Add( m_btnSetting );

		m_btnAbout = new CButton ( new Rect( (Screen.width - nWidth) * 0.5f, 
		                                    335.0f * GameData.SCREEN_RATIO.y, 
		                                    nWidth, 
		                                    nHeight ), m_texBtnAbout );		
		m_arrayBtn.Add( m_btnAbout );

		m_btnMore = new CButton ( new Rect( (Screen.width - nWidth) * 0.5f, 
		                                   405.0f * GameData.SCREEN_RATIO.y, 
		                                   nWidth, 
		                                   nHeight ), m_texBtnMore );		
		m_arrayBtn.Add( m_btnMore );
		
		m_btnExit = new CButton ( new Rect( (Screen.width - nWidth) * 0.5f, 
		                                   475.0f * GameData.SCREEN_RATIO.y, 
		                                   nWidth, 
		                                   nHeight ), m_texBtnExit );		
		m_arrayBtn.Add( m_btnExit );
		
		// Share buttons sit 79 units apart at x 727, 806 and 885, all at y 564. Each one is sized
		// from its own texture.
		m_btnTwitter = new CButton ( new Rect( 
		                                      727.0f * GameData.SCREEN_RATIO.x, 
		                                      564.0f * GameData.SCREEN_RATIO.y, 
		                                      m_texBtnTwitter.width * GameData.SCREEN_RATIO.x, 
		                                      m_texBtnTwitter.height * GameData.SCREEN_RATIO.y ), 
		                            m_texBtnTwitter );		
		m_arrayBtn.Add( m_btnTwitter );
		
		m_btnFacebook = new CButton ( new Rect( 
		                                       806.0f * GameData.SCREEN_RATIO.x, 
		                                       564.0f * GameData.SCREEN_RATIO.y, 
		                                       m_texBtnFacebook.width * GameData.SCREEN_RATIO.x, 
		                                       m_texBtnFacebook.height * GameData.SCREEN_RATIO.y ), 
		                             m_texBtnFacebook );		
		m_arrayBtn.Add( m_btnFacebook );
		
		m_btnSina = new CButton ( new Rect( 
		                                   885.0f * GameData.SCREEN_RATIO.x, 
		                                   564.0f * GameData.SCREEN_RATIO.y, 
		                                   m_texBtnSina.width * GameData.SCREEN_RATIO.x, 
		                                   m_texBtnSina.height * GameData.SCREEN_RATIO.y ), 
		                        m_texBtnSina );		
		m_arrayBtn.Add( m_btnSina );

		// When the player returns to this menu, the music already playing goes on rather than
		// starting over.
		if( GameData.g_asMscUI.isPlaying == false )
		{
			GameData.g_asMscUI.Play();
		}
	}

	void OnGUI()
	{	
		GUI.depth = m_nDepth;	//深度
		
		//绘制窗口图片
		if( m_texBoard != null )
		{
			GUI.DrawTexture( m_rectBoard, m_texBoard );
		}
		
		//绘制按钮
		foreach( CButton button in m_arrayBtn )
		{
			button.OnGUI();
		}
	}

	void Update()
	{
		//按钮更新
		foreach( CButton button in m_arrayBtn )
		{
			button.Update();
		}
		
		//判断按钮是否按下
		if( m_btnPlay.Click )	//进入选关
		{
			GameData.g_asBtnEnter.Play();
			UIChange.ChangeUI( "SelectMainLevelUI" );
		}else if( m_btnSetting.Click )
		{
			GameData.g_asBtnEnter.Play();
			// Settings is opened with UIType 0 by switching child objects in place rather than
			// loading a scene. The Menu key below does the same.
			m_sSettingUI.UIType = 0;
			GameObjectActive.SetChildActive( "SettingUI", true );
			GameObjectActive.SetChildActive( "MainUI", false );
		}else if( m_btnAbout.Click )	//进入介绍	
		{
			GameData.g_asBtnEnter.Play();
			UIChange.ChangeUI( "AboutUI" );
		}else if( m_btnMore.Click )
		{
			GameData.g_asBtnEnter.Play();
			// These buttons open pages in the system browser, and the share buttons pass text
			// already filled in.
			Application.OpenURL( "http://www.mirivo.example/Games.html" );
		}else if( m_btnTwitter.Click )
		{
			GameData.g_asBtnEnter.Play();
			Application.OpenURL( "http://twitter.com/intent/tweet?text=See%20Mirivo%20New%20Game%20http%3A%2F%2Fmirivo.example" );
		}else if( m_btnFacebook.Click )
		{
			GameData.g_asBtnEnter.Play();
			Application.OpenURL( "http://www.facebook.com/sharer.php?u=http%3A%2F%2Fmirivo.example&t=Mirivo%20New%20Game" );
		}else if( m_btnSina.Click )
		{
			GameData.g_asBtnEnter.Play();
			Application.OpenURL( "http://blog.sina.com.cn/u/0000000000" );
		}else if( m_btnExit.Click )		//退出游戏
		{
			Application.Quit();
		}
		
		//判断菜单键和返回键
		if( Input.GetKeyUp( KeyCode.Menu ) )
		{
			GameData.g_asBtnEnter.Play();
			m_sSettingUI.UIType = 0;
			GameObjectActive.SetChildActive( "SettingUI", true );
			GameObjectActive.SetChildActive( "MainUI", false );

			return;
		}else if( Input.GetKeyUp( KeyCode.Escape ) )
		{
			// Escape quits, like the Exit button.
			Application.Quit();
		}
	}
}
