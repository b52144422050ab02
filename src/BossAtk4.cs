/*
 * On a tag_Player trigger entry, sets Boss4.s_bAtkPlayer, plays m_asAtk when sound is on, and
 * calls SmoothFollow.Jitter with true and a side flag.
 */
using UnityEngine;

public class BossAtk4 : MonoBehaviour {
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
            Boss4.s_bAtkPlayer = true;
            if (GameData.g_bSound)
            {
                m_asAtk.Play();
            }
            // Only world x is compared; a player exactly level with this object counts as the
            // right side and passes false.
            if (collider.transform.position.x < m_tfSelf.position.x)
            {
                SmoothFollow.Jitter(true, true);
            }
            else if (collider.transform.position.x >= m_tfSelf.position.x)
            {
                SmoothFollow.Jitter(true, false);
            }
        }
    }
}
