/*
 * On a tag_Player trigger entry, sets Boss1.s_bAtkPlayer, plays m_asAtk if GameData.g_bSound is
 * on, and calls SmoothFollow.Jitter(true, x) where x is whether the player lies left of this
 * object.
 */
using UnityEngine;

public class BossAtk1 : MonoBehaviour {
    private Transform m_tfSelf;
    public AudioSource m_asAtk;

    void Awake()
    {
        m_tfSelf = transform;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player")
        {
            Boss1.s_bAtkPlayer = true;
            if (GameData.g_bSound)
            {
                m_asAtk.Play();
            }
            if (collider.transform.position.x < m_tfSelf.position.x)
            {
                SmoothFollow.Jitter(true, true);
            }
            else if(collider.transform.position.x >= m_tfSelf.position.x)
            {
                SmoothFollow.Jitter(true, false);
            }
        }
    }
}
