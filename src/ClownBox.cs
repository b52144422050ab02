/*
 * While the player stays in the trigger, this shows the clown attack and its first child with a
 * spring sound. It fires at most once per m_fSpaceTime seconds, and only after ClownBoxAtk has
 * hidden the previous attack.
 */
using UnityEngine;

public class ClownBox : MonoBehaviour {
	public float	m_fSpaceTime 	= 1.5f;
	private float	m_fTime;
	
	public Transform	m_tfClownAtk;
	public AudioSource m_asSpring;
	
	void Awake() {
		m_tfClownAtk.gameObject.SetActive(false);
	}
	
	void OnTriggerStay(Collider collider) {
		if(collider.tag == "tag_Player") {
			// m_fTime starts at 0, so nothing fires in the first 1.5 seconds of a level.
			if(Time.timeSinceLevelLoad - m_fTime > m_fSpaceTime) {
				if(!m_tfClownAtk.gameObject.activeSelf) {
					if(GameData.g_bSound)
						m_asSpring.Play();
					
					m_tfClownAtk.gameObject.SetActive(true);
					m_tfClownAtk.GetChild(0).gameObject.SetActive(true);
					
					m_fTime = Time.timeSinceLevelLoad;
				}
			}
		}
	}
}
