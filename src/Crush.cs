/*
 * A breakable block that a weapon breaks when moving faster than 3 units per second on either
 * axis. When m_bSection is set and a manager exists, the hit breaks the whole bridge section
 * instead. Destroyed plays the sound, shows the detached "Animation" child and hides this object.
 */
using UnityEngine;

public class Crush : MonoBehaviour {
	public bool				m_bSection;
	public BrokenBridgeMNG	m_BBManager;
	
	public AudioSource m_asDestroy;

	private Transform		m_tfSelf;
	private Transform		m_tfCrushAnimation;
	
	void Awake () {
		m_tfSelf = transform;
		m_tfCrushAnimation = m_tfSelf.FindChild("Animation");
		m_tfCrushAnimation.gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider collider) {
		// player가 던진 weapon에 부수어짐
		if(collider.tag == "tag_Weapon") {
			Vector3 vWeaponVelocity = collider.transform.rigidbody.velocity;
			if(Mathf.Abs(vWeaponVelocity.x) > 3.0f || Mathf.Abs(collider.transform.rigidbody.velocity.y) > 3.0f) {
				if(m_bSection && m_BBManager != null) {
					m_BBManager.Break();
				} else {
    				Destroyed();
				}
			}
		}
	}
	
	public void Destroyed() {
		// 소리
		if(GameData.g_bSound)
			m_asDestroy.Play(88200/10);

		// Detach first, since hiding this object would also hide its children.
		m_tfCrushAnimation.parent = null;
		m_tfCrushAnimation.gameObject.SetActive(true);
		m_tfSelf.gameObject.SetActive(false);
	}
}
