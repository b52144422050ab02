/*
 * Hides the attack object once its first child goes inactive, letting ClownBox fire again.
 */
using UnityEngine;

public class ClownBoxAtk : MonoBehaviour {
	private Transform m_tfSelf;
	
	void Awake () {
		m_tfSelf = transform;
	}

	void Update () {
		if(m_tfSelf.gameObject.activeSelf) {
			if(!m_tfSelf.GetChild(0).gameObject.activeSelf) {
				m_tfSelf.gameObject.SetActive(false);
			}
		}
	}
}
