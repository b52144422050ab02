/*
 * Moves the object every frame along local X and local Z. The direction flags choose the sign on
 * each axis. When an axis has ping-pong on, its direction flips once the world position is more
 * than its distance from the position recorded in Awake. When that axis also has its delay flag,
 * each flip stops it for m_fDelayTime seconds before it moves back. The X and Y halves run
 * independently, and the script runs only while its renderer is visible.
 */
using UnityEngine;

public class MoveAnimation : MonoBehaviour {

	public bool		m_bLeft		=	true;
	public bool		m_bUp		=	true;
	public	float	m_fSpeedX	=	5;
	public	float	m_fSpeedY	=	5;
	public bool		m_bPingPongX;
	public bool		m_bPingPongY;
	public	float	m_fDisX		=	5;	
	public	float	m_fDisY		=	5;
	public	bool	m_bDelayX;
	public	bool	m_bDelayY;
	public	float	m_fDelayTime	=	1;
	/// <summary>
	/// True while a pause is armed for the next flip; false while a pause is running.
	/// </summary>
	private bool	m_bStopX;
	private bool	m_bStopY;
	
	
	private float	m_fPosX;
	private	float	m_fPosY;
	private	float	m_fTempSpeedX;
	private float	m_fTempSpeedY;
	
	private	float	m_fTimeX;
	private	float	m_fTimeY;
	private Transform m_tfSelf;
	// Use this for initialization
	public void Awake () {
		m_tfSelf	=	this.transform;
		m_fPosX		=	m_tfSelf.position.x;
		m_fPosY		=	m_tfSelf.position.y;
		// The speeds are copied here so a pause can zero the live speed and restore it afterwards.
		m_fTempSpeedX		=	m_fSpeedX;
		m_fTempSpeedY		=	m_fSpeedY;
		m_bStopX			=	m_bDelayX;
		m_bStopY			=	m_bDelayY;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bLeft){
			m_tfSelf.Translate(Vector3.left * Time.deltaTime * m_fSpeedX);	
		}else{
			m_tfSelf.Translate(Vector3.left * Time.deltaTime * -m_fSpeedX);		
		}
		if(m_bPingPongX){
			if(m_bLeft){
				// Distances are measured in world x from the start: with start 0 and distance 5 it
				// turns past -5 and again past +5, a sweep of about 10.
				if(m_fPosX - m_tfSelf.position.x > m_fDisX){
					m_bLeft	=	false;
					// Pause: ping-pong is turned off, the speed zeroed and the time stored; the
					// direction has already flipped, so the object moves back on resume.
					if(m_bDelayX && m_bStopX){
						m_bPingPongX	=	false;
						m_bStopX		=	false;
						m_fTempSpeedX	=	m_fSpeedX;
						m_fSpeedX		=	0;
						m_fTimeX		=	Time.timeSinceLevelLoad;
					}
				}
			}else if(!m_bLeft){
				if(m_tfSelf.position.x - m_fPosX > m_fDisX){
					m_bLeft	=	true;
					if(m_bDelayX && m_bStopX){
						m_bPingPongX	=	false;
						m_bStopX		=	false;
						m_fTempSpeedX	=	m_fSpeedX;
						m_fSpeedX		=	0;
						m_fTimeX		=	Time.timeSinceLevelLoad;
					}
				}
			}
		}
		
		// After m_fDelayTime seconds the pause ends: the speed comes back and ping-pong and the
		// next pause are armed again.
		if(m_bDelayX && !m_bStopX && Time.timeSinceLevelLoad - m_fTimeX > m_fDelayTime){
			m_bPingPongX	=	true;
			m_bStopX		=	true;
			m_fSpeedX		=	m_fTempSpeedX;
		}
		
		if(m_bUp){
			// Motion is along local Z, while the checks below compare world y to the start.
			m_tfSelf.Translate(Vector3.forward * Time.deltaTime * -m_fSpeedY);	
		}else{
			m_tfSelf.Translate(Vector3.forward * Time.deltaTime * m_fSpeedY);		
		}
		if(m_bPingPongY){
			if(m_bUp){
				if(m_tfSelf.position.y - m_fPosY > m_fDisY){
					m_bUp	=	false;
					if(m_bDelayY && m_bStopY){
						m_bPingPongY	=	false;
						m_bStopY		=	false;
						m_fTempSpeedY	=	m_fSpeedY;
						m_fSpeedY		=	0;
						m_fTimeY		=	Time.timeSinceLevelLoad;
					}
				}
			}else if(!m_bUp){
				if(m_fPosY - m_tfSelf.position.y > m_fDisY){
					m_bUp	=	true;
					if(m_bDelayY && m_bStopY){
						m_bPingPongY	=	false;
						m_bStopY		=	false;
						m_fTempSpeedY	=	m_fSpeedY;
						m_fSpeedY		=	0;
						m_fTimeY		=	Time.timeSinceLevelLoad;
					}
				}
			}
		}
		
		if(m_bDelayY && !m_bStopY && Time.timeSinceLevelLoad - m_fTimeY > m_fDelayTime){
			m_bPingPongY	=	true;
			m_bStopY		=	true;
			m_fSpeedY		=	m_fTempSpeedY;
		}
		
	}
	
	/// <summary>
	/// Update runs only while the renderer is visible.
	/// </summary>
	void OnBecameVisible(){
		this.enabled	=	true;
	}
	
	void OnBecameInvisible(){
		this.enabled	=	false;
	}
}
