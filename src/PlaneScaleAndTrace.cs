/*
 * Grows the object's X and Z scale for m_fEnlargeTime seconds, then shrinks it at the same rate.
 * With m_bTrace set, the object also eases toward the object tagged tag_Player. The parent is
 * deactivated once either scale goes negative, or when tracing, shrinking and closer to the player
 * than m_fDistance.
 */
using UnityEngine;

public class PlaneScaleAndTrace : MonoBehaviour {

	private bool	m_bBegin;
	public bool		m_bTrace;
	
	public	float	m_fEnlargeTime	=	0.5f;
	public	float	m_fDistance		=	0.5f;
	
	private	float 	m_fBeginTime;
	
	
	private bool m_bEnlarge	=	true;
	
	private Vector3	m_vecPlayerPosition;
	
	private Transform m_tfSelf;
	
	private Transform m_tfPlayer;

	// Use this for initialization
	void Awake () {
		m_tfSelf	=	this.transform;
		// Needs an object tagged tag_Player when Awake runs.
		m_tfPlayer	=	GameObject.FindGameObjectWithTag("tag_Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer starts on the first Update, not in Awake.
		if(!m_bBegin){
			m_bBegin		=	true;
			m_fBeginTime	=	Time.timeSinceLevelLoad;
		}
		
		if(m_bBegin){
			if(m_bTrace){
				m_vecPlayerPosition	=	m_tfPlayer.position;
				// Closes 0.0333333 of the remaining gap each frame rather than each second, and
				// sets z to 0.
				m_tfSelf.position	=	new Vector3(m_tfSelf.position.x + (m_vecPlayerPosition.x - m_tfSelf.position.x) * 0.0333333f,
												m_tfSelf.position.y + (m_vecPlayerPosition.y - m_tfSelf.position.y) * 0.0333333f,
												0);
			}
			if(m_bEnlarge){
				// 0.3 units of scale per second: with 0.5 s of growth the scale rises by about
				// 0.15 before it starts to shrink.
				m_tfSelf.localScale	+=	new Vector3(0.3f,0f,0.3f) * Time.deltaTime;
			}else{
				m_tfSelf.localScale	-=	new Vector3(0.3f,0f,0.3f) * Time.deltaTime;
			}
			
			// Flips only from growing to shrinking, and only once.
			if((Time.timeSinceLevelLoad - m_fBeginTime > m_fEnlargeTime) && m_bEnlarge){
				m_bEnlarge 	= 	!m_bEnlarge;
			}
		}
		
		// The stored player position is refreshed only while tracing, which is also the only case
		// where the distance test can pass.
		if(m_tfSelf.localScale.x < 0 || m_tfSelf.localScale.z < 0 || (m_bTrace && !m_bEnlarge && (Vector3.Distance(m_tfSelf.position,m_vecPlayerPosition) < m_fDistance))){
			m_tfSelf.parent.gameObject.SetActive(false);	
		}
	}
}
