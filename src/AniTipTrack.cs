/*
 * Reports the player entering and leaving this trigger to the parent's Teacher through HasPlayer,
 * which Teacher's Update uses to show or hide its arrow.
 */
using UnityEngine;

public class AniTipTrack : MonoBehaviour
{
	private Teacher m_teacher;
	private Transform m_tfSelf;
	
	private void Awake()
	{
		m_tfSelf = transform;
		m_teacher = m_tfSelf.parent.GetComponent<Teacher>();
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "tag_Player")
		{
			m_teacher.HasPlayer = true;
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
		if(collider.tag == "tag_Player")
		{
			m_teacher.HasPlayer = false;
		}
	}
}
