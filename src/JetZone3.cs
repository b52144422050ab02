/*
 * While on screen, activates the jet and plays the explosion sound every m_fSpaceTime seconds. The
 * timer uses level time, so after a long time off screen the first Update fires at once.
 */
using UnityEngine;

public class JetZone3 : MonoBehaviour {

	public Transform m_tfJet;
	
	public AudioSource m_asExplode;

	public float m_fSpaceTime = 2;

	float m_fTime;

	void Awake () {
		m_tfJet.gameObject.SetActive (false);
		m_fTime = Time.timeSinceLevelLoad;
	}
	
	void Update () {
		if (Time.timeSinceLevelLoad - m_fTime > m_fSpaceTime) {
			if (GameData.g_bSound) {
				m_asExplode.Play();
			}
			m_tfJet.gameObject.SetActive (true);
			m_fTime = Time.timeSinceLevelLoad;
		}
	}

	void OnBecameVisible () {
		this.enabled = true;
	}

	void OnBecameInvisible () {
		this.enabled = false;
	}
}
