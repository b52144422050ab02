/*
 * Runs a jet hazard as a four-step cycle in m_nState while on screen: 0 waits for the start
 * animation, 1 moves the jet, 2 waits for the explosion animation to end, and 3 pauses
 * m_fSpaceTime seconds before going back to 0. Collide and InScreen are flags set from outside;
 * step 1 reads and resets them to end the jet by explosion or by leaving the screen. Sounds go
 * from shake to fall to explode as the steps advance, only when GameData.g_bSound is set.
 */
using UnityEngine;

public class JetZone2 : MonoBehaviour {

	public float m_fSpeed = -3;

	public float m_fSpaceTime = 2;

	bool m_bActive = false;

	bool m_bCollide = false;
	public bool Collide{
		get{
			return m_bCollide;
		}
		set{
			m_bCollide = value;
		}
	}
	
	/// <summary>
	/// Stays true until outside code clears it; state 1 then skips the explosion and goes straight
	/// to the pause.
	/// </summary>
	bool m_bInScreen = true;
	public bool InScreen {
		get {
			return m_bInScreen;
		}
		set {
			m_bInScreen = value;
		}
	}

	int m_nState = 0;

	float m_fTime;

	public Transform m_tfJet;
	public Transform m_tfStartAni;
	public Transform m_tfEndAni;
	FrameAnimation m_faStartAni;

	public AudioSource m_asShake;
	public AudioSource m_asFall;
	public AudioSource m_asExplode;

	void Awake(){
		m_tfJet.gameObject.SetActive(false);
		m_tfStartAni.gameObject.SetActive(false);
		m_tfEndAni.gameObject.SetActive(false);
		m_faStartAni = m_tfStartAni.GetComponent<FrameAnimation> ();
	}
	
	void Update(){
		if (m_bActive) {
			switch (m_nState) {
			case 0:
				// A positive Count on the start animation ends the wait; Init is called on it
				// before it is hidden for this cycle.
				if (m_faStartAni.Count > 0) {
					m_faStartAni.Init();
					if (GameData.g_bSound && m_asShake.isPlaying) {
						m_asShake.Stop();
					}
					if (GameData.g_bSound) {
						m_asFall.Play();
					}
					m_nState = 1;
					if (!m_bInScreen) {
						m_bInScreen = true;
					}
					// The jet is offset from the start animation by five times the difference of
					// their z scales: a start animation at y 10 with z scale 2 and a jet with z
					// scale 1 give y = 10 + 10 - 5 = 15.
					m_tfJet.position = new Vector3(m_tfStartAni.position.x, 
					                               m_tfStartAni.position.y + m_tfStartAni.localScale.z * 5 - m_tfJet.localScale.z * 5, 
					                               m_tfStartAni.position.z);
					m_tfJet.gameObject.SetActive(true);
					if (m_tfStartAni != null) {
						m_tfStartAni.gameObject.SetActive(false);
					}
				}
				break;
			case 1:
				if (m_tfJet.gameObject.activeSelf) {
					if (m_bCollide) {
						m_bCollide = false;
						if (GameData.g_bSound && m_asFall.isPlaying) {
							m_asFall.Stop();
						}
						if (GameData.g_bSound) {
							m_asExplode.Play();
						}
						m_nState = 2;
						if (m_tfJet != null) {
							m_tfJet.gameObject.SetActive (false);
						}
						m_tfEndAni.position = m_tfJet.position;
						m_tfEndAni.gameObject.SetActive(true);
					}else if (!m_bInScreen) {
						m_bInScreen = true;

						if (GameData.g_bSound && m_asFall.isPlaying) {
							m_asFall.Stop();
						}
						m_nState = 3;
						if (m_tfJet != null) {
							m_tfJet.gameObject.SetActive (false);
						}
						m_fTime = Time.timeSinceLevelLoad;
					} else {
						m_tfJet.Translate (Vector3.back * m_fSpeed * Time.deltaTime);
					}
				}
				break;
			case 2:
				// Waits for the end animation object to be deactivated elsewhere, then starts the
				// pause timer.
				if (!m_tfEndAni.gameObject.activeSelf) {
					m_nState = 3;
					m_fTime = Time.timeSinceLevelLoad;
				}
				break;
			case 3:
				if (Time.timeSinceLevelLoad - m_fTime > m_fSpaceTime) {
					if (GameData.g_bSound) {
						m_asShake.Play();
					}
					m_nState = 0;
					m_tfStartAni.gameObject.SetActive(true);
				}
				break;
			}
		}
	}

	void OnBecameVisible(){
		this.enabled = true;
		m_bActive = true;
		if (GameData.g_bSound) {
			m_asShake.Play();
		}
		m_nState = 0;
		m_tfStartAni.gameObject.SetActive(true);
	}

	void OnBecameInvisible()
	{
		this.enabled = false;
		if (GameData.g_bSound && m_asShake.isPlaying) {
			m_asShake.Stop();
		}
		if (GameData.g_bSound && m_asFall.isPlaying) {
			m_asFall.Stop();
		}
		m_bActive = false;
		if (m_tfJet != null) {
			m_tfJet.gameObject.SetActive(false);
		}
		if (m_tfStartAni != null) {
			m_tfStartAni.gameObject.SetActive(false);
		}
	}
}
