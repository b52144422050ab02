/*
 * A bar that shakes after PlayerHit, then breaks, stays gone for m_fDisableTime seconds and comes
 * back. Update turns the hit into a timed shake of the "Plane" child and the optional "Tex" child.
 * When the shake time runs out, a section bar hands off to its BrokenBridgeMNG, and any other bar
 * calls Destroyed. Hiding and showing the bar and its crush animation is done by shifting them 100
 * units along z.
 */
using UnityEngine;

public class RottenBar : MonoBehaviour 
{
	public bool    m_bSection = false;
	public BrokenBridgeMNG m_BBManager;
	
	private bool   m_bInScreen    = false;
	private bool   m_bCollide     = false;
	private bool   m_bQuiver      = false;
	private bool   m_bFirstQuiver = true;
	private float  m_fPosY;
	
	public  float  m_fQuiverDis       = 0.1f;
	public  float  m_fQuiverSpeed     = 2.0f;
	public  float  m_fQuiverTime      = 3.0f;
	private float  m_fQuiverStartTime = 0.0f;	
	private bool   m_bUp              = true;
	
	public  float  m_fDisableTime      = 3.0f;
	private bool   m_bEnable           = true;
	private float  m_fDisableStartTime = 0.0f;
	
	public AudioSource m_asDestroy;
	
	private Transform m_tfSelf;
	private Transform m_tfAnimation;
	private Transform m_tfCrushAnimation;
	private Transform m_tfTex;

	private void Awake() 
	{
		m_tfSelf               = transform;
		m_tfAnimation          = m_tfSelf.FindChild("Plane");
		m_tfCrushAnimation     = m_tfSelf.FindChild("Animation");
		// The crush animation starts hidden and is activated only by Destroyed.
		m_tfCrushAnimation.gameObject.SetActive(false);
		m_tfTex                = m_tfSelf.FindChild("Tex");
		// This is the rest height that the shake is measured from and reset to.
		m_fPosY                = m_tfAnimation.position.y;
	}
	
	private void Update () 
	{
		if (!m_bEnable)
		{
			if (Time.timeSinceLevelLoad - m_fDisableStartTime > m_fDisableTime)
			{
				m_bEnable  = true;
				// Undoes the z shifts made by Destroyed and re-arms the shake. The crush animation
				// stays active but is moved back 100 along z, and the component then turns its own
				// Update off.
				m_tfSelf.position -= new Vector3(0, 0, 100);
				m_tfCrushAnimation.position += new Vector3(0, 0, 100);
				m_bFirstQuiver = true;
				m_bCollide     = false;
			    if (enabled)
			    {
			        enabled = false;
			    }
			}
			return;
		}
		if (m_bCollide && m_bFirstQuiver)
		{
			m_fQuiverStartTime = Time.timeSinceLevelLoad;
			m_bFirstQuiver     = false;
			m_bQuiver          = true;
		}
		if (m_bQuiver)
		{
			m_tfAnimation.Translate(Vector3.back * Time.deltaTime * m_fQuiverSpeed);
			if (m_tfTex != null)
			{
				m_tfTex.Translate(Vector3.back * Time.deltaTime * m_fQuiverSpeed);
			}
		
			// The direction flips when world y strays more than m_fQuiverDis from rest. With a
			// rest height of 2 and a distance of 0.1, it turns above 2.1 and below 1.9.
			if (m_bUp)
			{			
				if (m_tfAnimation.position.y - m_fPosY > m_fQuiverDis)
				{
					m_bUp           =  false;
					m_fQuiverSpeed *= -1.0f;				
				}			
			}
			else
			{
				if (m_fPosY - m_tfAnimation.position.y > m_fQuiverDis)
				{
					m_bUp           =  true;
					m_fQuiverSpeed *= -1.0f;				
				}
			}
			
			if (Time.timeSinceLevelLoad - m_fQuiverStartTime > m_fQuiverTime)
			{
				if (m_bSection && m_BBManager != null)
				{
					m_BBManager.Break();
				}
				else
				{
					Destroyed();
				}
			}
		}
	}
	
	private void OnBecameVisible()	
	{
		if (!m_bInScreen)
		{
			m_bInScreen = true;
		}
	}

	private void OnBecameInvisible()
	{
		if (m_bInScreen)
		{
			m_bInScreen = false;
		}
	}
	
	public void PlayerHit()
	{	
		m_bCollide = true;
	}
	
	public void Destroyed()
	{
		if (m_bQuiver)
		{
			m_bQuiver = false;
		}
		// The sound plays only if sound is on and the bar is visible or within 20 units of
		// SmoothFollow.s_tfSelf. Vector2 drops z, so the 100-unit hiding offset does not count
		// toward that distance.
		if (Vector2.Distance(m_tfSelf.position, SmoothFollow.s_tfSelf.position) < 20 || m_bInScreen)
		if (GameData.g_bSound)
		{
			m_asDestroy.Play();
		}
		
		m_bEnable             = false;
		m_fDisableStartTime = Time.timeSinceLevelLoad;
		m_tfSelf.position        += new Vector3(0, 0, 100);
		m_tfAnimation.position    = new Vector3(m_tfAnimation.position.x, m_fPosY, m_tfAnimation.position.z);
		m_tfCrushAnimation.position    -= new Vector3(0, 0, 100);
		m_tfCrushAnimation.gameObject.SetActive(true);
		if (m_tfTex != null)
		{
			m_tfTex.position  = new Vector3(m_tfTex.position.x, m_fPosY, m_tfTex.position.z);
		}
	}
}
