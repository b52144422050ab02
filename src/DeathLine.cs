/*
 * Takes m_nLostLife lives from GameUI.s_nLife, floored at zero, once per player entry; m_bFirst
 * blocks repeats until the player leaves.
 */
using UnityEngine;

public class DeathLine : MonoBehaviour 
{
	private bool  m_bFirst    = true;
	public  int   m_nLostLife = 1;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "tag_Player")
		{
			if (m_bFirst)
			{
				GameUI.s_nLife -= m_nLostLife;
				if (GameUI.s_nLife < 0)
				{
					GameUI.s_nLife = 0;
				}
				GameUI.s_bLifeChange = true;
				m_bFirst = false;
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "tag_Player")
		{
			m_bFirst = true;
		}
	}
}
