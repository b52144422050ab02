/*
 * Moves the object back and forth along x around its start position, pausing m_fDelayTime seconds
 * at each turn.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour 
{		
	public bool  m_bLeft       = true;

	public  float m_fSpeedX      =  5;
	private float m_fPosX;
	private float m_fTempSpeedX;
	public  float m_fDisX        =  5;
	/// <summary>
	/// True while moving; false during a pause, when the speed is parked in m_fTempSpeedX and
	/// m_fSpeedX is zero.
	/// </summary>
	private bool  m_bStopX       = true;
	
	public  float m_fDelayTime   = 1.0f;
	private float m_fTimeX;

	private Transform m_tfSelf;
	
	public void Awake()
	{
		m_tfSelf       = transform;
		m_fPosX        = m_tfSelf.position.x;
		m_fTempSpeedX  = m_fSpeedX;
	}
	
	private void Update ()
	{
	
		if (m_bLeft)
		{
			m_tfSelf.Translate(Vector3.left * Time.deltaTime * m_fSpeedX);
		}
		else
		{
			m_tfSelf.Translate(Vector3.left * Time.deltaTime * -m_fSpeedX);
		}
		
		if (m_bLeft)
		{
			// The object turns once it is more than m_fDisX past the start. With a start of 10 and
			// a distance of 5, it turns below 5 and above 15.
			if (m_fPosX - m_tfSelf.position.x > m_fDisX)
			{
				m_bLeft = false;
				if (m_bStopX)
				{
					m_bStopX  = false;
					m_fTempSpeedX = m_fSpeedX;
					m_fSpeedX     = 0;
					m_fTimeX = Time.timeSinceLevelLoad;
				}
			}
		}
		else
		{
			if (m_tfSelf.position.x - m_fPosX > m_fDisX)
			{
				m_bLeft = true;
				if (m_bStopX)
				{
					m_bStopX  = false;
					m_fTempSpeedX = m_fSpeedX;
					m_fSpeedX     = 0;
					m_fTimeX = Time.timeSinceLevelLoad;
				}
			}
		}
		if (!m_bStopX)
		{
			if (Time.timeSinceLevelLoad - m_fTimeX > m_fDelayTime)
			{
				m_bStopX      = true;			
				m_fSpeedX     = m_fTempSpeedX;
			}
		}
	}
	
	/// <summary>
	/// Update runs only while the object is rendered by some camera.
	/// </summary>
	private void OnBecameVisible()
	{
	    enabled = true;
	}

	private void OnBecameInvisible()
	{
	    enabled = false;
	}
}
