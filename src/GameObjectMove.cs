/*
 * Moves an object at constant speeds on X and Y independently. Each axis can bounce within a set
 * distance of the starting world position and pause at each turn. Each axis keeps its own pause
 * flag, saved speed and timestamp. The script runs only while the object is visible.
 */
using UnityEngine;

public class GameObjectMove : MonoBehaviour {

	public float	m_fSpeedX 	= 5.0f;
	public float	m_fSpeedY 	= 5.0f;
	public float	m_fDisX 	= 5.0f;
	public float	m_fDisY 	= 5.0f;
	public float	m_fDelayTime 	= 1.0f;
	
	public bool		m_bPingPongX;
	public bool		m_bPingPongY;
	public bool		m_bDelayX;
	public bool		m_bDelayY;
	public bool		m_bLeft		= true;
	public bool		m_bUp		= true;
	
	private bool	m_bStopX;
	private bool	m_bStopY;
	
	private float	m_fPosX;
	private float	m_fPosY;
	private float	m_fTempSpeedX;
	private float	m_fTempSpeedY;
	private float	m_fTimeX;
	private float	m_fTimeY;
	
	private Transform 	m_tfSelf;

	public void Awake () {
		m_tfSelf = transform;
		
		m_fPosX = m_tfSelf.position.x;
		m_fPosY = m_tfSelf.position.y;
		
		m_fTempSpeedX 	= m_fSpeedX;
		m_fTempSpeedY 	= m_fSpeedY;
		// m_bStopX true means moving and armed to pause at the next turn; false means paused and
		// waiting out the delay.
		m_bStopX		= m_bDelayX;
		m_bStopY		= m_bDelayY;
	}

	private void Update () {
		
		// X
		if(m_bLeft == true) {
			// Translate moves in the object's local space, while the turn checks use world
			// position.
			m_tfSelf.Translate(Vector3.left * Time.deltaTime * m_fSpeedX);
		} else {
			m_tfSelf.Translate(Vector3.left * Time.deltaTime * -m_fSpeedX);
		}
		
		if(m_bPingPongX) {
			if(m_bLeft == true) {
				// With a start x of 10 and m_fDisX 5, moving left turns once x falls below 5.
				if(m_fPosX - m_tfSelf.position.x > m_fDisX) {
					m_bLeft = false;
					if(m_bDelayX && m_bStopX) {
						// Ping-pong is switched off during the pause, so no further turn is
						// checked until the delay ends.
						m_bPingPongX	= false;
						m_bStopX 		= false;
						
						m_fTempSpeedX 	= m_fSpeedX;
						m_fSpeedX 		= 0;
						m_fTimeX 		= Time.timeSinceLevelLoad;
					}
				}
			} else {
				if(m_tfSelf.position.x - m_fPosX > m_fDisX) {
					m_bLeft = true;
					if(m_bDelayX && m_bStopX) {
						m_bPingPongX	= false;
						m_bStopX 		= false;
						
						m_fTempSpeedX 	= m_fSpeedX;
						m_fSpeedX 		= 0;
						m_fTimeX 		= Time.timeSinceLevelLoad;
					}
				}
			}
		}
		
		// After m_fDelayTime seconds the saved speed returns, and the next turn arms another
		// pause.
		if(m_bDelayX && m_bStopX == false) {
			if(Time.timeSinceLevelLoad - m_fTimeX > m_fDelayTime ) {
				m_bPingPongX 	= true;
				m_bStopX 		= true;
				m_fSpeedX 		= m_fTempSpeedX;
			}
		}
		
		// Y
		if(m_bUp == true) {
			// When m_bUp is true the object moves toward negative Y, and the turn check below
			// measures how far it has gone down.
			m_tfSelf.Translate(Vector3.up * Time.deltaTime * -m_fSpeedY);
		} else {
			m_tfSelf.Translate(Vector3.up * Time.deltaTime * m_fSpeedY);
		}
		
		if(m_bPingPongY) {
			if(m_bUp == true) {
				if(m_fPosY - m_tfSelf.position.y > m_fDisY) {
					m_bUp = false;
					if(m_bDelayY && m_bStopY) {
						m_bPingPongY	= false;
						m_bStopY 		= false;
						
						m_fTempSpeedY 	= m_fSpeedY;
						m_fSpeedY 		= 0;
						m_fTimeY 		= Time.timeSinceLevelLoad;
					}
				}
			} else {
				if(m_tfSelf.position.y - m_fPosY > m_fDisY) {
					m_bUp = true;
					if(m_bDelayY && m_bStopY) {
						m_bPingPongY	= false;
						m_bStopY 		= false;
						
						m_fTempSpeedY 	= m_fSpeedY;
						m_fSpeedY 		= 0;
						m_fTimeY 		= Time.timeSinceLevelLoad;
					}
				}
			}
		}
		
		if(m_bDelayY && m_bStopY == false) {
			if(Time.timeSinceLevelLoad - m_fTimeY > m_fDelayTime ) {
				m_bPingPongY 	= true;
				m_bStopY 		= true;
				m_fSpeedY 		= m_fTempSpeedY;
			}
		}
	}
	
	void OnBecameVisible() {
		enabled = true;
	}
	
	void OnBecameInvisible() {
		enabled = false;
	}
}
