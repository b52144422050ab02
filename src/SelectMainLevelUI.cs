/*
 * Shows each main level as a board in a horizontally scrolling strip and opens the chosen level.
 * Horizontal positions are kept in layout units in GameData.g_mldMain[i].m_fPosX and scaled by
 * GameData.SCREEN_RATIO only when drawing. Awake lays the boards out 480 units apart. Update
 * applies touch drags through Move, starts a snap through Homing when the touch ends, and then
 * animates the snap frame by frame. OnGUI draws each board at its current position and moves its
 * invisible click button to match.
 */
using UnityEngine;
using System.Collections;

public class SelectMainLevelUI : MonoBehaviour {
	public const int BOARD_SIZE = 450;
	/// <summary>
	/// BOARD_SIZE + BOARD_SPACE is 480, the same spacing Awake hard-codes between neighbouring
	/// boards.
	/// </summary>
	public const int BOARD_SPACE = 30;

	/// <summary>
	/// Largest X board 0 may have: the value at which the first board is in view.
	/// </summary>
	public const int MAX_LEFT = 255;
	/// <summary>
	/// Smallest X board 0 may have, set in Awake to the snap target of the last board.
	/// </summary>
	private int MIN_RIGHT;

	public int m_nDepth;

	public GUIStyle m_gsLabel;

	public Texture2D m_texBoard;
	public Texture2D m_texScoreBoard;
	public Texture2D m_texLock;
	public Texture2D m_texBtnBack;

	public Texture2D[] m_texLevelName;
	public Texture2D[] m_texLevelBG;
	public Texture2D[] m_texLevelLockBG;

	/// <summary>
	/// True while Update is animating a snap started by Homing; Move clears it so a drag cancels
	/// the snap.
	/// </summary>
	private bool m_bMove;
	private float m_fSpeed = 250;
	private short m_nDir;			// 0: none, 1:left, 2:right
	/// <summary>
	/// Set by Homing: the snap goes to m_arrayPos[m_nIndex] when m_nDir is 1 and to
	/// m_arrayPos[m_nIndex+1] when it is 2.
	/// </summary>
	private int m_nIndex;

	private Rect[] m_rectBtn;
	private CButton m_btnBack;
	private CButton[] m_btnSubLevel;
	private ArrayList m_arrayBtn;

	/// <summary>
	/// Snap targets for board 0's X, one per level, in decreasing order.
	/// </summary>
	private int[] m_arrayPos;

	void Awake() {
		// Adjust for other UI
		m_gsLabel.fontSize = (int)(m_gsLabel.fontSize * GameData.SCREEN_RATIO.x);

		m_arrayPos = new int[GameData.g_nMainLevelCount];
		for (int i = 0; i < GameData.g_nMainLevelCount; i++) {
			// Board 0's X that puts board i where board 0 starts, e.g. with 3 levels: 255, -225,
			// -705.
			m_arrayPos[i] = -480 * i + MAX_LEFT;

			GameData.g_mldMain[i].m_fPosX = MAX_LEFT + 480 * i;
		}
		// Awake assumes at least one main level; with zero this index is -1.
		MIN_RIGHT = m_arrayPos [GameData.g_nMainLevelCount - 1];

		m_arrayBtn = new ArrayList ();

		// back button
		m_btnBack = new CButton(new Rect((Screen.width-m_texBtnBack.width*GameData.SCREEN_RATIO.x)*0.5f, 572*GameData.SCREEN_RATIO.y, m_texBtnBack.width*GameData.SCREEN_RATIO.x, m_texBtnBack.height*GameData.SCREEN_RATIO.y), m_texBtnBack);

		// level button
		m_rectBtn = new Rect[GameData.g_nMainLevelCount];
		m_btnSubLevel = new CButton[GameData.g_nMainLevelCount];

		m_arrayBtn.Add (m_btnBack);
		for (int i = 0; i < GameData.g_nMainLevelCount; i++) {
			// Button covers the level background image, centred on its board; x is refreshed in
			// OnGUI as the strip scrolls.
			m_rectBtn[i] = new Rect((GameData.g_mldMain[i].m_fPosX + (m_texBoard.width - m_texLevelBG[i].width)*0.5f)*GameData.SCREEN_RATIO.x, 184*GameData.SCREEN_RATIO.y, m_texLevelBG[i].width*GameData.SCREEN_RATIO.x, m_texLevelBG[i].height*GameData.SCREEN_RATIO.y);
			m_btnSubLevel[i] = new CButton(m_rectBtn[i], null, CButton.eButtonType.NORMAL, CButton.eButtonStyle.UP, true);
			m_arrayBtn.Add(m_btnSubLevel[i]);
		}

		if (!GameData.g_asMscUI.isPlaying)
			GameData.g_asMscUI.Play ();
	}
	
	void OnGUI() {
		GUI.depth = m_nDepth;

		for (int i = 0; i < GameData.g_nMainLevelCount; i++) {
			if (m_texBoard != null)
				GUI.DrawTexture (new Rect (GameData.g_mldMain [i].m_fPosX*GameData.SCREEN_RATIO.x, 120*GameData.SCREEN_RATIO.y, m_texBoard.width*GameData.SCREEN_RATIO.x, m_texBoard.height*GameData.SCREEN_RATIO.y), m_texBoard);

			if (m_texLevelBG [i] != null && m_texLevelLockBG [i] != null && m_texLock != null) {
				if (GameData.g_mldMain [i].m_bUnlock) {
					GUI.DrawTexture (new Rect ((GameData.g_mldMain [i].m_fPosX + (m_texBoard.width - m_texLevelBG [i].width) * 0.5f)*GameData.SCREEN_RATIO.x, 184*GameData.SCREEN_RATIO.y, m_texLevelBG [i].width*GameData.SCREEN_RATIO.x, m_texLevelBG [i].height*GameData.SCREEN_RATIO.y), m_texLevelBG [i]);
				}
				else {
					GUI.DrawTexture (new Rect ((GameData.g_mldMain [i].m_fPosX + (m_texBoard.width - m_texLevelLockBG [i].width) * 0.5f)*GameData.SCREEN_RATIO.x, 184*GameData.SCREEN_RATIO.y, m_texLevelLockBG [i].width*GameData.SCREEN_RATIO.x, m_texLevelLockBG [i].height*GameData.SCREEN_RATIO.y), m_texLevelLockBG [i]);
					GUI.DrawTexture (new Rect ((GameData.g_mldMain [i].m_fPosX + (m_texBoard.width - m_texLock.width) * 0.5f)*GameData.SCREEN_RATIO.x, 254*GameData.SCREEN_RATIO.y, m_texLock.width*GameData.SCREEN_RATIO.x, m_texLock.height*GameData.SCREEN_RATIO.y), m_texLock);
				}
			}			

			if (m_texScoreBoard != null)
				GUI.DrawTexture (new Rect ((GameData.g_mldMain [i].m_fPosX + (m_texBoard.width - m_texScoreBoard.width) * 0.5f)*GameData.SCREEN_RATIO.x, 472*GameData.SCREEN_RATIO.y, m_texScoreBoard.width*GameData.SCREEN_RATIO.x, m_texScoreBoard.height*GameData.SCREEN_RATIO.y), m_texScoreBoard);

			// Label shares the score board's rect, so the score text is drawn over that image.
			GUI.Label (new Rect ((GameData.g_mldMain [i].m_fPosX + (m_texBoard.width - m_texScoreBoard.width) * 0.5f)*GameData.SCREEN_RATIO.x, 472*GameData.SCREEN_RATIO.y, m_texScoreBoard.width*GameData.SCREEN_RATIO.x, m_texScoreBoard.height*GameData.SCREEN_RATIO.y), "Score:  " + GameData.g_mldMain [i].m_nScore, m_gsLabel);

			if (m_texLevelName [i] != null)
				GUI.DrawTexture (new Rect ((GameData.g_mldMain [i].m_fPosX + (m_texBoard.width - m_texLevelName [i].width) * 0.5f)*GameData.SCREEN_RATIO.x, 88*GameData.SCREEN_RATIO.y, m_texLevelName [i].width*GameData.SCREEN_RATIO.x, m_texLevelName [i].height*GameData.SCREEN_RATIO.y), m_texLevelName [i]);		
		
			// Update position of item buttons
			m_rectBtn[i].x = (GameData.g_mldMain[i].m_fPosX + (m_texBoard.width - m_texLevelBG[i].width)*0.5f)*GameData.SCREEN_RATIO.x;
			// Without this copy the button would keep its Awake rect and clicks would hit the
			// wrong board after scrolling.
			m_btnSubLevel[i].Area = m_rectBtn[i];
		}

		// Buttons
		foreach (CButton cb in m_arrayBtn) {
			cb.OnGUI();
		}
	}

	void Update() {
		foreach (CButton cb in m_arrayBtn) {
			cb.Update();
		}

		if (m_btnBack.Click) {		// return to main menu
			GameData.g_asBtnReturn.Play();
			
			// Go back to Main UI
			UIChange.ChangeUI("MainUI");
		}
		else {
			// button on sub levels
			for (int i = 0; i < GameData.g_nMainLevelCount; i++) {
				// A click on a locked level is ignored and the loop goes on to the next button.
				if (m_btnSubLevel[i].Click && GameData.g_mldMain[i].m_bUnlock) {
					GameData.g_asBtnEnter.Play();

					GameData.g_nCurMainLevel = i;

					// First sub level already unlocked: go to the sub level list; otherwise unlock
					// it now and open a level scene directly.
					if (GameData.g_sldSub[i][0].m_bUnlock) {
						UIChange.ChangeUI ("SelectSubLevelUI");
					}
					else {
						string strKey;

						GameData.g_sldSub [i] [0].m_bUnlock = true;
						// m_bCG picks which scene opens: Level{n}_0UI or Level{n}_1UI, where n is
						// i + 1.
						if (GameData.g_sldSub [i] [0].m_bCG) {
							strKey = "SubUnlock" + (i + 1).ToString () + "_" + (0).ToString ();
							PlayerPrefs.SetString (strKey, true.ToString ());
							
							strKey = "Level" + (i + 1).ToString () + "_0UI";
							UIChange.ChangeUI (strKey);
						} else {
							strKey = "SubUnlock" + (i + 1).ToString () + "_" + (1).ToString ();
							PlayerPrefs.SetString (strKey, true.ToString ());
							
							strKey = "Level" + (i + 1).ToString () + "_1UI";
							UIChange.ChangeUI (strKey);
						}
					}

					break;
				}
			}
		}

		// Escape key to back to Main Menu
		if (Input.GetKeyUp (KeyCode.Escape)) {
			GameData.g_asBtnReturn.Play();
			
			// Go back to Main UI
			UIChange.ChangeUI ("MainUI");
		}

		// Snap animation: moves every board 250 units per second and, when the next step would
		// pass the target, places board 0 exactly on it and stops.
		if (m_bMove) {
			if (m_nDir == 1) {		// highspeed move to left
				float fMoveDist = 0;

				// m_nDir 1 raises X, so the boards slide toward the higher target
				// m_arrayPos[m_nIndex].
				if (GameData.g_mldMain[0].m_fPosX + m_fSpeed*Time.deltaTime > m_arrayPos[m_nIndex]) {
					fMoveDist = m_arrayPos[m_nIndex] - GameData.g_mldMain[0].m_fPosX;
					m_bMove = false;
					m_nDir = 0;

					for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
						GameData.g_mldMain [i].m_fPosX += fMoveDist;
				}
				else {
					for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
						GameData.g_mldMain [i].m_fPosX += m_fSpeed*Time.deltaTime;
				}
			}
			else if (m_nDir == 2) {	// high speed move to right
				float fMoveDist = 0;
				
				// m_nDir 2 lowers X toward m_arrayPos[m_nIndex+1].
				if (GameData.g_mldMain[0].m_fPosX - m_fSpeed*Time.deltaTime < m_arrayPos[m_nIndex+1]) {
					fMoveDist = GameData.g_mldMain[0].m_fPosX - m_arrayPos[m_nIndex+1];
					m_bMove = false;
					m_nDir = 0;
					
					for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
						GameData.g_mldMain [i].m_fPosX -= fMoveDist;
				}
				else {
					for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
						GameData.g_mldMain [i].m_fPosX -= m_fSpeed*Time.deltaTime;
				}
			}
		}

		if (Input.touchCount == 1) {	// single touch
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				// Touch delta is in screen pixels; dividing by SCREEN_RATIO.x converts it into the
				// layout units used by m_fPosX.
				Move (Input.GetTouch(0).deltaPosition.x / GameData.SCREEN_RATIO.x);
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
				// On release the strip snaps to the nearer board.
				Homing();
			}
		}

	}

	/// <summary>
	/// Shifts every board by the same amount, clamped so board 0's X stays between MIN_RIGHT and
	/// MAX_LEFT; past either limit it moves only as far as the limit.
	/// </summary>
	void Move(float fDeltaX) {
		GameData.g_asBtnDragUI.Play();

		m_bMove = false;

		if (GameData.g_mldMain [0].m_fPosX + fDeltaX > MAX_LEFT) {
			float fMoveDist = MAX_LEFT - GameData.g_mldMain [0].m_fPosX;
			for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
				GameData.g_mldMain [i].m_fPosX += fMoveDist;
		}
		else if (GameData.g_mldMain[0].m_fPosX + fDeltaX < MIN_RIGHT) {
			float fMoveDist = MIN_RIGHT - GameData.g_mldMain[0].m_fPosX;
			for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
				GameData.g_mldMain [i].m_fPosX += fMoveDist;
		}
		else {
			for (int i = 0; i < GameData.g_nMainLevelCount; i++) 
				GameData.g_mldMain [i].m_fPosX += fDeltaX;
		}
	}

	/// <summary>
	/// Picks the two snap targets that bracket board 0's X and the direction toward the closer one.
	/// </summary>
	void Homing() {
		m_bMove = true;
		m_nDir = 0;

		// Because m_arrayPos decreases, the first i with X > m_arrayPos[i] gives the gap between
		// targets i and i-1. If X is at or below the last target, no i matches and m_nDir stays 0,
		// so Update moves nothing.
		for (int i = 1; i < GameData.g_nMainLevelCount; i++) {
			if (GameData.g_mldMain[0].m_fPosX > m_arrayPos[i]) {
				m_nIndex = i-1;

				// Midpoint of the gap, 240 units above the lower target, e.g. -225 + 240 = 15.
				int nHome = (int)(m_arrayPos[i] + (BOARD_SIZE+BOARD_SPACE)*0.5f);

				// Example: X = 0 is not above 15, so it snaps down to -225; X = 100 snaps up to
				// 255.
				if (GameData.g_mldMain[0].m_fPosX > nHome) {
					m_nDir = 1;	// move to left
				}
				else {
					m_nDir = 2;	// move to right
				}

				break;
			}
		}
	}

}
