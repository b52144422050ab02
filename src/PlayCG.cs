/*
 * Runs an intro sequence in two phases driven by m_bTotal: first m_tfTotal slides left until it
 * reaches the mirror of its start X. Then it and m_tfFrame drop back 100 units in z, and the
 * m_texCG pictures are stepped through by replaying the attached Animation over two child
 * renderers. EnterNextLevel is called after the last picture or on any single-finger touch, and
 * reads and writes the level tables in GameData to pick the next UI.
 */
using UnityEngine;

public class PlayCG : MonoBehaviour {

	private Transform m_tfSelf;
	private Animation m_amCG;

	public Transform m_tfTotal;
	public Transform m_tfFrame;
	public Texture2D[] m_texCG;
	private int m_nIndex = 0;

	public AudioSource m_asBGM;

	private bool m_bTotal = true;
	private float m_fInitPosX = 3.109375f;
	private float m_fPosX = 3.109375f;

	void Awake()
	{
		m_tfSelf = transform;
		m_amCG = animation;
		m_amCG.Stop();
		if( GameData.g_asMscUI.isPlaying == true ) { GameData.g_asMscUI.Stop(); }
		m_asBGM.mute = !GameData.g_bMusic;

		// Narrow screens shrink everything horizontally; at ratio 1.333 fXScale is about 0.889, so
		// the start X becomes about 2.764.
		if( GameData.ASPECT_RATIO < 1.5f )
		{
			float fXScale = GameData.ASPECT_RATIO / 1.5f;
			m_fInitPosX *= fXScale;
			m_fPosX = m_fInitPosX;

			m_tfSelf.localScale = new Vector3( m_tfSelf.localScale.x * fXScale , m_tfSelf.localScale.y , m_tfSelf.localScale.z );
			m_tfFrame.localScale = new Vector3( m_tfFrame.localScale.x * fXScale , m_tfFrame.localScale.y , m_tfFrame.localScale.z );
			m_tfTotal.localScale = new Vector3( m_tfTotal.localScale.x * fXScale , m_tfTotal.localScale.y , m_tfTotal.localScale.z );
			m_tfTotal.position = new Vector3( m_fPosX , m_tfTotal.position.y , m_tfTotal.position.z );
		}

	}

	void Update () {
		if( m_bTotal )
		{
			// Moves left at 2 units per second, so the default slide from 3.109 to -3.109 takes
			// about 3.1 seconds.
			if( m_fPosX > -m_fInitPosX && m_fPosX <= m_fInitPosX )
			{
				m_fPosX -= Time.deltaTime * 2f;
				m_tfTotal.position = new Vector3( m_fPosX , m_tfTotal.position.y , m_tfTotal.position.z );
			}else if( m_fPosX <= -m_fInitPosX )
			{
				// Clamps any overshoot and ends the slide phase for good.
				m_fPosX = -m_fInitPosX;
				m_bTotal = false;
				// Pushing both transforms 100 units back in z takes them out of the way of the
				// picture sequence.
				m_tfTotal.position -= new Vector3( 0 , 0 , 100f );
				m_tfFrame.position -= new Vector3( 0 , 0 , 100f );
			}
		}else
		{
			if( !m_amCG.isPlaying )
			{
				// Child 4 gets the next picture and child 3 the current one before each play. With
				// 4 textures this plays three times (index 0 to 2), then index 3 triggers
				// EnterNextLevel.
				if( m_nIndex < m_texCG.Length - 1 )
				{
					m_tfSelf.GetChild( 4 ).renderer.material.mainTexture = m_texCG[ m_nIndex + 1 ];
					m_tfSelf.GetChild( 3 ).renderer.material.mainTexture = m_texCG[ m_nIndex ];
					m_amCG.Play();
					m_nIndex++;
				}else if( m_nIndex == m_texCG.Length - 1 )
				{
					EnterNextLevel();
				}
			}
		}
	
		// Touches skip the sequence at any time, including during the slide.
		if( Input.touchCount == 1 ) 
		{
			Touch curTouch = Input.GetTouch( 0 );
			if( curTouch.phase == TouchPhase.Began || Input.GetTouch( 0 ).phase == TouchPhase.Moved )
			{
				EnterNextLevel();
			}
		}
	}

	void EnterNextLevel()
	{
		// Runs once: the last picture's end and a touch in the same frame both call it.
		if( !enabled ) return;
		enabled = false;
		GameData.g_asBtnEnter.Play();
		
		bool bEnter = false;
		// Pictures tied to a sub-level lead on to sub-level 1 of the same main level.
		if( GameData.g_sldSub[ GameData.g_nCurMainLevel ][ GameData.g_nCurSubLevel ].m_bCG == true  )
		{
			bEnter = true;
		}
		
		if( bEnter )
		{
			if( GameData.g_sldSub[ GameData.g_nCurMainLevel ][ 1 ].m_bUnlock == true )
			{
				UIChange.ChangeUI( "SelectSubLevelUI" );
			}else
			{
				GameData.g_sldSub[ GameData.g_nCurMainLevel ][ 1 ].m_bUnlock = true;
				
				// Keys use 1-based main numbers: main level 0 writes "SubUnlock1_1" and loads
				// "Level1_1UI".
				string strValue = "SubUnlock" + ( GameData.g_nCurMainLevel + 1 ).ToString() + "_" + ( 1 ).ToString();
				PlayerPrefs.SetString( strValue , true.ToString() );
				
				strValue = "Level" + ( GameData.g_nCurMainLevel + 1 ).ToString() + "_" + ( 1 ).ToString() + "UI";
				GameData.g_nCurSubLevel = 1;
				UIChange.ChangeUI( strValue );
			}
		}else
		{
			// After the last main level, or when the next one is already open, only the selection
			// screen is shown.
			if( GameData.g_nCurMainLevel + 1 >= GameData.g_nMainLevelCount )
			{
				UIChange.ChangeUI( "SelectSubLevelUI" );
			}else
			{
				if( GameData.g_sldSub[ GameData.g_nCurMainLevel + 1 ][ 0 ].m_bUnlock == true )
				{
					UIChange.ChangeUI( "SelectSubLevelUI" );
				}else
				{
					// Advances to the next main level, unlocks it and saves the unlock, then opens
					// its first playable sub-level.
					GameData.g_nCurMainLevel++;
					
					GameData.g_mldMain[ GameData.g_nCurMainLevel ].m_bUnlock = true;
					
					string strValue = "MainUnlock" + ( GameData.g_nCurMainLevel + 1 ).ToString();
					PlayerPrefs.SetString( strValue , true.ToString() );
					
					
					GameData.g_sldSub[ GameData.g_nCurMainLevel ][ 0 ].m_bUnlock = true;
					if( GameData.g_sldSub[ GameData.g_nCurMainLevel ][ 0 ].m_bCG == true )
					{
						strValue = "SubUnlock" + ( GameData.g_nCurMainLevel + 1 ).ToString() + "_" + ( 0 ).ToString();
						PlayerPrefs.SetString( strValue , true.ToString() );
						
						strValue = "Level" + ( GameData.g_nCurMainLevel + 1 ).ToString() + "_" + ( 0 ).ToString() + "UI";
						GameData.g_nCurSubLevel = 0;
						UIChange.ChangeUI( strValue );
					}else
					{
						strValue = "SubUnlock" + ( GameData.g_nCurMainLevel + 1 ).ToString() + "_" + ( 1 ).ToString();
						PlayerPrefs.SetString( strValue , true.ToString() );
						
						strValue = "Level" + ( GameData.g_nCurMainLevel + 1 ).ToString() + "_" + ( 1 ).ToString() + "UI";
						GameData.g_nCurSubLevel = 0;
						UIChange.ChangeUI( strValue );
					}
				} 
			}
		}
	}
}
