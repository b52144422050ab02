/*
 * Sets Collision once when a tag_Player object enters during Player.s_bJumpAtkDown, consuming that
 * flag; WeaponPoint reads and clears Collision.
 */
using UnityEngine;

public class WeaponZone : MonoBehaviour {
    private bool m_bCollision = false;
    public bool Collision
    {
        get { return m_bCollision; }
        set { m_bCollision = value; }
    }
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player" && Player.s_bJumpAtkDown && !m_bCollision)
        {
            m_bCollision = true;
            Player.s_bJumpAtkDown = false;
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "tag_Player" && m_bCollision)
        {
            // Leaving the trigger clears a hit that WeaponPoint has not consumed yet.
            m_bCollision = false;
        }
    }
}
