/*
 * Turns on every non-null MoveBar in m_moveBar when this object becomes visible, and turns them
 * off when it stops being visible.
 */
using UnityEngine;

public class MoveBarManager : MonoBehaviour {

	public MoveBar[] m_moveBar;

	void OnBecameVisible() {
		for(int i = 0; i < m_moveBar.Length; i++){
			if(m_moveBar[i] != null){
				m_moveBar[i].enabled = true;
			}
		}
	}

	void OnBecameInvisible()
	{
		for (int i = 0; i < m_moveBar.Length; i++) {
			if (m_moveBar[i] != null) {
				m_moveBar[i].enabled = false;
			}
		}
	}
}
