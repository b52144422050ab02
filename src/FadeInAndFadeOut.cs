/*
 * Shows the logos in m_texLogo one after another on the GUITexture. Each one fades its alpha up to
 * MAX_ALPHA and back to 0 over m_nDelta seconds each way. After the last logo, or at once on a
 * single touch, it switches to the UI named by m_strUI.
 */
using UnityEngine;

public class FadeInAndFadeOut : MonoBehaviour {
	
	private const float MAX_ALPHA	=	0.5f;
	
	public int	m_nIndex;
	public float	m_fA;
	public	string	m_strUI;
	
	public	Texture2D[]		m_texLogo;
	
	public	bool	m_bAdd	=	true;
	public	int		m_nDelta	=	3;
	
	public	float	m_fR	=	0.5f;
	public	float	m_fG	=	0.5f;
	public	float	m_fB	=	0.5f;
	
	void Awake(){
		// Scale and position are set once, in viewport units, from the size of the logo at the
		// starting index relative to the screen.
		float	width	=	1 - (float)m_texLogo[m_nIndex].width/Screen.width;
		float	height	=	1 - (float)m_texLogo[m_nIndex].height/Screen.height;
		this.guiTexture.transform.localScale	=	new Vector3(width,height,0);
		this.guiTexture.transform.position	=	new Vector3(width * 0.5f,height * 0.5f,0);
	}
	
	void OnGUI(){
		if(guiTexture.texture == null){
			guiTexture.texture	=	m_texLogo[m_nIndex];
		}
		if(m_texLogo[m_nIndex]!=null){
			guiTexture.color	=	new Color(m_fR,m_fG,m_fB,m_fA);
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 1){
			Touch finger = Input.GetTouch(0);
			// A single touch that has just begun or is held still skips the sequence.
			if(finger.phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary){
				EnterNextUI();
			}
		}
		
		if(m_bAdd){
			if(m_fA >= 0 && m_fA <= MAX_ALPHA){
				// Alpha rises by deltaTime/m_nDelta; with m_nDelta 3 it goes from 0 to 0.5 in 1.5
				// s.
				m_fA	+=	Time.deltaTime / m_nDelta;
			}
			
			if(m_fA >= MAX_ALPHA){
				m_fA	=	MAX_ALPHA;
				m_bAdd	=	false;
			}
		}else{
			if(m_fA >= 0 && m_fA <= MAX_ALPHA){
				m_fA	-=	Time.deltaTime / m_nDelta;
			}
				
			if(m_fA <= 0){
				m_bAdd	=	true;
				m_fA	=	0;
				// Moves on to the next logo. After the last one, the UI changes only if a name is
				// set; with an empty name the last logo keeps fading in and out.
				if(m_nIndex < m_texLogo.Length-1){
					m_nIndex++;
					guiTexture.texture	=	m_texLogo[m_nIndex];
				}else{
					if(m_strUI.Length > 0){
						EnterNextUI();
					}
				}
			}
		}
	}
	
	private void EnterNextUI(){
		UIChange.ChangeUI(m_strUI);	
	}
}
