/*
 * Plays a sprite-sheet animation by changing the scale and offset of the material's _MainTex.
 * Start works out the number of cells per row and scales the texture so one cell fills the
 * surface. Each time m_fSpaceTime passes, Update moves the offset one cell forward, or backward on
 * a ping-pong return, and wraps between rows. m_eALLoop decides what happens at the ends: restart,
 * or reverse, with the object deactivated when m_bOnce is set. Update can also move the object
 * each frame. Count counts cycles, and Init resets playback.
 */
using UnityEngine;

public class FrameAnimation : MonoBehaviour {
	
	public bool 	m_bAutoEnable	=	true;
	public bool 	m_bOnce			=	true;	
	public int		m_nFrameNum		=	5;
	public int		m_nRowNum		=	1;
	/// <summary>
	/// Cells per row, rounded up: 5 frames in 2 rows gives 5/2 = 2 remainder 1, so 3 cells and a
	/// texture scale of (1/3, 1/2).
	/// </summary>
	private int		m_nMaxFramePerRow;
	public float	m_fSpaceTime	=	0.1f;
	private bool	m_bPingPong;
	private bool	m_bPause;
	private int		m_nCount;
	private float	m_fFrameOffset;
	private float	m_fFrameTime;
	private int		m_nCurFrame;
	private int		m_nCurRow;
	public float	m_fSpeedX;
	public float	m_fSpeedY;
	public eAnimationLoop	m_eALLoop;
	private Transform m_tfSelf;
	private bool	m_bFirst	=	true;
	
	public bool Pause{
		get{
			return m_bPause;
		}
		set{
			m_bPause	=	value;
		}
	}
	
	public int Count{
		get{
			return m_nCount;
		}
	}
	
	public int	CurFrame{
		get{
			return	m_nCurFrame;
		}
	}
	
	/// <summary>
	/// m_nMaxFramePerRow is derived from m_nFrameNum only in Start, so a frame count set after
	/// Start leaves the cell layout unchanged.
	/// </summary>
	public void SetProperty(bool bOnce,float fTime,int nFrame,float fSpeedX,float fSpeedY,eAnimationLoop eAL){
		m_bOnce			=	bOnce;
		m_fSpaceTime	=	fTime;
		m_nFrameNum		=	nFrame;
		m_fSpeedX		=	fSpeedX;
		m_fSpeedY		=	fSpeedY;
		m_eALLoop		=	eAL;
	}
	
	// Use this for initialization
	void Start () {
		m_tfSelf				=	this.transform;
		m_nMaxFramePerRow	=	m_nFrameNum/m_nRowNum;
		if(m_nFrameNum%m_nRowNum != 0){
			m_nMaxFramePerRow++;
		}
		this.renderer.material.SetTextureScale("_MainTex",new Vector2(1f/m_nMaxFramePerRow,1f/m_nRowNum));
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_bPause){return;}
		
		if(m_fSpeedX != 0){
			m_tfSelf.Translate(Vector3.right * Time.deltaTime * m_fSpeedX);
		}
		if(m_fSpeedY != 0){
			m_tfSelf.Translate(Vector3.down * Time.deltaTime * m_fSpeedY);
		}
		// Rows count from the top while texture v grows upward, so row r uses offset
		// (rows-r-1)/rows; with 2 rows, row 0 is 0.5 and row 1 is 0.
		m_tfSelf.renderer.material.SetTextureOffset("_MainTex",new Vector2(m_fFrameOffset,(float)(m_nRowNum-(m_nCurRow)-1)/m_nRowNum));
		
		// Steps a frame once more than m_fSpaceTime has passed since the last step; OnEnable
		// resets that time so re-enabling does not skip a frame at once.
		if((Time.timeSinceLevelLoad - m_fFrameTime) > m_fSpaceTime	+ 0.0000001f){
			if(m_bPingPong){
				m_fFrameOffset	-=	1f/m_nMaxFramePerRow;
				m_nCurFrame--;
				// Backward leg: when the frame index drops to the last cell of an earlier row
				// (perRow*i - 1), the offset jumps to that row's last column and the row goes down
				// by one.
				int nMaxRow	=	m_nFrameNum/m_nMaxFramePerRow;
				if(m_nFrameNum%m_nMaxFramePerRow == 0){
					nMaxRow--;
				}
				for(int i=nMaxRow;i>0;i--){
					if(m_nCurFrame == m_nMaxFramePerRow * (i) -1){
						m_fFrameOffset = 1f/m_nMaxFramePerRow*(m_nMaxFramePerRow-1);
						m_nCurRow--;
						if(m_nCurRow == 0){
							m_nCount++;
						}
					}
				}
			}else{
				m_fFrameOffset	+=	1f/m_nMaxFramePerRow;
				m_nCurFrame++;
				// Forward leg: when the frame index reaches a multiple of the cells per row it
				// wraps; with 3 per row, frame 3 becomes row 1, column 0.
				int nMaxRow	=	m_nFrameNum/m_nMaxFramePerRow;
				if(m_nFrameNum%m_nMaxFramePerRow != 0){
					nMaxRow++;
				}
				for(int i=1;i<nMaxRow;i++){
					if(m_nCurFrame == m_nMaxFramePerRow * (i)){
						m_fFrameOffset = 0;
						m_nCurRow++;
					}
				}
			}
			m_fFrameTime	=	Time.timeSinceLevelLoad;
			if(m_bFirst){
				m_bFirst	=	false;
			}
		}
		// End handling is skipped until the first frame step has happened.
		if(m_bFirst){return;}
		switch(m_eALLoop){
			case eAnimationLoop.LOOP_CIRCEL:
				// Circle mode: after the last frame it counts a cycle, optionally deactivates, and
				// applies the first cell at once so the stale offset is never drawn.
				if(m_nCurFrame >=m_nFrameNum){
					m_nCount++;
					if(m_bOnce){
						m_tfSelf.gameObject.SetActive(false);
					}
					m_fFrameOffset = 0;
					m_nCurFrame = 0;
					m_nCurRow = 0;
					m_tfSelf.renderer.material.SetTextureOffset("_MainTex",new Vector2(m_fFrameOffset,(float)(m_nRowNum-(m_nCurRow)-1)/m_nRowNum));
				}
				break;
			case eAnimationLoop.LOOP_PINGPONG:
				if(m_nCurFrame >=m_nFrameNum){
					m_bPingPong		=	true;
					// Ping-pong jumps to the second-last frame so the last one is not shown twice;
					// with 5 frames at 3 per row that is frame 3, row 1, offset 0.
					m_nCurFrame		=	m_nFrameNum-2;
					
					m_nCurRow		=	m_nCurFrame/m_nMaxFramePerRow;
					m_fFrameOffset = 1f/m_nMaxFramePerRow * (m_nCurFrame%m_nMaxFramePerRow);
				}else if(m_nCurFrame <= 0){
					m_bPingPong		=	false;
					if(m_bOnce){
						m_tfSelf.gameObject.SetActive(false);
					}
					m_fFrameOffset	=	0;
					m_nCurRow		=	0;
					m_tfSelf.renderer.material.SetTextureOffset("_MainTex",new Vector2(m_fFrameOffset,(float)(m_nRowNum-(m_nCurRow)-1)/m_nRowNum));
				}
				
				break;
		}
	}
	
	void OnEnable(){
		m_fFrameTime	=	Time.timeSinceLevelLoad;		
	}
	
	/// <summary>
	/// Visibility toggles the script only when m_bAutoEnable is set.
	/// </summary>
	void OnBecameVisible(){
		if(m_bAutoEnable && !this.enabled){
			this.enabled	=	true;
		}
	}
	
	
	void OnBecameInvisible(){
		if(m_bAutoEnable && this.enabled){
			this.enabled	=	false;
		}
	}
	
	/// <summary>
	/// Resets count, timer and position but not the ping-pong direction or m_bFirst.
	/// </summary>
	public void Init(){
		m_nCount		=	0;	
		m_fFrameOffset	=	0;
		m_fFrameTime	=	0;
		m_nCurFrame		=	0;
		m_nCurRow		=	0;
		
	}
}
