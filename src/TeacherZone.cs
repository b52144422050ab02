/*
 * Plays a hint in which a "Glove" child slides from the player's position toward a "Point" child
 * while the player is in this trigger. As in Teacher, Awake deactivates the object unless the flag
 * for the current control mode is set. The first OnTriggerStay with the player sets m_bStart and
 * places the glove, and OnTriggerExit sets m_bEnd. Update slides the glove and, once it arrives
 * after an exit, parks it at (0, 0, 100) and clears both flags. While the weapon requirement is
 * unmet, Update parks the glove and the trigger callbacks do nothing; all three also skip an item
 * target or a dead, eaten or item monster.
 */
using UnityEngine;

public class TeacherZone : MonoBehaviour
{
	public bool m_bVirtualDPad;
	public bool m_bTouch;
	public bool m_bNeedWeapon;
	private bool m_bStart, m_bEnd;

	private Transform m_tfGlove;
	public Transform m_tfTip;

	private Vector3 m_vecPoint, m_vecDis;

	private Monster m_monster;

	private void Awake()
	{
		if(GameData.g_bVirtualDPad)
		{
			if(!m_bVirtualDPad)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			if(!m_bTouch)
			{
				gameObject.SetActive(false);
			}
		}

		m_tfGlove = transform.FindChild("Glove");
		// The target point is read once here, so moving it later has no effect on the slide.
		m_vecPoint = transform.FindChild("Point").position;

		if(m_tfTip.tag == "tag_Monster")
		{
			m_monster = m_tfTip.GetComponent<Monster>();
		}
	}
	
	private void Update()
	{
		if(m_bNeedWeapon && !Player.s_bWeapon)
		{
			if(m_bStart)
				m_bStart = false;
			if(m_bEnd)
				m_bEnd = false;

			// While the weapon requirement is unmet, the glove is held at this parked position and
			// both flags stay cleared.
			Vector3 vecParked = new Vector3(0, 0, 100);
			if(m_tfGlove.position != vecParked)
				m_tfGlove.position = vecParked;
			return;
		}

		if(m_tfTip.tag == "tag_Monster")
		{
			if(m_monster.State == Monster.eMonsterState.EATEN || m_monster.State == Monster.eMonsterState.DIE || m_monster.State == Monster.eMonsterState.ITEM)
			{
				return;
			}
		}
		else if(m_tfTip.tag == "tag_Item")
		{
			return;
		}
		else
		{
			if(!m_tfTip.gameObject.activeSelf)
				return;
		}

		if(m_bStart)
		{
			// Arrival: the glove has reached or passed the point along its slide. It waits there
			// while the player stays; an exit, during the slide or after, parks it on arrival and
			// lets the next entry start again.
			if( Vector3.Dot(m_vecPoint - m_tfGlove.position, m_vecDis) <= 0f)
			{
				if(m_bEnd)
				{
					m_bStart = false;
					m_bEnd = false;
					m_tfGlove.position = new Vector3(0, 0, 100);
				}
			}
			else
			{
				// The glove covers 70% of the entry offset per second, so a 2-unit offset moves at
				// 1.4 units/s and arrives in about 1.43 s.
				m_tfGlove.Translate(m_vecDis * Time.deltaTime * 0.7f);
			}
		}
	}
	
	private void OnTriggerStay(Collider collider)
	{
		if(m_bNeedWeapon && !Player.s_bWeapon)
			return;

		if(m_tfTip.tag == "tag_Monster")
		{
			if(m_monster.State == Monster.eMonsterState.EATEN || m_monster.State == Monster.eMonsterState.DIE || m_monster.State == Monster.eMonsterState.ITEM)
			{
				return;
			}
		}
		else if(m_tfTip.tag == "tag_Item")
		{
			return;
		}
		else
		{
			if(!m_tfTip.gameObject.activeSelf)
				return;
		}

		// m_bStart blocks a restart until the glove is parked after an exit, since
		// OnTriggerStay fires every physics step.
		if(collider.tag == "tag_Player" && !m_bStart)
		{
			m_bStart = true;
			m_tfGlove.position = collider.transform.position;
			// m_vecDis is fixed at entry; the dot product in Update turns non-positive once the
			// glove reaches or passes the point along it.
			m_vecDis = m_vecPoint - m_tfGlove.position;
			// Re-enables Update if OnBecameInvisible turned it off.
			if(!enabled)
				enabled = true;
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if(m_tfTip.tag == "tag_Monster")
		{
			if(m_monster.State == Monster.eMonsterState.EATEN || m_monster.State == Monster.eMonsterState.DIE || m_monster.State == Monster.eMonsterState.ITEM)
			{
				return;
			}
		}
		else if(m_tfTip.tag == "tag_Item")
		{
			return;
		}
		else
		{
			if(!m_tfTip.gameObject.activeSelf)
				return;
		}

		if(m_bNeedWeapon && !Player.s_bWeapon)
			return;

		// An exit while the weapon requirement is unmet is ignored, so the glove keeps waiting at
		// the point.
		if(collider.tag == "tag_Player" && !m_bEnd)
		{
			m_bEnd = true;
		}
	}

	private void OnBecameInvisible()
	{
		enabled = false;
	}
}
