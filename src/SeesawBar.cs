/*
 * A bar that tilts toward any player, box, weapon or monster resting on it and levels back once it
 * is empty. The trigger callbacks record which side of the pivot the object is on and how far away
 * it is. Update turns the bar about z at a rate scaled by that distance, up to m_fMaxRotation
 * either way. When nothing is on it, Update eases the angle back to zero and then disables the
 * component until a trigger wakes it.
 */
using UnityEngine;

public class SeesawBar : MonoBehaviour 
{		
	private bool   m_bHasObject = false;
	public  bool   HasObject
	{
		get
		{
			return m_bHasObject;
		}
		set
		{
			m_bHasObject = value;
		}
	}

	public  float  m_fPower         = 0.2f; 
	public  float  m_fMaxRotation   = 60.0f;
	private float  m_fUpRotation    = 60.0f;
	private float  m_fDownRotation  = 300.0f;
	/// <summary>
	/// -1 means the object is left of the pivot, 1 means right, and 0 means directly above, which
	/// tilts nothing.
	/// </summary>
	private short  m_nPos = 0;
	
	/// <summary>
	/// Distance to the pivot; it keeps the last left or right reading when the object is centred.
	/// </summary>
	private float  m_fDis = 0;
	
	private Transform m_tfSelf;

	private void Awake()
	{
		m_tfSelf      = transform;
		m_fUpRotation = m_fMaxRotation;
		// The z angle is read in the range 0 to 360, so a max of 60 allows 0 to 60 one way and 300
		// to 360 the other.
		m_fDownRotation = 360 - m_fMaxRotation;
	}
	
	private void Update()
	{
		if (m_bHasObject)
		{
			if (m_nPos == -1)
			{
				// With the object on the left, z grows until it reaches the up limit, and an
				// overshoot between that limit and 180 is snapped back. The rate is m_fPower * 40
				// * distance degrees per second, so a power of 0.2 at 2 units gives 16.
				if ((m_tfSelf.localEulerAngles.z >= 0 && m_tfSelf.localEulerAngles.z < m_fUpRotation - 0.0001f)
				|| (m_tfSelf.localEulerAngles.z >= m_fDownRotation - 0.01f && m_tfSelf.localEulerAngles.z <= 360 ))
				{
					m_tfSelf.localEulerAngles += new Vector3(0, 0, m_fPower * 40 * m_fDis) * Time.deltaTime;
				}
				else
				{
					if (m_tfSelf.localEulerAngles.z > m_fUpRotation 
					&& m_tfSelf.localEulerAngles.z <= 180)
					{
						m_tfSelf.localEulerAngles = new Vector3(0, 0, m_fUpRotation);
					}
				}
			}
			else if (m_nPos == 1)
			{
				// With the object on the right, z shrinks through 0 into the 360 range down to the
				// down limit, and overshoots above 180 are snapped to that limit.
				if ((m_tfSelf.localEulerAngles.z >= 0 && m_tfSelf.localEulerAngles.z < m_fUpRotation + 0.01f)
				|| (m_tfSelf.localEulerAngles.z >= m_fDownRotation + 0.0001f && m_tfSelf.localEulerAngles.z <= 360 ))
				{
					m_tfSelf.localEulerAngles -= new Vector3(0, 0, m_fPower * 40 * m_fDis) * Time.deltaTime;
				}
				else
				{
					if (m_tfSelf.localEulerAngles.z < m_fDownRotation 
					&& m_tfSelf.localEulerAngles.z > 180)
					{
						m_tfSelf.localEulerAngles = new Vector3(0, 0, m_fDownRotation);
					}
				}		
			}
		}
		else
		{
			// Within 0.01 of level, the bar snaps flat and stops updating. Trigger callbacks still
			// arrive while the component is disabled, and they switch it back on.
			if ((m_tfSelf.localEulerAngles.z >= 0 && m_tfSelf.localEulerAngles.z <= 0.01f)
			|| (m_tfSelf.localEulerAngles.z >= 359.99 && m_tfSelf.localEulerAngles.z <= 360))
			{
				m_tfSelf.localEulerAngles = new Vector3(0, 0, 0);
				if (enabled)
				{
				    enabled = false;
				}
				return;
			}
			
			// Eases back at m_fPower * 40 degrees per second (8 at a power of 0.2), and snaps flat
			// once less than m_fPower is left.
			if (m_tfSelf.localEulerAngles.z <= 180)
			{
				if (m_tfSelf.localEulerAngles.z < m_fPower)
				{
					m_tfSelf.localEulerAngles = new Vector3(0, 0, 0);				
				}
				else
				{
					m_tfSelf.localEulerAngles -= new Vector3(0, 0, m_fPower * 40) * Time.deltaTime;
				}
			}
			else if (m_tfSelf.localEulerAngles.z > 180)
			{
				if (360 - m_tfSelf.localEulerAngles.z < m_fPower)
				{
					m_tfSelf.localEulerAngles = new Vector3(0, 0, 0);			
				}
				else
				{
					m_tfSelf.localEulerAngles += new Vector3(0, 0, m_fPower * 40) * Time.deltaTime;
				}
			}
		}
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.isTrigger)
		{
			return;
		}
		if (collider == null)
		{
			m_bHasObject = false;
		}
		else if (collider.tag == "tag_Player" || collider.tag == "tag_Box" || collider.tag == "tag_Weapon"
		 || collider.tag == "tag_Monster" || collider.tag == "tag_MonsterBody")
		{
			if (!enabled)
			{
				enabled = true;
			}
			m_bHasObject = true;
			if (collider.tag == "tag_MonsterBody")
			{
				// Monster bodies are measured from their parent's position; other tags are
				// measured from their own position.
				if (collider.transform.parent.position.x < m_tfSelf.position.x)
				{
					m_nPos = -1;
					m_fDis = Vector3.Distance(collider.transform.parent.position, m_tfSelf.position);
				}
				else if (collider.transform.parent.position.x > m_tfSelf.position.x)
				{
					m_nPos = 1;
					m_fDis = Vector3.Distance(collider.transform.parent.position, m_tfSelf.position);
				}
				else
				{
					m_nPos = 0;
				}
			}
			else
			{
				if (collider.transform.position.x < m_tfSelf.position.x)
				{
					m_nPos = -1;
					m_fDis = Vector3.Distance(collider.transform.position, m_tfSelf.position);
				}
				else if (collider.transform.position.x > m_tfSelf.position.x)
				{
					m_nPos = 1;
					m_fDis = Vector3.Distance(collider.transform.position, m_tfSelf.position);
				}
				else
				{
					m_nPos = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats the enter logic every physics step, so side and distance follow an object that moves
	/// along the bar.
	/// </summary>
	private void OnTriggerStay(Collider collider)
	{
		if (collider.isTrigger)
		{
			return;
		}
		if (collider == null)
		{
			m_bHasObject = false;
		}
		else if (collider.tag == "tag_Player" || collider.tag == "tag_Box" || collider.tag == "tag_Weapon"
		 || collider.tag == "tag_Monster" || collider.tag == "tag_MonsterBody")
		{
			if (!enabled)
			{
				enabled = true;
			}
			m_bHasObject = true;
			if (collider.tag == "tag_MonsterBody")
			{
				if (collider.transform.parent.position.x < m_tfSelf.position.x)
				{
					m_nPos = -1;
					m_fDis = Vector3.Distance(collider.transform.parent.position, m_tfSelf.position);
				}
				else if (collider.transform.parent.position.x > m_tfSelf.position.x)
				{
					m_nPos = 1;
					m_fDis = Vector3.Distance(collider.transform.parent.position, m_tfSelf.position);
				}
				else
				{
					m_nPos = 0;
				}
			}
			else
			{
				if (collider.transform.position.x < m_tfSelf.position.x)
				{
					m_nPos = -1;
					m_fDis = Vector3.Distance(collider.transform.position, m_tfSelf.position);
				}
				else if (collider.transform.position.x > m_tfSelf.position.x)
				{
					m_nPos = 1;
					m_fDis = Vector3.Distance(collider.transform.position, m_tfSelf.position);
				}
				else
				{
					m_nPos = 0;
				}
			}
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
		if (collider.isTrigger)
		{
			return;
		}
		if (collider.tag == "tag_Player" || collider.tag == "tag_Box" || collider.tag == "tag_Weapon"
		 || collider.tag == "tag_Monster" || collider.tag == "tag_MonsterBody")
		{
			// Any single tagged object leaving clears the flag even if another remains; the next
			// OnTriggerStay sets it again.
			if (m_bHasObject)
			{
				m_bHasObject = false;
			}
		}
	}
}
