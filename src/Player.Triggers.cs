/*
 * Reacts to the player touching trigger colliders, choosing the action by the collider's tag:
 * being swallowed by a flower, picking up a weapon, killing monsters and bosses, bouncing on
 * springs, saving a checkpoint, winning, taking damage, and respawning. OnTriggerEnter runs an
 * else-if chain, so one contact runs at most one branch, and branches are tested in the order
 * written. OnTriggerStay repeats only the flower branch, and OnTriggerExit handles only the death
 * line. The branches share the movement fields and the static flags s_bEaten, s_bPickUp and
 * s_nDir, and most of them end by calling SetPlayerState.
 */
using UnityEngine;

public partial class Player : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_EdibleFlower" && m_ePSState != ePlayerState.EATEN)
        {
            EdibleFlower edibleFlower = collider.transform.GetComponent<EdibleFlower>();
            if(edibleFlower.State == EdibleFlower.eEFState.ES_NORMAL)
            {
                edibleFlower.SetState(EdibleFlower.eEFState.ES_EAT);
                s_bEaten = true;                
                
                // A flower whose y rotation is between 179 and 181 degrees puts the player 1.8
                // units to its right, and any other rotation puts the player 1.8 units to its
                // left. For a flower at x = 10, y = 2 turned 180 degrees, the player moves to
                // (11.8, 2.5, 100), and ChangeDir is called if s_nDir was 1.
                if(collider.transform.localEulerAngles.y > 179.0f && collider.transform.localEulerAngles.y < 181.0f)
                {
                    m_tfSelf.position = new Vector3(collider.transform.position.x + 1.8f, collider.transform.position.y + 0.5f, 100.0f);
                    if(s_nDir == 1) ChangeDir();
                }
                else
                {
                    m_tfSelf.position = new Vector3(collider.transform.position.x - 1.8f, collider.transform.position.y + 0.5f, 100.0f);
                    if(s_nDir == -1) ChangeDir();
                }
                
                // The player stops moving, leaves any jump and drops the held weapon reference
                // before entering EATEN.
                m_fCurSpeed = 0.0f;
                m_fCurVerSpeed = 0.0f;
                if(m_bJumping) m_bJumping = false;
                
                if(m_tfWeapon != null) m_tfWeapon = null;
                
                // The time of the swallow, counted from level load.
                m_fEatenTime = Time.timeSinceLevelLoad;
                
                SetPlayerState(ePlayerState.EATEN);                
            }
        }
        else if(s_bPickUp == false && m_tfWeapon == null && m_ePSState != ePlayerState.THROW && m_ePSState != ePlayerState.EATEN && collider.tag == "tag_Weapon")
        {
            // A pickup needs no pickup already under way, no weapon held, and a state other than
            // THROW or EATEN. Only a weapon in WS_STAND is taken, and s_bPickUp is set before the
            // state changes.
            Weapon weapon = collider.transform.GetComponent<Weapon>();
            if(weapon.WeaponState == Weapon.eWeaponState.WS_STAND)
            {
                s_bPickUp = true;
                m_tfWeapon = collider.transform;
                SetPlayerState(ePlayerState.PICKUP);
            }
        }
        else if(collider.transform.tag == "tag_Item" && collider.transform.parent.tag == "tag_Item")
        {
            if(collider.transform != null && collider.transform.parent != null)
            {
                // Only an active parent is killed, so the item of a deactivated monster does
                // nothing.
                if(collider.transform.parent.gameObject.activeSelf == true)
                {
                    Monster monster = collider.transform.parent.GetComponent<Monster>();
                    monster.Die();
                }
            }
        }
        else if(collider.tag == "tag_Spring")
        {
            // The landing effect is moved to the spring's top surface, at its y plus half its y
            // scale. A spring at y = 2 with scale 1 puts the effect at 2.5. A jump attack uses its
            // own emitter.
            if(m_ePSState == ePlayerState.JUMP || m_ePSState == ePlayerState.CARRYJUMP || m_ePSState == ePlayerState.BOUNCE)
            {
                m_tfJumpDownAni7.position = new Vector3(m_tfJumpDownAni7.position.x, collider.transform.position.y + collider.transform.localScale.y * 0.5f, m_tfJumpDownAni7.position.z);
                m_tfJumpDownAni7.particleEmitter.Emit();
            }
            if(m_ePSState == ePlayerState.JUMPATK)
            {
                m_tfAtkDownAni7.position = new Vector3(m_tfAtkDownAni7.position.x, collider.transform.position.y + collider.transform.localScale.y * 0.5f, m_tfAtkDownAni7.position.z);
                m_tfAtkDownAni7.particleEmitter.Emit();
            }

            // The horizontal bounce follows the facing sign. The vertical bounce is scaled by
            // m_fCarryPower when the player is carrying something, so m_fBounceY 10 with a carry
            // power of 0.8 gives 8.
            if(s_nDir == 1) 
                m_fCurSpeed = m_fBounceX;
            else
                m_fCurSpeed = -m_fBounceX;
            
            m_fCurVerSpeed = m_fBounceY;
            if(m_ePSState == ePlayerState.CARRYJUMP) m_fCurVerSpeed *= m_fCarryPower;
            
            // m_bJumping is set so the bounce counts as airborne.
            m_bJumping = true;
            
            SetPlayerState(ePlayerState.BOUNCE);
        }
        else if(collider.tag == "tag_Point")
        {
            // The checkpoint keeps the player's own z, so a restored position stays at the
            // player's depth.
            if(m_vecPoint != collider.transform.position)
            {
                m_vecPoint = new Vector3(collider.transform.position.x, collider.transform.position.y, m_tfSelf.position.z);
            }
        }
        else if(collider.tag == "tag_Victory")
        {
            SetPlayerState(ePlayerState.WIN);
            m_fCurSpeed = 0.0f;
            // Horizontal velocity is cleared while the vertical part is kept, so a player who wins
            // in mid-air still falls.
            m_vecVelocity = new Vector3(0.0f, m_vecVelocity.y, 0.0f);
            m_fWinStartTime = Time.timeSinceLevelLoad;
            //Victory
        }
        else if(collider.tag == "tag_BossItem1")
        {
            // Each boss item kills the boss on its parent and sets the GameUI special-goods flag.
            // This happens only while that parent is active.
            if(collider.transform.parent.gameObject.activeSelf == true)
            {
                GameUI.s_bSpeGoods = true;
                Boss1 boss1 = collider.transform.parent.GetComponent<Boss1>();
                boss1.Die();
            }
        }
        else if(collider.tag == "tag_BossItem2")
        {
            if(collider.transform.parent.gameObject.activeSelf == true)
            {
                GameUI.s_bSpeGoods = true;
                Boss2 boss2 = collider.transform.parent.GetComponent<Boss2>();
                boss2.Die();
            }
        }
        else if(collider.tag == "tag_BossItem3")
        {
            if(collider.transform.parent.gameObject.activeSelf == true)
            {
                GameUI.s_bSpeGoods = true;
                Boss3 boss3 = collider.transform.parent.GetComponent<Boss3>();
                boss3.Die();
            }
        }
        else if(collider.tag == "tag_BossItem4")
        {
            if(collider.transform.parent.gameObject.activeSelf == true)
            {
                GameUI.s_bSpeGoods = true;
                Boss4 boss4 = collider.transform.parent.GetComponent<Boss4>();
                boss4.Die();
            }
        }
        else if(collider.tag == "tag_BossItem5")
        {
            if(collider.transform.parent.gameObject.activeSelf == true)
            {
                GameUI.s_bSpeGoods = true;
                Boss5 boss5 = collider.transform.parent.GetComponent<Boss5>();
                boss5.Die();
            }
        }
        else if(collider.tag == "tag_Shield")
        {
            // m_bFirstHurt lets only the first of these contacts take a life. Life is clamped at
            // 0, and Hurt runs only if life remains. At 3 lives the player drops to 2 and Hurt
            // runs. At 1 life the player drops to 0 and Hurt is not called.
            if(m_bFirstHurt == true && m_ePSState != ePlayerState.HURT && m_ePSState != ePlayerState.DIE && m_ePSState != ePlayerState.WIN)
            {
                m_bFirstHurt = false;
                GameUI.s_nLife--;
                if(GameUI.s_nLife < 0)
                    GameUI.s_nLife = 0;
                else if(GameUI.s_nLife > 0)
                    Hurt();
                
                GameUI.s_bLifeChange = true;
            }
        }
        else if(collider.tag == "tag_Jet")
        {
            // This is the same damage rule as the shield branch, including the shared m_bFirstHurt
            // guard.
            if(m_bFirstHurt == true && m_ePSState != ePlayerState.HURT && m_ePSState != ePlayerState.DIE && m_ePSState != ePlayerState.WIN)
            {
                m_bFirstHurt = false;
                GameUI.s_nLife--;
                if(GameUI.s_nLife < 0)
                    GameUI.s_nLife = 0;
                else if(GameUI.s_nLife > 0)
                    Hurt();
                
                GameUI.s_bLifeChange = true;
            }
        }
    }
    
    /// <summary>
    /// Repeats the swallow from OnTriggerEnter so a player already overlapping a flower is caught
    /// once the flower is back in ES_NORMAL or the player has left EATEN.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        // This body matches the flower branch of OnTriggerEnter line for line, so a change to one
        // must be made in the other.
        if(collider.tag == "tag_EdibleFlower" && m_ePSState != ePlayerState.EATEN)
        {
            EdibleFlower edibleFlower = collider.transform.GetComponent<EdibleFlower>();
            if(edibleFlower.State == EdibleFlower.eEFState.ES_NORMAL)
            {
                edibleFlower.SetState(EdibleFlower.eEFState.ES_EAT);
                s_bEaten = true;

                if (collider.transform.localEulerAngles.y > 179.0f && collider.transform.localEulerAngles.y < 181.0f)
                {
                    m_tfSelf.position = new Vector3(collider.transform.position.x + 1.8f, collider.transform.position.y + 0.5f, 100.0f);
                    if(s_nDir == 1) ChangeDir();
                }
                else
                {
                    m_tfSelf.position = new Vector3(collider.transform.position.x - 1.8f, collider.transform.position.y + 0.5f, 100.0f);
                    if(s_nDir == -1) ChangeDir();
                }
                
                m_fCurSpeed = 0.0f;
                m_fCurVerSpeed = 0.0f;
                if(m_bJumping) m_bJumping = false;
                
                if(m_tfWeapon != null) m_tfWeapon = null;
                
                m_fEatenTime = Time.timeSinceLevelLoad;
                
                SetPlayerState(ePlayerState.EATEN);
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // The respawn happens when the player leaves the death-line trigger, not when entering it.
        if (collider.tag == "tag_DeathLine")
        {
            Spawn();
        }
    }

}
