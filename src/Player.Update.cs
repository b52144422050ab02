/*
 * Drives the player character once per frame as a state machine keyed on m_ePSState. Input arrives
 * in two ways. In touch mode (GameData.g_bVirtualDPad false), a touch that begins becomes the ray
 * m_rayTouch, which the state cases cast at tagged targets and then retire, together with the
 * m_btnLeftT, m_btnRightT, m_btnJumpLT and m_btnJumpRT buttons. Otherwise the m_btnLeft,
 * m_btnRight, m_btnAct and m_btnJump buttons are read. Each case turns its input into a horizontal
 * speed, a facing change or a new state. A shared tail then sets vertical speed by state, detects
 * falling and landing, carries the player with a moving bar, adds ice sliding and calls
 * CharacterController.Move, whose collision flags the next frame's checks read.
 */
using UnityEngine;

public partial class Player : MonoBehaviour
{
    /// <summary>
    /// Runs every frame. Several branches end the frame early with return: pause, boss point, the
    /// pause button in touch mode, a double-tap attack, and a bounce that reaches its apex. Those
    /// frames skip the move, the animation call and the z reset at the end.
    /// </summary>
    private void Update()
    {
        // While the game is paused or s_bBossPoint is set, no input, state change or movement is
        // processed, and the player stays where it is.
        if (GameUI.s_bPause || s_bBossPoint)
            return;

        // In touch mode a click on the pause button consumes the whole frame. The flag is not
        // cleared here, so the skip lasts as long as the button reports Click.
        if (GameData.g_bVirtualDPad == false && m_btnPause.Click)
            return;

        //The player has been beaten
        if (GameUI.s_bGameOver == true && m_ePSState != ePlayerState.DIE)
        {
            // Game over forces DIE once. The state guard stops SetPlayerState being called again
            // on every later frame while s_bGameOver stays true.
            SetPlayerState(ePlayerState.DIE);
        }

        if (s_bJumpAtkDown)
        {
            // s_bJumpAtkDown lapses ten maximum frame steps after m_fJumpAtkDownTime: with
            // Time.maximumDeltaTime at 0.1, the flag clears once 1 second has passed. WALK and
            // JUMP also clear it earlier when the player moves.
            if (Time.timeSinceLevelLoad - m_fJumpAtkDownTime >= Time.maximumDeltaTime * 10.0f)
            {
                s_bJumpAtkDown = false;
            }
        }

        if (m_ePSState == ePlayerState.CARRY || m_ePSState == ePlayerState.CARRYWALK || m_ePSState == ePlayerState.CARRYJUMP)
        {
            // Swipe-to-throw while carrying checks only frames with one or two touches; three or
            // more touches are ignored here. It runs before the state switch, so a throw started
            // here is handled by the THROW case in the same frame.
            if (Input.touchCount == 1 || Input.touchCount == 2)
            {
                for (int nLoop = 0; nLoop < Input.touchCount; nLoop++)
                {
                    Touch touch = Input.GetTouch(nLoop);
                    // deltaPosition is how far the touch moved in screen pixels since the last
                    // frame, so a resting touch reports a small or zero delta and rarely passes
                    // the threshold.
                    if (touch.phase == TouchPhase.Moved || Input.GetTouch(nLoop).phase == TouchPhase.Stationary)
                    {
                        // m_vecThrowDir is overwritten by every moving or resting touch, whether
                        // or not it passes the threshold, so it holds the last checked touch's
                        // delta when no throw happens.
                        m_vecThrowDir = Input.GetTouch(nLoop).deltaPosition;
                        // A throw needs either axis to exceed the matching component of
                        // m_vecThrowPower. With m_vecThrowPower at (20, 20), a delta of (25, 3)
                        // throws and (10, 10) does not.
                        if (Mathf.Abs(m_vecThrowDir.x) > m_vecThrowPower.x || Mathf.Abs(m_vecThrowDir.y) > m_vecThrowPower.y)
                        {
                            s_bThrow = true;

                            if (m_tfWeapon != null)
                            {
                                // Dropping the weapon reference before entering THROW stops the
                                // end of this frame from placing the weapon beside the player. It
                                // also makes HURT and BOUNCE treat the player as empty-handed.
                                m_tfWeapon = null;
                            }

                            SetPlayerState(ePlayerState.THROW);
                            // Only the first touch that passes the threshold is used.
                            break;
                        }
                    }
                }
            }
        }

        if (GameData.g_bVirtualDPad == false)
        {
            // Double-tap attack applies only to STAND, IDLE and WALK with one or two touches. On
            // success the return ends the frame before the state switch, so ATTACK's own code
            // first runs next frame and the player does not move this frame.
            if ((m_ePSState == ePlayerState.STAND || m_ePSState == ePlayerState.IDLE || m_ePSState == ePlayerState.WALK) && (Input.touchCount == 1 || Input.touchCount == 2))
            {
                //Player double tap to attack
                for (int nLoop = 0; nLoop < Input.touchCount; nLoop++)
                {
                    Touch touch = Input.GetTouch(nLoop);

                    // Unity touch coordinates start at the bottom edge, so this keeps taps in the
                    // lower half of the screen. On a 640 pixel tall screen a tap at y 200 counts
                    // and one at y 400 does not.
                    if(touch.position.y < Screen.height*0.5f)
                    {
                        // tapCount counts quick successive taps at one spot. A double tap attacks
                        // only while neither m_bJumping nor m_bJumpAtk is set.
                        if (Input.GetTouch(nLoop).tapCount == 2 && m_bJumping == false && m_bJumpAtk == false)
                        {
                            SetPlayerState(ePlayerState.ATTACK);
                            return;
                        }
                    }
                }
            }

            //Player touch to move
            if (Input.touchCount == 1 || Input.touchCount == 2)
            {
                // Only a touch in its Began phase sets a new ray, so holding a finger down does
                // not retarget every frame. The ray stays in m_rayTouch, and the state cases below
                // cast it again each frame until one of them acts on a hit and retires it.
                for (int nLoop = 0; nLoop < Input.touchCount; nLoop++)
                {
                    Touch touch = Input.GetTouch(nLoop);

                    if (touch.phase == TouchPhase.Began)
                    {
                        //Player point
                        m_fPointX = Input.GetTouch(nLoop).position.x;
                        // m_fPointX keeps the touch's screen x for the jump-speed formulas of the
                        // jump buttons, which compare it against the screen centre.
                        m_vecTouchPos = new Vector3(m_fPointX, Input.GetTouch(nLoop).position.y, 0);

                        // Dividing by the screen size converts pixels to viewport coordinates in
                        // 0..1: a touch at (480, 320) on a 960x640 screen becomes (0.5, 0.5), the
                        // screen centre.
                        m_rayTouch = m_cameraMain.ViewportPointToRay(new Vector3(m_vecTouchPos.x / Screen.width, m_vecTouchPos.y / Screen.height, 0));
                        // The cast reaches 50 units and only hits layers in m_lmTouch. The break
                        // keeps the first touch that hits something; if no began touch hits,
                        // m_rayTouch holds the ray of the last began touch.
                        if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                        {
                            break;
                        }
                    }
                }
            }
        }

        // A pending counter-throw flag turns the player around exactly once. It is cleared before
        // the switch, so the state cases already see the new facing.
        if (s_bThrowCounter)
        {
            s_bThrowCounter = false;
            ChangeDir();
        }

        // Each case reads this frame's input for the current state. A break inside a nested if
        // leaves the whole switch, not just the if, so the input checks after it are skipped for
        // this frame while the vertical speed and movement code below still runs.
        switch (m_ePSState)
        {
            case ePlayerState.STAND:
                // Standing and idle states turn the tail particle trail off. ATTACK is the only
                // case that turns it on unconditionally; the walking states switch it by speed.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                // After m_fIdleTime seconds since m_fIdleStartTime the player switches to IDLE,
                // and the break skips input for that one frame.
                if (Time.timeSinceLevelLoad - m_fIdleStartTime > m_fIdleTime)
                {
                    SetPlayerState(ePlayerState.IDLE);
                    break;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    // The touch ray from the Began phase is cast again here every frame in this
                    // state. After any hit, m_vecTouchPos is moved far off screen whatever the
                    // hit's tag.
                    if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                    {
                        m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                        // Boxes, monsters and the five boss tags are attack targets for an
                        // empty-handed player on the ground.
                        if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Boss1" || m_rhHit.transform.tag == "tag_Boss2" ||
                            m_rhHit.transform.tag == "tag_Boss3" || m_rhHit.transform.tag == "tag_Boss4" || m_rhHit.transform.tag == "tag_Boss5")
                        {
                            // The touch marker goes to the hit object's x and y at z -4.9. If it
                            // is already showing, its animation restarts through Init instead of
                            // being activated again.
                            m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                            if (m_tfTouchTarget.gameObject.activeSelf == true)
                            {
                                m_faTouchAni.Init();
                            }
                            else
                            {
                                m_tfTouchTarget.gameObject.SetActive(true);
                            }

                            // When m_bJumpAtk is set, the tap turns into a jump attack without
                            // changing facing. Otherwise the player first turns toward the target
                            // and then starts a ground attack; s_nDir 1 faces +x and -1 faces -x,
                            // as the move vector below shows.
                            if (m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                            }
                            else
                            {
                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.ATTACK);
                            }

                            // Zeroing the direction retires this touch. Without it, the same ray
                            // would be cast again next frame and restart the attack and marker.
                            m_rayTouch.direction = new Vector3(0, 0, 0);
                            break;
                        }
                        else if (m_rhHit.transform.tag == "tag_Weapon")
                        {
                            // WeaponState is read without a null check, so every tag_Weapon object
                            // the ray can hit is expected to carry a Weapon component.
                            Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                            // An idle weapon is jumped at. The forward speed is the horizontal gap
                            // capped at m_fWalkSpeed: with a walk speed of 5, a weapon 2 units
                            // away gives 2 and one 8 units away gives 5. m_bJumpAtkTouch makes the
                            // JUMP case turn this into a jump attack once the player starts
                            // falling.
                            if (weapon.WeaponState == Weapon.eWeaponState.WS_IDLE)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if (GameData.g_bSound == true)
                                {
                                    m_asJump.Play();
                                }

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                m_fCurSpeed = Mathf.Min(m_fWalkSpeed, Mathf.Abs(weapon.transform.position.x - m_tfSelf.position.x));
                                m_bJumpAtkTouch = true;
                                SetPlayerState(ePlayerState.JUMP);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                            else if (m_rhHit.transform.tag == "tag_Weapon" && (weapon.WeaponState == Weapon.eWeaponState.WS_STAND &&
                                weapon.transform.position.y < m_tfSelf.position.y))
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                m_bAutoMove = true;

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.WALK);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }
                    }

                    // In touch mode the held left and right buttons only switch to WALK here. The
                    // walking itself happens in the WALK case from the next frame.
                    if(m_btnLeftT.Click == true || m_btnRightT.Click == true)
                    {
                        SetPlayerState(ePlayerState.WALK);
                    }
                    else if (m_btnJumpLT.Click == true)
                    {
                        // Jump button clicks are one-shot: the flag is cleared as soon as it is
                        // handled, so the jump is not repeated next frame.
                        m_btnJumpLT.Click = false;

                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        // For the left jump button the player turns only if it faces right and the
                        // touch lay left of the screen centre.
                        if(s_nDir == 1 && m_fPointX < Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        // Jump speed grows with the touch's distance from the screen centre at 50
                        // scaled pixels per unit, capped at m_fWalkSpeed. With a 960 pixel wide
                        // screen, SCREEN_RATIO.x of 1 and m_fPointX 330, (480 - 330) / 50 gives 3.
                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (Screen.width * 0.5f - m_fPointX) / (50.0f * GameData.SCREEN_RATIO.x));
                        SetPlayerState(ePlayerState.JUMP);
                    }
                    else if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (s_nDir == -1 && m_fPointX > Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        // This mirrors the left jump with the distance measured right of centre,
                        // so m_fPointX 630 on a 960 wide screen also gives 3 before the
                        // m_fWalkSpeed cap.
                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (m_fPointX - Screen.width * 0.5f) / (50.0f * GameData.SCREEN_RATIO.x));
                        SetPlayerState(ePlayerState.JUMP);
                    }
                }
                else
                {
                    // D-pad mode reads the on-screen buttons instead of the touch ray, and there
                    // is no touch retargeting in this branch.
                    if (m_btnLeft.Click == true || m_btnRight.Click == true)
                    {
                        SetPlayerState(ePlayerState.WALK);
                    }
                    else if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                        // The action button starts a ground attack only when the player is neither
                        // jumping nor jump-attacking; otherwise it becomes a jump attack.
                        if (m_bJumping == false && m_bJumpAtk == false)
                        {
                            SetPlayerState(ePlayerState.ATTACK);
                        }
                        else
                        {
                            SetPlayerState(ePlayerState.JUMPATK);
                        }
                    }
                    else if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        // A D-pad jump from standing goes straight up because the speed is zeroed,
                        // whereas the touch jump buttons derive the speed from m_fPointX.
                        m_fCurSpeed = 0;
                        SetPlayerState(ePlayerState.JUMP);
                    }
                }
                break;

            case ePlayerState.IDLE:
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                // IDLE lasts from m_fIdleTime to m_fIdleTime + m_fIdlingTime seconds after
                // m_fIdleStartTime: with 5 and 3, from second 5 to second 8, after which
                // SetStateStand is called.
                if (Time.timeSinceLevelLoad - m_fIdleStartTime > m_fIdleTime + m_fIdlingTime)
                {
                    SetStateStand();
                    break;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    // The touch handling below matches STAND's: attack targets, idle weapons to
                    // jump at and standing weapons to walk to, each retiring the ray once handled.
                    if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                    {
                        m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                        if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Boss1" || m_rhHit.transform.tag == "tag_Boss2" ||
                            m_rhHit.transform.tag == "tag_Boss3" || m_rhHit.transform.tag == "tag_Boss4" || m_rhHit.transform.tag == "tag_Boss5")
                        {
                            m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                            if (m_tfTouchTarget.gameObject.activeSelf == true)
                            {
                                m_faTouchAni.Init();
                            }
                            else
                            {
                                m_tfTouchTarget.gameObject.SetActive(true);
                            }

                            if (m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                            }
                            else
                            {
                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.ATTACK);
                            }

                            m_rayTouch.direction = new Vector3(0, 0, 0);
                            break;
                        }
                        else if (m_rhHit.transform.tag == "tag_Weapon")
                        {
                            Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                            if (weapon.WeaponState == Weapon.eWeaponState.WS_IDLE)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if (GameData.g_bSound == true)
                                {
                                    m_asJump.Play();
                                }

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                m_fCurSpeed = Mathf.Min(m_fWalkSpeed, Mathf.Abs(weapon.transform.position.x - m_tfSelf.position.x));
                                m_bJumpAtkTouch = true;
                                SetPlayerState(ePlayerState.JUMP);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                            else if (weapon.WeaponState == Weapon.eWeaponState.WS_STAND && weapon.transform.position.y < m_tfSelf.position.y)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                m_bAutoMove = true;

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.WALK);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }
                    }

                    // Button handling also matches STAND; only the timer above differs between the
                    // two states.
                    if (m_btnLeftT.Click == true || m_btnRightT.Click == true)
                    {
                        SetPlayerState(ePlayerState.WALK);
                    }
                    else if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (s_nDir == 1 && m_fPointX < Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (Screen.width * 0.5f - m_fPointX) / (50.0f * GameData.SCREEN_RATIO.x));
                        SetPlayerState(ePlayerState.JUMP);
                    }
                    else if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (s_nDir == -1 && m_fPointX > Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (m_fPointX - Screen.width * 0.5f) / (50.0f * GameData.SCREEN_RATIO.x));
                        SetPlayerState(ePlayerState.JUMP);
                    }
                }
                else
                {
                    if (m_btnLeft.Click == true || m_btnRight.Click == true)
                    {
                        SetPlayerState(ePlayerState.WALK);
                    }
                    else if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                        if (m_bJumping == false && m_bJumpAtk == false)
                        {
                            SetPlayerState(ePlayerState.ATTACK);
                        }
                        else
                        {
                            SetPlayerState(ePlayerState.JUMPATK);
                        }
                    }
                    else if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }
                        m_fCurSpeed = 0;
                        SetPlayerState(ePlayerState.JUMP);
                    }
                }
                break;

            case ePlayerState.WALK:
            {
                // bWalking records whether the player is driven this frame. Auto-move toward a
                // weapon counts as driving even with no button held.
                bool bWalking = false;
                if (m_bAutoMove == true)
                {
                    bWalking = true;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    // WALK retargets from a touch as STAND does. A hit on an attack target or an
                    // idle weapon leaves WALK at once, and the break skips the walking code below.
                    if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                    {
                        m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                        if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Boss1" || m_rhHit.transform.tag == "tag_Boss2" ||
                            m_rhHit.transform.tag == "tag_Boss3" || m_rhHit.transform.tag == "tag_Boss4" || m_rhHit.transform.tag == "tag_Boss5")
                        {
                            m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                            if (m_tfTouchTarget.gameObject.activeSelf == true)
                            {
                                m_faTouchAni.Init();
                            }
                            else
                            {
                                m_tfTouchTarget.gameObject.SetActive(true);
                            }

                            if (m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                            }
                            else
                            {
                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.ATTACK);
                            }

                            m_rayTouch.direction = new Vector3(0, 0, 0);
                            break;
                        }
                        else if (m_rhHit.transform.tag == "tag_Weapon")
                        {
                            Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                            if (weapon.WeaponState == Weapon.eWeaponState.WS_IDLE)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if (GameData.g_bSound == true)
                                {
                                    m_asJump.Play();
                                }

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                m_fCurSpeed = Mathf.Min(m_fWalkSpeed, Mathf.Abs(weapon.transform.position.x - m_tfSelf.position.x));
                                m_bJumpAtkTouch = true;
                                // Jumping at an idle weapon from WALK replaces the walking speed
                                // with the gap to the weapon, capped at m_fWalkSpeed.
                                SetPlayerState(ePlayerState.JUMP);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                            else if (weapon.WeaponState == Weapon.eWeaponState.WS_STAND && weapon.transform.position.y < m_tfSelf.position.y)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                // A standing weapon touched while already walking re-arms
                                // auto-move and refreshes facing toward the new weapon.
                                m_bAutoMove = true;

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.WALK);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }
                    }

                    // Pressing against the current facing cancels auto-move: with s_nDir 1 (facing
                    // right) the left button clears it. Pressing the same way keeps it set.
                    if (m_btnLeftT.Click == true)
                    {
                        if (s_nDir == 1 && m_bAutoMove == true)
                        {
                            m_bAutoMove = false;
                        }
                        Walk(-1);
                        bWalking = true;
                    }
                    else if (m_btnRightT.Click == true)
                    {
                        if (s_nDir == -1 && m_bAutoMove == true)
                        {
                            m_bAutoMove = false;
                        }
                        Walk(1);
                        bWalking = true;
                    }

                    // A jump cancels auto-move. If it stayed set, the WALK state entered on
                    // landing would count as walking and keep the player moving toward the old
                    // weapon.
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;

                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (m_bAutoMove == true)
                        {
                            m_bAutoMove = false;
                        }

                        if (s_nDir == 1 && m_fPointX < Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (Screen.width * 0.5f - m_fPointX) / (50.0f * GameData.SCREEN_RATIO.x));
                        SetPlayerState(ePlayerState.JUMP);
                        // This break leaves the switch before the walking bookkeeping below, so
                        // UpdateSmoothedSpeed and the footstep sound are skipped this frame.
                        break;
                    }
                    else if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (m_bAutoMove == true)
                        {
                            m_bAutoMove = false;
                        }

                        if (s_nDir == -1 && m_fPointX > Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (m_fPointX - Screen.width * 0.5f) / (50.0f * GameData.SCREEN_RATIO.x));
                        SetPlayerState(ePlayerState.JUMP);
                        break;
                    }
                }
                else
                {
                    // D-pad walking uses the same Walk calls but has no auto-move handling.
                    if (m_btnLeft.Click == true)
                    {
                        Walk(-1);
                        bWalking = true;
                    }
                    else if (m_btnRight.Click == true)
                    {
                        Walk(1);
                        bWalking = true;
                    }

                    // In D-pad mode the action button can interrupt walking. With a jump flag set
                    // it becomes a jump attack instead of a ground attack.
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                        if (m_bJumping == false && m_bJumpAtk == false)
                        {
                            SetPlayerState(ePlayerState.ATTACK);
                        }
                        else
                        {
                            SetPlayerState(ePlayerState.JUMPATK);
                        }
                        break;
                    }

                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }
                        // Unlike STAND, a jump from WALK keeps the current m_fCurSpeed, so the
                        // player carries its walking speed into the jump.
                        SetPlayerState(ePlayerState.JUMP);
                        break;
                    }
                }

                // With no drive this frame, the player stands once m_fCurSpeed drops below 0.01
                // and the tail trail goes out below 1. Between those values it keeps coasting.
                if(bWalking == false)
                {
                    if (m_fCurSpeed < 0.01f)
                    {
                        SetStateStand();
                    }
                    else if (m_fCurSpeed < 1.0f)
                    {
                        if(m_tfTail.particleEmitter.emit == true)
                        {
                            m_tfTail.particleEmitter.emit = false;
                        }
                    }
                }
                else
                {
                    // The trail turns on above speed 1. It turns off only when the flags from the
                    // last move equal side plus below exactly, meaning pressed into a wall on the
                    // ground, and speed is under 1; any other flag combination leaves it alone.
                    if (m_tfTail.particleEmitter.emit == false && m_fCurSpeed > 1.0f)
                    {
                        m_tfTail.particleEmitter.emit = true;
                    }
                    else if(m_tfTail.particleEmitter.emit == true && m_cfCollision == (CollisionFlags.CollidedSides | CollisionFlags.CollidedBelow))
                    {
                        if(m_fCurSpeed < 1.0f)
                        {
                            m_tfTail.particleEmitter.emit = false;
                        }
                    }

                    // Walking clears the jump-attack-down flag early instead of waiting for the
                    // timeout at the top of Update.
                    if(s_bJumpAtkDown == true)
                    {
                        s_bJumpAtkDown = false;
                    }
                }

                // On ice, letting go after walking starts a slide. While m_bWalkOnIce stays set,
                // m_fCurSpeedOnIce is reset to m_fMaxSpeedOnIce each such frame and its decay
                // timer restarts. Being pressed against a wall on the ground ends the slide and
                // clears m_bWalkOnIce. Because the reset repeats while WALK lasts, the slide only
                // decays once the state changes.
                if (m_bOnIce == true && bWalking == false && m_bWalkOnIce == true)
                {
                    if (m_cfCollision == (CollisionFlags.CollidedSides | CollisionFlags.CollidedBelow))
                    {
                        m_fCurSpeedOnIce = 0.0f;
                        m_bWalkOnIce = false;
                    }
                    else
                    {
                        m_fCurSpeedOnIce = m_fMaxSpeedOnIce;
                        m_fStartTimeOnIce = Time.timeSinceLevelLoad;
                    }
                }
                else
                {
                    // While still walking on ice, any leftover slide speed is dropped, so the
                    // slide only adds motion after the player stops driving.
                    if (m_bOnIce == true)
                    {
                        if (bWalking == true)
                        {
                            if (m_fCurSpeedOnIce > 0.0f)
                            {
                                m_fCurSpeedOnIce = 0.0f;
                            }
                        }
                    }
                }

                // UpdateSmoothedSpeed receives whether the player drove this frame and the top
                // speed for this state; the carrying and attack states pass their own limits.
                UpdateSmoothedSpeed(bWalking, m_fWalkSpeed);

                // The footstep sound starts only if it is not already playing. Below speed 1 it
                // starts through the ulong overload of AudioSource.Play, which delays playback by
                // that many samples.
                if (m_asWalk.isPlaying == false && GameData.g_bSound == true)
                {
                    if(m_fCurSpeed > 1.0f)
                    {
                        m_asWalk.Play();
                    }
                    else if(m_fCurSpeed > 0.0f && m_fCurSpeed <= 1.0f)
                    {
                        m_asWalk.Play(8820);
                    }
                }
                break;
            }

            case ePlayerState.JUMP:
                // JUMP keeps the trail off, handles touch retargeting and steers horizontally. The
                // vertical arc itself is computed after the switch.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                // isWalking marks steering input this frame and decides the speed floor at the end
                // of the case.
                bool isWalking = false;
                if (GameData.g_bVirtualDPad == false)
                {
                    if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                    {
                        m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                        if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Boss1" || m_rhHit.transform.tag == "tag_Boss2" ||
                            m_rhHit.transform.tag == "tag_Boss3" || m_rhHit.transform.tag == "tag_Boss4" || m_rhHit.transform.tag == "tag_Boss5")
                        {
                            m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                            if (m_tfTouchTarget.gameObject.activeSelf == true)
                            {
                                m_faTouchAni.Init();
                            }
                            else
                            {
                                m_tfTouchTarget.gameObject.SetActive(true);
                            }

                            // A target touched in the air always becomes a jump attack toward it,
                            // with m_bJumpAtkMove set. The player faces the target, and the speed
                            // is the horizontal gap capped at m_fWalkSpeed. Unlike the ground
                            // states, m_bJumpAtk is not consulted.
                            if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) ||
                                (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                            {
                                ChangeDir();
                            }

                            m_fCurSpeed = Mathf.Min(m_fWalkSpeed, Mathf.Abs(m_rhHit.transform.position.x - m_tfSelf.position.x));
                            m_bJumpAtkMove = true;
                            SetPlayerState(ePlayerState.JUMPATK);

                            m_rayTouch.direction = new Vector3(0, 0, 0);
                            break;
                        }
                        else if (m_rhHit.transform.tag == "tag_Weapon")
                        {
                            Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                            if (weapon.WeaponState == Weapon.eWeaponState.WS_IDLE)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                // An idle weapon touched mid-air sets both m_bJumpAtkMove and
                                // m_bJumpAtkTouch before the jump attack starts.
                                m_fCurSpeed = Mathf.Min(m_fWalkSpeed, Mathf.Abs(weapon.transform.position.x - m_tfSelf.position.x));
                                m_bJumpAtkMove = true;
                                m_bJumpAtkTouch = true;
                                SetPlayerState(ePlayerState.JUMPATK);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                            else if (weapon.WeaponState == Weapon.eWeaponState.WS_STAND && weapon.transform.position.y < m_tfSelf.position.y)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                // A standing weapon below only arms auto-move and turns the
                                // player; the state stays JUMP.
                                m_bAutoMove = true;

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }
                    }
                    // While auto-move is set, the rest of the case is skipped every frame. That
                    // includes the queued jump attack, steering and the speed floor, so the player
                    // keeps its current horizontal speed.
                    if (m_bAutoMove == true)
                        break;

                    // A jump started at an idle weapon turns into a jump attack at the top of the
                    // arc, on the first frame the vertical speed is negative. m_bJumpAtkTouch is
                    // cleared so this fires once.
                    if (m_bJumpAtkTouch == true && m_fCurVerSpeed < 0.0f)
                    {
                        m_bJumpAtkTouch = false;
                        SetPlayerState(ePlayerState.JUMPATK);
                        break;
                    }

                    // A held direction button in the air first turns the player to face that way.
                    // If m_bJumping or m_bJumpAtk is set, this becomes a jump attack; otherwise
                    // JumpWalk steers.
                    if (m_btnLeftT.Click == true)
                    {
                        if (s_nDir == 1)
                        {
                            ChangeDir();
                        }
                        if(m_bJumping == true || m_bJumpAtk == true)
                        {
                            SetPlayerState(ePlayerState.JUMPATK);
                            break;
                        }
                        else
                        {
                            JumpWalk(-1);
                            isWalking = true;
                        }
                    }
                    else if (m_btnRightT.Click == true)
                    {
                        if (s_nDir == -1)
                        {
                            ChangeDir();
                        }
                        if(m_bJumping == true || m_bJumpAtk == true)
                        {
                            SetPlayerState(ePlayerState.JUMPATK);
                            break;
                        }
                        else
                        {
                            JumpWalk(1);
                            isWalking = true;
                        }
                    }

                    // Jump buttons pressed in the air do not jump again. They are used up as a
                    // steer in that direction, without the facing change the held buttons make.
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                        JumpWalk(-1);
                        isWalking = true;
                    }
                    else if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                        JumpWalk(1);
                        isWalking = true;
                    }
                }
                else
                {
                    if (m_btnLeft.Click == true)
                    {
                        JumpWalk(-1);
                        isWalking = true;
                    }
                    else if (m_btnRight.Click == true)
                    {
                        JumpWalk(1);
                        isWalking = true;
                    }

                    // In D-pad mode the action button in the air becomes a jump attack only when a
                    // jump flag is set; otherwise the click is just used up. A second jump press
                    // is discarded.
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                        if (m_bJumping == true || m_bJumpAtk == true)
                        {
                            SetPlayerState(ePlayerState.JUMPATK);
                            break;
                        }
                    }

                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                // Speeds of 1 or more are kept. Below that, Lerp(0, t, t) with t of 0 or 1 gives 0
                // or 1, so the speed becomes 0 without steering or m_fMaxJumpWalkSpeed with it. A
                // slow jump snaps to full air speed once steered, and an unsteered one stops
                // drifting.
                if (Mathf.Abs(m_fCurSpeed) < 1.0f)
                {
                    float fInterp = (isWalking == false) ? 0.0f : 1.0f;
                    m_fCurSpeed = Mathf.Lerp(0, fInterp, fInterp);
                    m_fCurSpeed *= m_fMaxJumpWalkSpeed;
                }

                // Steering in the air clears the jump-attack-down flag, as walking does.
                if (isWalking == true)
                {
                    if(s_bJumpAtkDown == true)
                    {
                        s_bJumpAtkDown = false;
                    }
                }
                break;

            case ePlayerState.ATTACK:
                // ATTACK dashes forward with the trail on until m_fMaxAtkDistance is covered, then
                // hands over to RENEW.
                if (m_tfTail.particleEmitter.emit == false)
                {
                    m_tfTail.particleEmitter.emit = true;
                }

                // m_bAtkWalking is cleared at the start of every ATTACK frame, so the distance
                // check at the end sees it true only if a call in between sets it again this
                // frame.
                if (m_bAtkWalking == true)
                {
                    m_bAtkWalking = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    // A touched target during an attack turns the player toward it and calls
                    // SetPlayerState(ATTACK) again, or JUMPATK when m_bJumpAtk is set.
                    if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                    {
                        m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                        if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Boss1" || m_rhHit.transform.tag == "tag_Boss2" ||
                            m_rhHit.transform.tag == "tag_Boss3" || m_rhHit.transform.tag == "tag_Boss4" || m_rhHit.transform.tag == "tag_Boss5")
                        {
                            m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                            if (m_tfTouchTarget.gameObject.activeSelf == true)
                            {
                                m_faTouchAni.Init();
                            }
                            else
                            {
                                m_tfTouchTarget.gameObject.SetActive(true);
                            }

                            if (m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                            }
                            else
                            {
                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.ATTACK);
                            }

                            m_rayTouch.direction = new Vector3(0, 0, 0);
                            break;
                        }
                        else if (m_rhHit.transform.tag == "tag_Weapon")
                        {
                            Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                            if (weapon.WeaponState == Weapon.eWeaponState.WS_IDLE)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if (GameData.g_bSound == true)
                                {
                                    m_asJump.Play();
                                }

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                // The jump speed is again the gap to the weapon capped at
                                // m_fWalkSpeed.
                                m_fCurSpeed = Mathf.Min(m_fWalkSpeed, Mathf.Abs(weapon.transform.position.x - m_tfSelf.position.x));

                                // A jump out of an attack starts the super-jump particle effect
                                // unless it is already emitting. Its local z becomes s_nDir *
                                // 0.001, so +0.001 facing right and -0.001 facing left, and its
                                // texture is swapped to match the facing.
                                if (m_tfSuperJump.particleSystem.enableEmission == false)
                                {
                                    m_tfSuperJump.localPosition = new Vector3(m_tfSuperJump.localPosition.x, m_tfSuperJump.localPosition.y, s_nDir * 0.001f);

                                    if (s_nDir == 1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpLeft)
                                    {
                                        m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpRight;
                                    }
                                    else if (s_nDir == -1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpRight)
                                    {
                                        m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpLeft;
                                    }

                                    m_tfSuperJump.particleSystem.enableEmission = true;
                                }

                                // As in the ground states, m_bJumpAtkTouch queues the jump attack
                                // for the top of the arc.
                                m_bJumpAtkTouch = true;
                                SetPlayerState(ePlayerState.JUMP);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                            else if (weapon.WeaponState == Weapon.eWeaponState.WS_STAND && weapon.transform.position.y < m_tfSelf.position.y)
                            {
                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                m_bAutoMove = true;

                                if ((s_nDir == 1 && weapon.transform.position.x < m_tfSelf.position.x) ||
                                    (s_nDir == -1 && weapon.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                SetPlayerState(ePlayerState.WALK);

                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }
                    }

                    // Direction buttons during an attack call AtkWalk instead of ending the
                    // attack.
                    if (m_btnLeftT.Click == true)
                    {
                        AtkWalk(-1);
                    }
                    else if (m_btnRightT.Click == true)
                    {
                        AtkWalk(1);
                    }

                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (s_nDir == 1 && m_fPointX < Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        // Touch jumps out of an attack use the same centre-distance speed as STAND
                        // and add the super-jump effect.
                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (Screen.width * 0.5f - m_fPointX) / (50.0f * GameData.SCREEN_RATIO.x));

                        if (m_tfSuperJump.particleSystem.enableEmission == false)
                        {
                            m_tfSuperJump.localPosition = new Vector3(m_tfSuperJump.localPosition.x, m_tfSuperJump.localPosition.y, s_nDir * 0.001f);

                            if (s_nDir == 1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpLeft)
                            {
                                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpRight;
                            }
                            else if (s_nDir == -1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpRight)
                            {
                                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpLeft;
                            }

                            m_tfSuperJump.particleSystem.enableEmission = true;
                        }

                        SetPlayerState(ePlayerState.JUMP);
                        break;
                    }
                    else if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (s_nDir == -1 && m_fPointX > Screen.width * 0.5f)
                        {
                            ChangeDir();
                        }

                        m_fCurSpeed = Mathf.Min(m_fWalkSpeed, (m_fPointX - Screen.width * 0.5f) / (50.0f * GameData.SCREEN_RATIO.x));

                        if (m_tfSuperJump.particleSystem.enableEmission == false)
                        {
                            m_tfSuperJump.localPosition = new Vector3(m_tfSuperJump.localPosition.x, m_tfSuperJump.localPosition.y, s_nDir * 0.001f);

                            if (s_nDir == 1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpLeft)
                            {
                                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpRight;
                            }
                            else if (s_nDir == -1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpRight)
                            {
                                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpLeft;
                            }

                            m_tfSuperJump.particleSystem.enableEmission = true;
                        }

                        SetPlayerState(ePlayerState.JUMP);
                        break;
                    }
                }
                else
                {
                    if (m_btnLeft.Click == true)
                    {
                        AtkWalk(-1);
                    }
                    else if (m_btnRight.Click == true)
                    {
                        AtkWalk(1);
                    }

                    // In D-pad mode a further action press during an attack is discarded, not
                    // queued.
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }

                    // A D-pad jump out of an attack keeps the current m_fCurSpeed, unlike the
                    // zeroed jump from STAND.
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;

                        if (GameData.g_bSound == true)
                        {
                            m_asJump.Play();
                        }

                        if (m_tfSuperJump.particleSystem.enableEmission == false)
                        {
                            m_tfSuperJump.localPosition = new Vector3(m_tfSuperJump.localPosition.x, m_tfSuperJump.localPosition.y, s_nDir * 0.001f);

                            if (s_nDir == 1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpLeft)
                            {
                                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpRight;
                            }
                            else if (s_nDir == -1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpRight)
                            {
                                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpLeft;
                            }

                            m_tfSuperJump.particleSystem.enableEmission = true;
                        }

                        SetPlayerState(ePlayerState.JUMP);
                        break;
                    }
                }

                // The attack always counts as driven at m_fMaxAtkSpeed, and the footstep sound
                // starts with no delay.
                UpdateSmoothedSpeed(true, m_fMaxAtkSpeed);
                if (m_asWalk.isPlaying == false && GameData.g_bSound == true)
                {
                    m_asWalk.Play();
                }

                // The dash length integrates m_fMaxAtkSpeed, not the smoothed m_fCurSpeed. With
                // m_fMaxAtkSpeed 10 and m_fMaxAtkDistance 3, RENEW follows after about 0.3 seconds
                // of frames, whatever the actual movement.
                m_fCurAtkDistance += m_fMaxAtkSpeed * Time.deltaTime;
                if (m_bAtkWalking == false)
                {
                    if (m_fCurAtkDistance >= m_fMaxAtkDistance)
                    {
                        SetPlayerState(ePlayerState.RENEW);
                    }
                }
                break;

            case ePlayerState.RENEW:
                // RENEW, like the other locked states further down, uses up one-shot button clicks
                // each frame, so presses made during it are not acted on when it ends.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                // Ending an attack on ice with speed left sets a slide of twice m_fMaxSpeedOnIce
                // and restarts the decay timer every frame until RENEW ends.
                if (m_bOnIce == true && m_fCurSpeed >= 0.01f)
                {
                    m_fCurSpeedOnIce = m_fMaxSpeedOnIce * 2;
                    m_fStartTimeOnIce = Time.timeSinceLevelLoad;
                }

                // The state ends once m_nLoopCount is positive.
                if (m_nLoopCount > 0)
                {
                    SetStateStand();
                }
                break;

            case ePlayerState.JUMPATK:
                // Input is swallowed during a jump attack; the descent itself is set after the
                // switch.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                // Landing is read from the previous move's flags being exactly CollidedBelow.
                // Touching a wall at the same moment gives a different value, and the jump attack
                // continues.
                if (m_cfCollision == CollisionFlags.CollidedBelow || m_cfCollision == CollisionFlags.CollidedBelow)
                {
                    SetStateStand();
                }
                break;

            case ePlayerState.THROW:
                // THROW swallows input and returns to STAND once m_nLoopCount is positive. The
                // weapon reference was already dropped where the throw began.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                if (m_nLoopCount > 0)
                {
                    SetStateStand();
                }
                break;

            case ePlayerState.CARRY:
                // Each carrying state first checks s_bWeaponDead. If the carried weapon died, the
                // reference is dropped and the player returns to standing.
                if (s_bWeaponDead == true)
                {
                    if (m_tfWeapon != null)
                    {
                        m_tfWeapon = null;
                    }

                    SetStateStand();
                }
                else
                {
                    if (m_tfTail.particleEmitter.emit == true)
                    {
                        m_tfTail.particleEmitter.emit = false;
                    }

                    if (GameData.g_bVirtualDPad == false)
                    {
                        // The ray from the touch-began step is cast each frame while carrying. The
                        // double-tap attack above does not cover carrying states.
                        if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                        {
                            m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                            // Carrying changes the touch targets. Weapons, tag_Crush,
                            // tag_EdibleFlower, boxes, monsters and only the tag_Boss2 and
                            // tag_Boss3 bosses become throw targets.
                            if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Weapon" || m_rhHit.transform.tag == "tag_Crush" ||
                                m_rhHit.transform.tag == "tag_EdibleFlower" || m_rhHit.transform.tag == "tag_Boss2" || m_rhHit.transform.tag == "tag_Boss3")
                            {
                                if (m_rhHit.transform.tag == "tag_Weapon")
                                {
                                    Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                                    // A touch on a weapon that is dying, eaten or moving is
                                    // discarded. The ray is retired, and the break leaves the
                                    // switch without a throw.
                                    if (weapon.WeaponState == Weapon.eWeaponState.WS_DIE ||
                                        weapon.WeaponState == Weapon.eWeaponState.WS_EATEN ||
                                        weapon.WeaponState == Weapon.eWeaponState.WS_MOVE)
                                    {
                                        m_rayTouch.direction = new Vector3(0, 0, 0);
                                        break;
                                    }
                                }

                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                // The throw vector points from the hero to the target, y up like
                                // the swipe vector (the raw touch delta).
                                m_vecThrowDir = new Vector2(m_rhHit.transform.position.x - m_tfSelf.position.x, m_rhHit.transform.position.y - m_tfSelf.position.y);
                                s_bThrow = true;

                                if (m_tfWeapon != null)
                                {
                                    m_tfWeapon = null;
                                }

                                SetPlayerState(ePlayerState.THROW);
                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }

                        // Held direction buttons switch to CARRYWALK; the walking itself starts
                        // next frame.
                        if (m_btnLeftT.Click == true || m_btnRightT.Click == true)
                        {
                            SetPlayerState(ePlayerState.CARRYWALK);
                        }
                        else if (m_btnJumpLT.Click == true)
                        {
                            m_btnJumpLT.Click = false;

                            if (GameData.g_bSound == true)
                            {
                                m_asJump.Play();
                            }

                            if (s_nDir == 1 && m_fPointX < Screen.width * 0.5f)
                            {
                                ChangeDir();
                            }

                            // Carried jumps cap the speed at m_fWalkSpeed * m_fCarryPower and
                            // divide the centre distance by the same factor. With m_fWalkSpeed 5,
                            // m_fCarryPower 0.5, SCREEN_RATIO.x 1 and a touch 300 pixels from
                            // centre, min(2.5, 300 / 25 = 12) gives 2.5.
                            m_fCurSpeed = Mathf.Min(m_fWalkSpeed * m_fCarryPower, (Screen.width * 0.5f - m_fPointX) / (50.0f * GameData.SCREEN_RATIO.x * m_fCarryPower));
                            SetPlayerState(ePlayerState.CARRYJUMP);
                        }
                        else if (m_btnJumpRT.Click == true)
                        {
                            m_btnJumpRT.Click = false;
                            if (GameData.g_bSound == true)
                            {
                                m_asJump.Play();
                            }

                            if (s_nDir == -1 && m_fPointX > Screen.width * 0.5f)
                            {
                                ChangeDir();
                            }

                            m_fCurSpeed = Mathf.Min(m_fWalkSpeed * m_fCarryPower, (m_fPointX - Screen.width * 0.5f) / (50.0f * GameData.SCREEN_RATIO.x * m_fCarryPower));
                            SetPlayerState(ePlayerState.CARRYJUMP);
                        }
                    }
                    else
                    {
                        // In D-pad mode walking takes priority; the break skips the action and
                        // jump checks for this frame.
                        if (m_btnLeft.Click == true || m_btnRight.Click == true)
                        {
                            SetPlayerState(ePlayerState.CARRYWALK);
                            break;
                        }

                        // There is no attack while carrying: the action press is discarded.
                        if (m_btnAct.Click == true)
                        {
                            m_btnAct.Click = false;
                        }
                        if (m_btnJump.Click == true)
                        {
                            m_btnJump.Click = false;

                            if (GameData.g_bSound == true)
                            {
                                m_asJump.Play();
                            }
                            // A D-pad carried jump from standing goes straight up, as in STAND.
                            m_fCurSpeed = 0.0f;
                            SetPlayerState(ePlayerState.CARRYJUMP);
                        }
                    }
                }
                break;

            case ePlayerState.CARRYWALK:
                if (s_bWeaponDead == true)
                {
                    if (m_tfWeapon != null)
                    {
                        m_tfWeapon = null;
                    }

                    SetStateStand();
                }
                else
                {
                    // CARRYWALK mirrors WALK with every speed limit scaled by m_fCarryPower. It
                    // has no auto-move, and throwing takes the place of attacking.
                    bool bWalking = false;

                    if (GameData.g_bVirtualDPad == false)
                    {
                        if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                        {
                            m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                            if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Weapon" || m_rhHit.transform.tag == "tag_Crush" ||
                                m_rhHit.transform.tag == "tag_EdibleFlower" || m_rhHit.transform.tag == "tag_Boss2" || m_rhHit.transform.tag == "tag_Boss3")
                            {
                                if (m_rhHit.transform.tag == "tag_Weapon")
                                {
                                    Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                                    if (weapon.WeaponState == Weapon.eWeaponState.WS_DIE ||
                                        weapon.WeaponState == Weapon.eWeaponState.WS_EATEN ||
                                        weapon.WeaponState == Weapon.eWeaponState.WS_MOVE)
                                    {
                                        m_rayTouch.direction = new Vector3(0, 0, 0);
                                        break;
                                    }
                                }

                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                // The throw vector runs from the player to the touched object, as
                                // in CARRY.
                                m_vecThrowDir = new Vector2(m_rhHit.transform.position.x - m_tfSelf.position.x, m_rhHit.transform.position.y - m_tfSelf.position.y);
                                s_bThrow = true;

                                if (m_tfWeapon != null)
                                {
                                    m_tfWeapon = null;
                                }

                                SetPlayerState(ePlayerState.THROW);
                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }

                        if (m_btnLeftT.Click == true)
                        {
                            CarryWalk(-1);
                            bWalking = true;
                        }
                        else if (m_btnRightT.Click == true)
                        {
                            CarryWalk(1);
                            bWalking = true;
                        }

                        if (m_btnJumpLT.Click == true)
                        {
                            m_btnJumpLT.Click = false;
                            if (GameData.g_bSound == true)
                            {
                                m_asJump.Play();
                            }

                            if (s_nDir == 1 && m_fPointX < Screen.width * 0.5f)
                            {
                                ChangeDir();
                            }

                            m_fCurSpeed = Mathf.Min(m_fWalkSpeed * m_fCarryPower, (Screen.width * 0.5f - m_fPointX) / (50.0f * GameData.SCREEN_RATIO.x * m_fCarryPower));
                            SetPlayerState(ePlayerState.CARRYJUMP);
                            break;
                        }
                        else if (m_btnJumpRT.Click == true)
                        {
                            m_btnJumpRT.Click = false;
                            if (GameData.g_bSound == true)
                            {
                                m_asJump.Play();
                            }

                            if (s_nDir == -1 && m_fPointX > Screen.width * 0.5f)
                            {
                                ChangeDir();
                            }

                            m_fCurSpeed = Mathf.Min(m_fWalkSpeed * m_fCarryPower, (m_fPointX - Screen.width * 0.5f) / (50.0f * GameData.SCREEN_RATIO.x * m_fCarryPower));
                            SetPlayerState(ePlayerState.CARRYJUMP);
                            break;
                        }
                    }
                    else
                    {
                        if (m_btnLeft.Click == true)
                        {
                            CarryWalk(-1);
                            bWalking = true;
                        }
                        else if (m_btnRight.Click == true)
                        {
                            CarryWalk(1);
                            bWalking = true;
                        }

                        if (m_btnAct.Click == true)
                        {
                            m_btnAct.Click = false;
                        }

                        if (m_btnJump.Click == true)
                        {
                            m_btnJump.Click = false;
                            if (GameData.g_bSound == true)
                            {
                                m_asJump.Play();
                            }
                            SetPlayerState(ePlayerState.CARRYJUMP);
                            break;
                        }
                    }

                    // With no drive, the carrying player drops back to CARRY below speed 0.01
                    // instead of to STAND.
                    if (bWalking == false)
                    {
                        if(m_fCurSpeed < 0.01f)
                        {
                            SetPlayerState(ePlayerState.CARRY);
                        }
                        else if (m_fCurSpeed < 1.0f)
                        {
                            if (m_tfTail.particleEmitter.emit == true)
                            {
                                m_tfTail.particleEmitter.emit = false;
                            }
                        }
                    }
                    else
                    {
                        if (m_tfTail.particleEmitter.emit == false && m_fCurSpeed > 1.0f)
                        {
                            m_tfTail.particleEmitter.emit = true;
                        }
                        else if (m_tfTail.particleEmitter.emit == true && m_cfCollision == (CollisionFlags.CollidedSides | CollisionFlags.CollidedBelow))
                        {
                            if (m_fCurSpeed < 1.0f)
                            {
                                m_tfTail.particleEmitter.emit = false;
                            }
                        }
                    }

                    // Ice sliding works as in WALK, with the slide speed scaled by m_fCarryPower.
                    if (m_bOnIce == true && bWalking == false && m_bWalkOnIce == true)
                    {
                        if (m_cfCollision == (CollisionFlags.CollidedSides | CollisionFlags.CollidedBelow))
                        {
                            m_fCurSpeedOnIce = 0.0f;
                            m_bWalkOnIce = false;
                        }
                        else
                        {
                            m_fCurSpeedOnIce = m_fMaxSpeedOnIce * m_fCarryPower;
                            m_fStartTimeOnIce = Time.timeSinceLevelLoad;
                        }
                    }
                    else
                    {
                        if (m_bOnIce == true)
                        {
                            if (bWalking == true)
                            {
                                if (m_fCurSpeedOnIce > 0.0f)
                                {
                                    m_fCurSpeedOnIce = 0.0f;
                                }
                            }
                        }
                    }

                    // Top speed while carrying is m_fWalkSpeed scaled by m_fCarryPower.
                    UpdateSmoothedSpeed(bWalking, m_fWalkSpeed * m_fCarryPower);

                    if (m_asWalk.isPlaying == false && GameData.g_bSound == true)
                    {
                        if(m_fCurSpeed > 1.0f)
                        {
                            m_asWalk.Play();
                        }
                        else if(m_fCurSpeed > 0.0f && m_fCurSpeed <= 1.0f)
                        {
                            m_asWalk.Play(8820);
                        }
                    }
                }
                break;

            case ePlayerState.CARRYJUMP:
                if (s_bWeaponDead == true)
                {
                    if (m_tfWeapon != null)
                    {
                        m_tfWeapon = null;
                    }

                    SetStateStand();
                }
                else
                {
                    if (m_tfTail.particleEmitter.emit == true)
                    {
                        m_tfTail.particleEmitter.emit = false;
                    }

                    // CARRYJUMP steers in the air and can still throw by touch, so a carried jump
                    // can end in THROW.
                    bool bWalking = false;
                    if (GameData.g_bVirtualDPad == false)
                    {
                        if (Physics.Raycast(m_rayTouch, out m_rhHit, 50.0f, m_lmTouch))
                        {
                            m_vecTouchPos = new Vector3(-99999, -99999, 0.0f);
                            if (m_rhHit.transform.tag == "tag_Box" || m_rhHit.transform.tag == "tag_Monster" || m_rhHit.transform.tag == "tag_Weapon" || m_rhHit.transform.tag == "tag_Crush" ||
                                m_rhHit.transform.tag == "tag_EdibleFlower" || m_rhHit.transform.tag == "tag_Boss2" || m_rhHit.transform.tag == "tag_Boss3")
                            {
                                if (m_rhHit.transform.tag == "tag_Weapon")
                                {
                                    Weapon weapon = m_rhHit.transform.GetComponent<Weapon>();

                                    if (weapon.WeaponState == Weapon.eWeaponState.WS_DIE ||
                                        weapon.WeaponState == Weapon.eWeaponState.WS_EATEN ||
                                        weapon.WeaponState == Weapon.eWeaponState.WS_MOVE)
                                    {
                                        m_rayTouch.direction = new Vector3(0, 0, 0);
                                        break;
                                    }
                                }

                                m_tfTouchTarget.localPosition = new Vector3(m_rhHit.transform.position.x, m_rhHit.transform.position.y, -4.9f);
                                if (m_tfTouchTarget.gameObject.activeSelf == true)
                                {
                                    m_faTouchAni.Init();
                                }
                                else
                                {
                                    m_tfTouchTarget.gameObject.SetActive(true);
                                }

                                if ((s_nDir == 1 && m_rhHit.transform.position.x < m_tfSelf.position.x) || (s_nDir == -1 && m_rhHit.transform.position.x > m_tfSelf.position.x))
                                {
                                    ChangeDir();
                                }

                                m_vecThrowDir = new Vector2(m_rhHit.transform.position.x - m_tfSelf.position.x, m_rhHit.transform.position.y - m_tfSelf.position.y);
                                s_bThrow = true;

                                if (m_tfWeapon != null)
                                {
                                    m_tfWeapon = null;
                                }

                                SetPlayerState(ePlayerState.THROW);
                                m_rayTouch.direction = new Vector3(0, 0, 0);
                                break;
                            }
                        }

                        // Held direction buttons and the jump buttons all steer with JumpWalk.
                        // Only the first one found in this else-if order is used, so a held
                        // direction button takes precedence over a jump click.
                        if (m_btnLeftT.Click == true)
                        {
                            JumpWalk(-1);
                            bWalking = true;
                        }
                        else if (m_btnRightT.Click == true)
                        {
                            JumpWalk(1);
                            bWalking = true;
                        }
                        else if (m_btnJumpLT.Click == true)
                        {
                            m_btnJumpLT.Click = false;
                            JumpWalk(-1);
                            bWalking = true;
                        }
                        else if (m_btnJumpRT.Click == true)
                        {
                            m_btnJumpRT.Click = false;
                            JumpWalk(1);
                            bWalking = true;
                        }
                    }
                    else
                    {
                        // D-pad steering mirrors the touch buttons; action and jump presses are
                        // discarded while carrying in the air.
                        if (m_btnLeft.Click == true)
                        {
                            JumpWalk(-1);
                            bWalking = true;
                        }
                        else if (m_btnRight.Click == true)
                        {
                            JumpWalk(1);
                            bWalking = true;
                        }

                        if (m_btnAct.Click == true)
                        {
                            m_btnAct.Click = false;
                        }
                        if (m_btnJump.Click == true)
                        {
                            m_btnJump.Click = false;
                        }
                    }

                    // Unlike JUMP, this applies only below 0.1. Lerp(0, t, t) with t of 0 or 1
                    // gives 0 or 1, so the result is 0 or m_fMaxJumpWalkSpeed times m_fCarryPower.
                    if (Mathf.Abs(m_fCurSpeed) < 0.1f)
                    {
                        float fInterp = (bWalking == false) ? 0.0f : 1.0f;
                        m_fCurSpeed = Mathf.Lerp(0, fInterp, fInterp);
                        m_fCurSpeed *= m_fMaxJumpWalkSpeed * m_fCarryPower;
                    }
                }
                break;

            case ePlayerState.PICKUP:
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                // PICKUP waits for m_nLoopCount to become positive and then goes to CARRY.
                if (m_nLoopCount > 0)
                {
                    SetPlayerState(ePlayerState.CARRY);
                }
                break;

            case ePlayerState.BOUNCE:
                // BOUNCE keeps control off until some steering input sets m_bControl. The next
                // frame clears it and moves to JUMP, or CARRYJUMP when a weapon is carried. The
                // switch to a jump at the top of the bounce is handled after this switch.
                if (m_bControl == true)
                {
                    m_bControl = false;

                    if (m_tfWeapon == null)
                    {
                        SetPlayerState(ePlayerState.JUMP);
                    }
                    else
                    {
                        SetPlayerState(ePlayerState.CARRYJUMP);
                    }
                }
                else
                {
                    if (m_tfTail.particleEmitter.emit == true)
                    {
                        m_tfTail.particleEmitter.emit = false;
                    }

                    if (GameData.g_bVirtualDPad == false)
                    {
                        // Held direction buttons during a bounce only turn the player, or start a
                        // jump attack when a jump flag is set. They do not set m_bControl.
                        if (m_btnLeftT.Click == true)
                        {
                            if (s_nDir == 1)
                            {
                                ChangeDir();
                            }
                            if (m_bJumping == true || m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                                break;
                            }
                        }
                        else if (m_btnRightT.Click == true)
                        {
                            if (s_nDir == -1)
                            {
                                ChangeDir();
                            }
                            if (m_bJumping == true || m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                                break;
                            }
                        }

                        // A touch jump button takes control back: m_bControl ends the bounce next
                        // frame, and JumpWalk steers. A speed below 1 is raised straight to
                        // m_fMaxJumpWalkSpeed, since Lerp(0, 1, 1) is 1.
                        if (m_btnJumpLT.Click == true)
                        {
                            m_btnJumpLT.Click = false;
                            m_bControl = true;
                            JumpWalk(-1);
                            if (Mathf.Abs(m_fCurSpeed) < 1.0f)
                            {
                                float fInterp = 1.0f;
                                m_fCurSpeed = Mathf.Lerp(0, fInterp, fInterp);
                                m_fCurSpeed *= m_fMaxJumpWalkSpeed;
                            }
                        }
                        else if (m_btnJumpRT.Click == true)
                        {
                            m_btnJumpRT.Click = false;
                            m_bControl = true;
                            JumpWalk(1);
                            if (Mathf.Abs(m_fCurSpeed) < 1.0f)
                            {
                                float fInterp = 1.0f;
                                m_fCurSpeed = Mathf.Lerp(0, fInterp, fInterp);
                                m_fCurSpeed *= m_fMaxJumpWalkSpeed;
                            }
                        }
                    }
                    else
                    {
                        // In D-pad mode any held direction hands control back without steering
                        // this frame.
                        if (m_btnLeft.Click == true || m_btnRight.Click == true)
                        {
                            m_bControl = true;
                        }

                        if (m_btnAct.Click == true)
                        {
                            m_btnAct.Click = false;
                            if (m_bJumping == true || m_bJumpAtk == true)
                            {
                                SetPlayerState(ePlayerState.JUMPATK);
                                break;
                            }
                        }
                        if (m_btnJump.Click == true)
                        {
                            m_btnJump.Click = false;
                        }
                    }
                }
                break;

            case ePlayerState.HURT:
                // HURT swallows input and moves the player on a fixed arc: vertical speed 1 for
                // the first 0.5 seconds after m_fHurtTime, then -1. The code after the switch
                // leaves HURT's vertical speed untouched.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                if ((Time.timeSinceLevelLoad - m_fHurtTime) < 0.5f)
                {
                    m_fCurVerSpeed = 1.0f;
                }
                else
                {
                    m_fCurVerSpeed = -1.0f;
                }

                // When m_nLoopCount is positive, the hurt ends and m_bFirstHurt is set. The player
                // stands or carries depending on whether a weapon is still held.
                if (m_nLoopCount > 0)
                {
                    if (m_bFirstHurt == false)
                    {
                        m_bFirstHurt = true;
                    }
                    if (m_tfWeapon == null)
                    {
                        SetStateStand();
                    }
                    else
                    {
                        SetPlayerState(ePlayerState.CARRY);
                    }
                }
                break;

            case ePlayerState.DIE:
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                // When m_nLoopCount becomes positive, m_bPlay is cleared, which stops the
                // PlayAnimation call at the end of Update. Nothing in this method sets it back.
                if (m_nLoopCount > 0)
                {
                    m_bPlay = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }
                break;

            case ePlayerState.WIN:
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                // Once m_fWinTime seconds have passed since m_fWinStartTime, GameUI.s_bWin is set,
                // and it is set again on every later frame in this state.
                if ((Time.timeSinceLevelLoad - m_fWinStartTime) > m_fWinTime)
                {
                    GameUI.s_bWin = true;
                }
                break;

            case ePlayerState.EATEN:
                // EATEN swallows input and waits 2.8 seconds from m_fEatenTime.
                if (m_tfTail.particleEmitter.emit == true)
                {
                    m_tfTail.particleEmitter.emit = false;
                }

                if (GameData.g_bVirtualDPad == false)
                {
                    if (m_btnJumpLT.Click == true)
                    {
                        m_btnJumpLT.Click = false;
                    }

                    if (m_btnJumpRT.Click == true)
                    {
                        m_btnJumpRT.Click = false;
                    }
                }
                else
                {
                    if (m_btnAct.Click == true)
                    {
                        m_btnAct.Click = false;
                    }
                    if (m_btnJump.Click == true)
                    {
                        m_btnJump.Click = false;
                    }
                }

                // After the wait, one life is taken and a count pushed below zero is held at 0.
                // Hurt is called only while lives remain: 3 becomes 2 and Hurt runs, while 1
                // becomes 0 and it does not. The player is pushed 100 units back in z, which the z
                // reset at the end skips for EATEN. This block runs on every frame past 2.8
                // seconds for as long as the state stays EATEN.
                if ((Time.timeSinceLevelLoad - m_fEatenTime) > 2.8f)
                {
                    GameUI.s_nLife--;
                    if (GameUI.s_nLife < 0)
                    {
                        GameUI.s_nLife = 0;
                    }
                    else if (GameUI.s_nLife > 0)
                    {
                        Hurt();
                    }

                    GameUI.s_bLifeChange = true;

                    m_tfSelf.position -= new Vector3(0, 0, 100);
                }
                break;
        }

        // A jump attack first keeps rising while m_bJumpAtkUp is set, losing m_fGPower per second.
        // With m_fGPower 20 and an upward speed of 6, the rise lasts 0.3 seconds.
        if (m_ePSState == ePlayerState.JUMPATK)
        {
            if (m_bJumpAtkUp == true)
            {
                m_fCurVerSpeed -= m_fGPower * Time.deltaTime;
                if (m_fCurVerSpeed < 0)
                {
                    m_bJumpAtkUp = false;
                }
            }
            else
            {
                // A falling jump attack does not accelerate: every frame it is set to the same
                // downward speed, -m_fMaxJumpAtkSpeed.
                m_fCurVerSpeed = -m_fMaxJumpAtkSpeed;
            }
        }
        else
        {
            // HURT and EATEN keep whatever vertical speed their cases set.
            if (m_ePSState == ePlayerState.HURT || m_ePSState == ePlayerState.EATEN)
            { }
            else if (m_ePSState == ePlayerState.JUMP || m_ePSState == ePlayerState.CARRYJUMP || m_ePSState == ePlayerState.WIN)
            {
                // Jumps and WIN fall under gravity: with m_fGPower 20 at 50 frames per second, the
                // speed loses 0.4 each frame. A ceiling hit, with flags exactly Above, cancels any
                // upward speed at once, while a falling player keeps accelerating.
                if (m_cfCollision == CollisionFlags.Above)
                {
                    if (m_fCurVerSpeed > 0.0f)
                    {
                        m_fCurVerSpeed = 0;
                    }
                    else
                    {
                        m_fCurVerSpeed -= m_fGPower * Time.deltaTime;
                    }
                }
                else
                {
                    m_fCurVerSpeed -= m_fGPower * Time.deltaTime;
                }
            }
            else if(m_ePSState == ePlayerState.BOUNCE)
            {
                // A bounce applies gravity only while airborne. Once the rise ends it becomes a
                // normal jump, carried or not, and the return skips this frame's move.
                if(m_ccPlayer.isGrounded == false)
                {
                    m_fCurVerSpeed -= m_fGPower * Time.deltaTime;
                    if (m_fCurVerSpeed <= 0.0f)
                    {
                        if (m_tfWeapon == null)
                        {
                            SetPlayerState(ePlayerState.JUMP);
                        }
                        else
                        {
                            SetPlayerState(ePlayerState.CARRYJUMP);
                        }

                        return;
                    }
                    else
                    {
                        if (m_cfCollision == CollisionFlags.Above && m_fCurVerSpeed > 0.0f)
                        {
                            m_fCurVerSpeed = 0;
                        }
                    }
                }
            }
            else
            {
                // Grounded states use m_fMaxFallSpeed while the controller reports ground and hold
                // vertical speed at 0 otherwise. Losing ground is handled by the m_tfCurBar check
                // below.
                if (m_ccPlayer.isGrounded == true)
                {
                    m_fCurVerSpeed = m_fMaxFallSpeed;
                }
                else
                {
                    m_fCurVerSpeed = 0;
                }
            }
        }

        if (m_ePSState == ePlayerState.BOUNCE)
        {
            // A bounce into a wall, with flags exactly CollidedSides, loses its horizontal speed.
            if(m_cfCollision == CollisionFlags.CollidedSides ||
               m_cfCollision == CollisionFlags.CollidedSides)
            {
                m_fCurSpeed = 0.0f;
            }

            // Settle.s_bPlayerHit is cleared on every frame the player bounces or jumps.
            if(Settle.s_bPlayerHit == true)
            {
                Settle.s_bPlayerHit = false;
            }
        }

        if (m_ePSState == ePlayerState.JUMP || m_ePSState == ePlayerState.CARRYJUMP)
        {
            // Jumping is called every frame in JUMP and CARRYJUMP, after this frame's vertical
            // speed is set and before the move.
            Jumping();
            if(Settle.s_bPlayerHit == true)
            {
                Settle.s_bPlayerHit = false;
            }
        }


        // A state not in this list with no bar under it switches to a jump with m_bJumping set.
        // m_tfCurBar is cleared below every frame, so only code that sets it again before the next
        // Update keeps the player from falling here.
        if (m_ePSState != ePlayerState.BOUNCE && m_ePSState != ePlayerState.JUMPATK && m_ePSState != ePlayerState.EATEN &&
            m_ePSState != ePlayerState.HURT && m_ePSState != ePlayerState.WIN && m_ePSState != ePlayerState.DIE &&
            m_ePSState != ePlayerState.RENEW && m_tfCurBar == null)
        {
            m_bJumping = true;

            // PICKUP counts as carrying here, so a fall during a pickup becomes CARRYJUMP.
            if (m_ePSState == ePlayerState.PICKUP || m_ePSState == ePlayerState.CARRY || m_ePSState == ePlayerState.CARRYWALK || m_ePSState == ePlayerState.CARRYJUMP)
            {
                SetPlayerState(ePlayerState.CARRYJUMP);
            }
            else
            {
                SetPlayerState(ePlayerState.JUMP);
            }
        }

        if (m_tfCurActiveBar != null)
        {
            // m_vecActiveLocalBarPos, stored after last frame's move, is turned back into world
            // space with the bar's current transform. Its difference to m_vecActiveGlobalBarPos is
            // how far the bar carried that point since then.
            Vector3 vecNewGlob = m_tfCurActiveBar.TransformPoint(m_vecActiveLocalBarPos);
            Vector3 vecBarMove = vecNewGlob - m_vecActiveGlobalBarPos;

            // The horizontal share becomes a speed added to this frame's move: a bar that moved
            // 0.1 units in a 0.02 second frame gives 5.0000001. The small constant makes a resting
            // bar give 0.0000001 instead of 0.
            m_fLastPlatformSpeedX = ((vecNewGlob.x - m_vecActiveGlobalBarPos.x) / Time.deltaTime) + 0.0000001f;

            // Mud halves m_fCurSpeed on every frame the player stands on it.
            if (m_tfCurActiveBar.tag == "tag_Mud")
            {
                m_fCurSpeed *= 0.5f;
            }

            if(m_ePSState != ePlayerState.EATEN)
            {
                // The vertical share is applied directly to the transform, outside the
                // CharacterController, and z is pinned to 0. EATEN keeps its pushed-back position.
                m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_tfSelf.position.y + vecBarMove.y, 0.0f);
            }
        }
        else
        {
            m_fLastPlatformSpeedX = 0.0f;
        }

        // Both bar references are cleared before the move. The bar check after the move can only
        // see a bar assigned during the Move call, since nothing else in between sets it.
        m_tfCurActiveBar = null;
        m_tfCurBar = null;

        Vector3 vecLastPos = m_tfSelf.position;
        // Horizontal speed is facing times m_fCurSpeed plus the bar speed, and vertical is
        // m_fCurVerSpeed, both scaled by the frame time. Facing -1, speed 4, bar speed 1, vertical
        // -2 and a 0.02 second frame give (-0.06, -0.04, 0).
        Vector3 vecMove = Vector3.right * s_nDir * m_fCurSpeed + new Vector3(m_fLastPlatformSpeedX, m_fCurVerSpeed, 0);
        vecMove *= Time.deltaTime;

        // The ice slide applies only while m_fCurSpeed is below 0.6. It drops by 0.001 at most
        // once every 0.3 seconds, so a slide of 0.01 lasts about 3 seconds, and reaching zero
        // clears m_bWalkOnIce.
        if (m_bOnIce == true && m_fCurSpeed < 0.6f)
        {
            if (m_fCurSpeedOnIce > 0.0f)
            {
                if (Time.timeSinceLevelLoad - m_fStartTimeOnIce >= 0.3f)
                {
                    m_fCurSpeedOnIce -= 0.001f;
                    if (m_fCurSpeedOnIce < 0.0f)
                    {
                        m_fCurSpeedOnIce = 0;
                        m_bWalkOnIce = false;
                    }
                    m_fStartTimeOnIce = Time.timeSinceLevelLoad;
                }
            }
            // The slide is added after the frame-time scaling, so m_fCurSpeedOnIce is a distance
            // per frame. It follows the current facing, so turning around while sliding reverses
            // it.
            vecMove += Vector3.right * m_fCurSpeedOnIce * s_nDir;
        }

        // Move returns the collision flags that the next frame's checks compare against. The
        // velocity comes from the actual displacement, so it excludes the bar's vertical shift
        // applied before vecLastPos was taken.
        m_cfCollision = m_ccPlayer.Move(vecMove);
        m_vecVelocity = (m_tfSelf.position - vecLastPos) / Time.deltaTime;

        if (m_tfWeapon != null)
        {
            // A carried weapon sits 0.4 units behind the player, on the side opposite s_nDir, at
            // the player's height and its own z.
            m_tfWeapon.position = new Vector3 (m_tfSelf.position.x + (-0.4f * s_nDir), m_tfSelf.position.y, m_tfWeapon.position.z);
        }

        if (m_tfCurActiveBar != null)
        {
            // Recording the player's position both in world space and in the bar's local space
            // lets the next frame measure how far the bar moved under it.
            m_vecActiveGlobalBarPos = m_tfSelf.position;
            m_vecActiveLocalBarPos = m_tfCurActiveBar.InverseTransformPoint(m_tfSelf.position);
        }

        // In states other than WIN, HURT, EATEN and PICKUP, touching ground while m_bJumping is
        // set and no item is being eaten ends the jump. Speed is zeroed and the player goes to
        // WALK, or CARRYWALK from a carrying state. With no input and no auto-move, WALK then
        // stands next frame because the speed is under 0.01.
        if(m_ePSState != ePlayerState.WIN && m_ePSState != ePlayerState.HURT && m_ePSState != ePlayerState.EATEN &&
           m_ePSState != ePlayerState.PICKUP)
        {
            if (m_ccPlayer.isGrounded == true)
            {
                if (m_bEatItem == false)
                {
                    if (m_bJumping == true)
                    {
                        m_bJumping = false;

                        m_fCurSpeed = 0.0f;
                        if (m_ePSState == ePlayerState.CARRY || m_ePSState == ePlayerState.CARRYWALK || m_ePSState == ePlayerState.CARRYJUMP)
                        {
                            SetPlayerState(ePlayerState.CARRYWALK);
                        }
                        else
                        {
                            SetPlayerState(ePlayerState.WALK);
                        }
                    }
                }
            }
        }

        if (m_bPlay == true)
        {
            // Animation advances only while m_bPlay is set; DIE clears it when its loop finishes.
            PlayAnimation();
        }

        // The player is kept on the z = 0 plane every frame except when EATEN, so EATEN's 100 unit
        // push back stays in place.
        if(m_tfSelf.position.z != 0 && m_ePSState != ePlayerState.EATEN)
        {
            m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_tfSelf.position.y, 0);
        }
    }
}
