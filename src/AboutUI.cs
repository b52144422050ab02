/*
 * Shows a horizontally scrolling credits screen drawn with immediate-mode GUI. Awake scales the
 * font sizes and builds the title, post headings, staff texts, column widths and rectangles in
 * unscaled units multiplied by GameData.SCREEN_RATIO. Every Update first updates the three buttons
 * and reads their clicks. It then moves the shared offset m_fLabelX left, or with a one-finger
 * drag, and recomputes the x of both logo buttons and of every post and staff rectangle from that
 * offset. OnGUI draws the labels and buttons at those rectangles. A click or the Escape key plays
 * a sound, then changes UI or opens a web page.
 */
using UnityEngine;
using System.Collections;

public class AboutUI : MonoBehaviour {
	/// <summary>
	/// Number of post headings, and also the length of the column width table; one column per
	/// heading, laid side by side.
	/// </summary>
	private const int MAX_LABEL = 14;

	/// <summary>
	/// Scroll offset in unscaled units, shared by every moving rectangle; it starts at 960 and is
	/// lowered each Update.
	/// </summary>
	private float m_fLabelX = 960;

	public int		m_nDepth; 

	private string	m_strTitle;
	private string	[] m_strPost; 
	private string	[] m_strStaff; 
	public	GUIStyle		m_gsTitle;   
	public	GUIStyle		m_gsPost;   
	public	GUIStyle		m_gsStaff;    
	public	Texture2D		m_texTangoLogo;
	public	Texture2D		m_texLoadingLogo;
	public	Texture2D		m_texBtnBack;
	
	private Rect m_rectTango;
	private Rect m_rectLoading;
	private Rect []	m_rectPost;
	private Rect []	m_rectStaff;
	/// <summary>
	/// Width of each column in unscaled units; a column's x is the sum of the widths before it, so
	/// changing one width shifts every later column.
	/// </summary>
	private int [] m_nLabelW;	
	
	private CButton m_btnTango;
	private CButton m_btnLoading;
	private CButton m_btnBack;
	private ArrayList m_arrayBtn;
	void Awake(){
		// Font sizes follow only the horizontal screen ratio.
		m_gsTitle.fontSize	=	(int)(m_gsTitle.fontSize * GameData.SCREEN_RATIO.x);
		m_gsPost.fontSize	=	(int)(m_gsPost.fontSize * GameData.SCREEN_RATIO.x);
		m_gsStaff.fontSize	=	(int)(m_gsStaff.fontSize * GameData.SCREEN_RATIO.x);
		m_strTitle			=	"Lumen Studio";
		m_strPost			=	new string[MAX_LABEL];
		m_strPost[0]		=	"Powered By";
		m_strPost[1]		=	"Executive Producer";
		// New array elements are null, and null + string gives the string, so these += lines store
		// the same value as a plain assignment.
		m_strPost[2]		+=	"Project Director";
		m_strPost[3]		+=	"Technical Director";
		m_strPost[4]		+=	"Art Director";
		m_strPost[5]		+=	"Development Lead";
		m_strPost[6]		+=	"Game Design";
		m_strPost[7]		+=	"Character Design";
		m_strPost[8]		+=	"Programming";
		m_strPost[9]		+=	"Art";
		m_strPost[10]		+=	"Animation";
		m_strPost[11]		+=	"Level Design";
		m_strPost[12]		+=	"Music & Sound Design";
		m_strPost[13]		+=	"Quality Assurance";
		
		m_strStaff			=	new string[9];
		m_strStaff[0]	=	"Alex Carter";
		m_strStaff[1]	=	"Ben Miller";
		m_strStaff[2]	=	"Casey Jones";
		m_strStaff[3]	=	"Dana Brooks";
		m_strStaff[4]	=	"Evan Hughes";
		m_strStaff[5]	=	"Fay Morgan" + 
							"\r\nGreg Hall";
		m_strStaff[6]	=	"Hana Price" + 
							"\r\nIan Ford";
		m_strStaff[7]	=	"Jill Reed" +
							"\r\nKyle Grant";
		
	// The logos start 582 units right of the offset; Update recomputes this same formula so they
	// scroll with the text.
	m_rectTango		=	new Rect(((m_fLabelX + 582)) * GameData.SCREEN_RATIO.x,240 * GameData.SCREEN_RATIO.y,m_texTangoLogo.width * GameData.SCREEN_RATIO.x,m_texTangoLogo.height * GameData.SCREEN_RATIO.y);
	m_rectLoading	=	new Rect(((m_fLabelX + 582)) * GameData.SCREEN_RATIO.x,326 * GameData.SCREEN_RATIO.y,m_texLoadingLogo.width * GameData.SCREEN_RATIO.x,m_texLoadingLogo.height * GameData.SCREEN_RATIO.y);
	
	m_nLabelW		=	new int[MAX_LABEL];
	m_nLabelW[0]	=	336;
	m_nLabelW[1]	=	402;
	m_nLabelW[2]	=	353;
	m_nLabelW[3]	=	381;
	m_nLabelW[4]	=	310;
	m_nLabelW[5]	=	399;
	m_nLabelW[6]	=	328;
	m_nLabelW[7]	=	373;
	m_nLabelW[8]	=	392;
	m_nLabelW[9]	=	326;
	m_nLabelW[10]	=	403;
	m_nLabelW[11]	=	328;
	m_nLabelW[12]	=	416;
	m_nLabelW[13]	=	384;
	
	m_rectPost	=	new Rect[MAX_LABEL];
	// One fewer staff rectangle than posts: staff rectangle i sits 37 units below post i+1 and
	// takes its width, and the first post has the logos under it instead.
	m_rectStaff	=	new Rect[13];
	for(int i=0;i<MAX_LABEL;i++){
		// The x of 1000 is replaced on the first Update; only y, width and height set here
		// persist.
		m_rectPost[i]	=	new Rect(1000 * GameData.SCREEN_RATIO.x,(196) * GameData.SCREEN_RATIO.y,m_nLabelW[i] * GameData.SCREEN_RATIO.x,50 * GameData.SCREEN_RATIO.y);
		// Stops at the last post because there is no staff rectangle 13 and m_nLabelW[i+1] would
		// run past the table.
		if(i==13){
			break;
		}
		m_rectStaff[i]		=	new Rect(1000 * GameData.SCREEN_RATIO.x,(196 + 37) * GameData.SCREEN_RATIO.y,m_nLabelW[i+1] * GameData.SCREEN_RATIO.x,200 * GameData.SCREEN_RATIO.y);
	}
	
		m_arrayBtn		=	new ArrayList();
		m_btnTango		=	new CButton(m_rectTango,m_texTangoLogo,CButton.eButtonType.NORMAL,CButton.eButtonStyle.DOWN);
		m_btnLoading		=	new CButton(m_rectLoading,m_texLoadingLogo,CButton.eButtonType.NORMAL,CButton.eButtonStyle.DOWN);
		m_btnBack		=	new CButton(new Rect((702) * GameData.SCREEN_RATIO.x,550 * GameData.SCREEN_RATIO.y,
												m_texBtnBack.width * GameData.SCREEN_RATIO.x,m_texBtnBack.height * GameData.SCREEN_RATIO.y),
												m_texBtnBack );

		m_arrayBtn.Add(m_btnTango);
		m_arrayBtn.Add(m_btnLoading);
		m_arrayBtn.Add(m_btnBack);
		// Starts the UI music only when it is not already playing, so it carries on from the
		// previous screen.
		if(!GameData.g_asMscUI.isPlaying){
			GameData.g_asMscUI.Play();
		}
	}
	
	void OnGUI(){
		// GUI.depth orders this script's GUI against other OnGUI scripts; lower values draw on
		// top.
		GUI.depth		=	m_nDepth;
		GUI.Label(new Rect((m_fLabelX) * GameData.SCREEN_RATIO.x,196 * GameData.SCREEN_RATIO.y,960 * GameData.SCREEN_RATIO.x,120 * GameData.SCREEN_RATIO.y),
							m_strTitle,m_gsTitle);
		for(int i=0;i<MAX_LABEL;i++){
			GUI.Label(m_rectPost[i],			m_strPost[i],m_gsPost);
		}
		// Staff rectangles are filled from the staff strings by fixed indices; some strings are
		// reused and some are joined with a line break.
		GUI.Label(m_rectStaff[0],		m_strStaff[0],m_gsStaff);
		GUI.Label(m_rectStaff[1],		m_strStaff[2],m_gsStaff);
		GUI.Label(m_rectStaff[2],		m_strStaff[2],m_gsStaff);
		GUI.Label(m_rectStaff[3],		m_strStaff[1],m_gsStaff);
		GUI.Label(m_rectStaff[4],		m_strStaff[0],m_gsStaff);
		GUI.Label(m_rectStaff[5],		m_strStaff[3],m_gsStaff);
		GUI.Label(m_rectStaff[6],		m_strStaff[1],m_gsStaff);
		GUI.Label(m_rectStaff[7],		m_strStaff[2],m_gsStaff);
		GUI.Label(m_rectStaff[8],		m_strStaff[1] + "\r\n" +m_strStaff[5],m_gsStaff);
		GUI.Label(m_rectStaff[9],		m_strStaff[1] + "\r\n" +m_strStaff[6],m_gsStaff);
		GUI.Label(m_rectStaff[10],	m_strStaff[3] + "\r\n" +m_strStaff[4],m_gsStaff);
		GUI.Label(m_rectStaff[11],	m_strStaff[7],m_gsStaff);
		GUI.Label(m_rectStaff[12],	m_strStaff[0],m_gsStaff);
		// Buttons are drawn after the labels, so within this OnGUI they appear above them.
		foreach(CButton btn in m_arrayBtn){
			btn.OnGUI();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Buttons update first so that Click below reflects this frame's input.
		foreach(CButton btn in m_arrayBtn){
			btn.Update();
		}
		
		// The else-if chain runs at most one button action per frame, Back first.
		if(m_btnBack.Click){
			GameData.g_asBtnReturn.Play();
			UIChange.ChangeUI("MainUI");
		}else if(m_btnTango.Click){
			GameData.g_asBtnEnter.Play();
			Application.OpenURL("http://www.studio.example");
		}else if(m_btnLoading.Click){
			GameData.g_asBtnEnter.Play();
			Application.OpenURL("http://www.partner.example/");
		}
		
		// Escape returns to the main UI just like the Back button.
		if(Input.GetKeyUp(KeyCode.Escape)){
			GameData.g_asBtnReturn.Play();
			UIChange.ChangeUI("MainUI");
		}
		
		
		// Scrolls 80 unscaled units per second; at 60 fps that is about 1.33 units a frame.
		m_fLabelX -=	Time.deltaTime * 80;
		
		// Finger movement is in screen pixels, so dividing by the ratio turns it into unscaled
		// units. Dragging right adds to the offset and works against the auto-scroll.
		if(Input.touchCount == 1){
			Touch finger = Input.GetTouch(0);
			if(finger.phase == TouchPhase.Moved){
				m_fLabelX += Input.GetTouch(0).deltaPosition.x / GameData.SCREEN_RATIO.x;	
			}
		}
		
		m_rectTango.x =	((m_fLabelX + 582)) * GameData.SCREEN_RATIO.x ;
		m_btnTango.Area = m_rectTango;
		
		m_rectLoading.x =	((m_fLabelX + 582)) * GameData.SCREEN_RATIO.x ;
		m_btnLoading.Area = m_rectLoading;
		// For every post i, x = (m_fLabelX + 517 + widths 0..i-1) * ratio. For i = 2 with
		// m_fLabelX at 960: 960 + 517 + 336 + 402 = 2215 units.
		for(int i=0;i<MAX_LABEL;i++){
			int nPrevW	=	0;
			for(int j=0;j<i;j++){
				nPrevW	+=	m_nLabelW[j];
			}
			m_rectPost[i].x = ((m_fLabelX + 517) + nPrevW) * GameData.SCREEN_RATIO.x;
			// Post 0 has no staff rectangle; staff i-1 takes the x of post i.
			if(i == 0){continue;}
			m_rectStaff[i-1].x	=	m_rectPost[i].x;
	         	
		}
	}
}
