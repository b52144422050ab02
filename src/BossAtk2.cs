/*
 * Sets Boss2.s_bAtkPlayer when a tag_Player collider enters this trigger.
 */
using UnityEngine;

public class BossAtk2 : MonoBehaviour {

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player")
        {
            Boss2.s_bAtkPlayer = true;
        }
    }
}
