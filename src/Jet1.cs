/*
 * Any collision on this jet sets its zone's Collide flag.
 */
using UnityEngine;

public class Jet1 : MonoBehaviour {
	public JetZone1 m_jetZone;
	
	void OnCollisionEnter(Collision collision) {
		m_jetZone.Collide = true;
	}
}
