/*
 * On player entry, switches the follow camera to automatic movement, flags the boss point, moves
 * the GUI away and deactivates the hidden wall and this trigger, so it fires only once.
 */
using UnityEngine;

public class BossPoint : MonoBehaviour 
{
	public static  Transform s_tfBossZone;
	public         Transform m_tfBossZone;
	public         Transform m_tfHiddenWall;
	public         Transform m_tfGUI;
	
	private Transform        m_tfSelf;	
	
	private void Awake()
	{
		m_tfSelf    = transform;
		s_tfBossZone = m_tfBossZone;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "tag_Player")
		{
			SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_AUTOMOVE;
			// The zoom is a third of the boss zone's x scale, so a scale of 30 gives 10.
			SmoothFollow.s_fZoomScale  = s_tfBossZone.localScale.x * 0.333333f;
			Player.s_bBossPoint        = true;
			m_tfGUI.position           = new Vector3(0, 0, 1000);
			m_tfHiddenWall.gameObject.SetActive(false);
			m_tfSelf.gameObject.SetActive(false);
		}
	}
}
