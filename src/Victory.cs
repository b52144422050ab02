/*
 * Hides an effect at start; when a tag_Player collider enters, detaches and shows the effect, then
 * deactivates itself.
 */
using UnityEngine;

public class Victory : MonoBehaviour {
	public Transform m_tfEffect;

	void Awake()
	{
		m_tfEffect.gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "tag_Player") {
			// The effect is unparented first because deactivating this object also deactivates its
			// children, which would hide the effect if it were still one.
			m_tfEffect.parent = null;
			m_tfEffect.localEulerAngles = new Vector3(270f, 0f, 0f);
			m_tfEffect.gameObject.SetActive(true);

			gameObject.SetActive(false);
		}
	}
}
