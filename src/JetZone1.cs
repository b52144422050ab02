/*
 * Runs a repeating jet while this object is on screen: each frame the jet moves along its local
 * back axis until it is more than m_fMaxHeight above its start height or Collide is set true. It
 * then explodes, drops back to the start height and stays hidden for m_fSpaceTime seconds before
 * it relaunches. The visibility callbacks start and stop this cycle, and sounds play only when
 * GameData.g_bSound is set.
 */
using UnityEngine;

public class JetZone1 : MonoBehaviour {

	public float m_fSpeed = 3;
	public float m_fMaxHeight = 5;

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
	/// World y of the jet read in Awake; every reset and every relaunch puts the jet back at this
	/// height.
	/// </summary>
	float m_fStartHeight;
	float m_fTime;

	public Transform m_tfJet;
	Transform m_tfTail;
	public Transform m_tfEndAni;

	public AudioSource m_asMove;
	public AudioSource m_asExplode;

	void Awake(){
		m_fStartHeight = m_tfJet.position.y;
		m_tfTail = m_tfJet.GetChild(0);
		m_tfEndAni.gameObject.SetActive(false);
		m_tfJet.gameObject.SetActive(false);
	}

	void Update(){
		if (m_bActive) {
			if (m_tfJet.gameObject.activeSelf) {
				// Height is the world y gained since the start, so with a start of 1 and a maximum
				// of 5 the jet explodes once y passes 6.
				if (m_tfJet.position.y - m_fStartHeight > m_fMaxHeight || m_bCollide) {
					if (m_bCollide) {
						m_bCollide = false;
					}
					if (GameData.g_bSound && m_asMove.isPlaying) {
						m_asMove.Stop();
					}
					if (GameData.g_bSound) {
						m_asExplode.Play();
					}
					m_tfEndAni.position = m_tfJet.position;
					m_tfJet.position = new Vector3(m_tfJet.position.x, m_fStartHeight, m_tfJet.position.z);
					if (m_tfTail != null) {
						m_tfTail.particleEmitter.emit = false;
					}
					if (m_tfJet != null) {
						m_tfJet.gameObject.SetActive(false);
					}
					m_tfEndAni.gameObject.SetActive(true);
					// Marks the start of the hidden pause that the else branch below checks
					// against m_fSpaceTime.
					m_fTime = Time.timeSinceLevelLoad;
				} else {
					if (GameData.g_bSound && !m_asMove.isPlaying) {
						m_asMove.Play();
					}
					m_tfJet.Translate(Vector3.back * m_fSpeed * Time.deltaTime);
				}
			} else {
				if (Time.timeSinceLevelLoad - m_fTime > m_fSpaceTime) {
					m_tfJet.gameObject.SetActive(true);
					m_tfTail.particleEmitter.ClearParticles();
					m_tfTail.particleEmitter.emit = true;
				}
			}
		}
	}

	void OnBecameVisible(){
		this.enabled = true;
		m_bActive = true;
		m_tfJet.gameObject.SetActive(true);
		m_tfJet.position = new Vector3(m_tfJet.position.x, m_fStartHeight, m_tfJet.position.z);
	}

	void OnBecameInvisible()
	{
		this.enabled = false;
		if (GameData.g_bSound && m_asMove.isPlaying) {
			m_asMove.Stop();
		}
		m_bActive = false;
		if (m_tfJet != null) {
			m_tfJet.gameObject.SetActive(false);
		}
	}
}
