/*
 * Sets Boss5.s_bAtkPlayer when a tag_Player collider enters this trigger and calls
 * SmoothFollow.Jitter(true, x), where x is whether the player is left of this object; no sound
 * plays here.
 */
using UnityEngine;

public class BossAtk5 : MonoBehaviour {
    private Transform m_tfSelf;

    void Awake()
    {
        m_tfSelf = transform;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player")
        {
            if (!Boss5.s_bAtkPlayer)
            {
                Boss5.s_bAtkPlayer = true;
            }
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
