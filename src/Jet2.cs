/*
 * Sets the zone's Collide flag on collision enter or stay, and clears the zone's InScreen flag
 * when the jet leaves view.
 */
using UnityEngine;

public class Jet2 : MonoBehaviour {
	public JetZone2 m_jetZone;
	
	void OnCollisionEnter() {
		if(!m_jetZone.Collide) {
			m_jetZone.Collide = true;
		}
	}
	
	void OnCollisionStay() {
		if(!m_jetZone.Collide) {
			m_jetZone.Collide = true;
		}
	}
	
	void OnBecameInvisible() {
		m_jetZone.InScreen = false;
	}
}
