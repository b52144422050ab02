/*
 * Sets Boss3.s_bAtkPlayer when a tag_Player collider enters this trigger.
 */
using UnityEngine;

public class BossAtk3 : MonoBehaviour {

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player")
        {
            Boss3.s_bAtkPlayer = true;
        }
    }
}
