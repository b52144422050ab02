/*
 * Runs the player's per-state behaviour: spawning, switching animation states, turning to face the
 * other way, and the walk and jump helpers. SetPlayerState is the hub of the file. Each real
 * transition resets the frame counters, stops sounds and effects left over from the last state,
 * and clears touch-button clicks for some states. It then gets the sprite sheet from
 * GetAnimationTex and sets the material's offset and scale. PlayAnimation steps through that sheet
 * using the frame time and frame count that GetAnimationTex stored, and ChangeDir flips s_nDir,
 * which Spawn and the walk helpers read.
 */
using UnityEngine;

public partial class Player : MonoBehaviour
{
    #region Functions
    #region Spawn
    /// <summary>
    /// Puts the player back at m_vecPoint, standing and with horizontal, vertical and ice speeds at
    /// zero, then stamps m_fSpawnTime with the current level time.
    /// </summary>
    public void Spawn()
    {
        // SetStateStand also zeroes m_fCurSpeed and m_vecVelocity and stamps m_fIdleStartTime.
        SetStateStand();
        
        m_fCurSpeed = 0f;
        m_fCurVerSpeed = 0f;
        m_fCurSpeedOnIce = 0f;
        m_bWalkOnIce = false;
        
        m_tfSelf.position = m_vecPoint;
        
        // ChangeDir negates s_nDir, so a player left facing -1 ends up at 1, with no Y rotation
        // and the child offsets that go with that direction.
        if(s_nDir == -1)
            ChangeDir();
        
        if(GameData.g_bSound)
            m_asSpawn.Play();
        
        m_tfSpawnEffect.position = m_vecPoint;
        // Turning the first child off and then on again makes its activation run anew on every
        // spawn, even if it was still active from the last one.
        m_tfSpawnEffect.GetChild(0).gameObject.SetActive(false);
		m_tfSpawnEffect.GetChild(0).gameObject.SetActive(true);
		
        m_fSpawnTime = Time.timeSinceLevelLoad;
    }
    #endregion
    #region SetPlayerState
    /// <summary>
    /// Returns at once for the current state, so calling it again with the same state does not
    /// restart the frame offset, loop count or frame timer. Otherwise a branch cleans up for the
    /// new state, and the shared tail after the branches sets the attack and weapon flags and the
    /// animation material.
    /// </summary>
    private void SetPlayerState(ePlayerState ePSState)
    {
        if(m_ePSState == ePSState)
            return;
        
        if(!m_bFirst)
        {
            m_bFirst = true;
        }
        
        // A real transition always restarts on the first frame and clears the wrap count that
        // PlayAnimation increments.
        m_nLoopCount = 0;
        m_fFrameOffset = 0f;
        
        if(ePSState == ePlayerState.STAND)
        {   
			if(m_asWalk.isPlaying && GameData.g_bSound)
			m_asWalk.Stop();
		
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            // While s_bJumpAtkDown is set, entering this state stamps m_fJumpAtkDownTime with the
            // current time; every branch except JUMPATK does the same.
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.IDLE)
        {
			if(m_asWalk.isPlaying && GameData.g_bSound)
			m_asWalk.Stop();

			// The idle sheet's frame count is its width divided by TEX_PLAYER_WIDTH. A random
			// index is drawn in [0, count), and only a draw of 1 starts on the second frame.
			// Example: with 4 frames, a draw of 1 gives offset 0.25, while draws of 0, 2 or 3 keep
			// offset 0.
			int nIdleFrameNum = m_texIdle.width / TEX_PLAYER_WIDTH;
			int nFrameNum = Random.Range(0, nIdleFrameNum);
			if(nFrameNum == 1)
				m_fFrameOffset = 1f / nIdleFrameNum;
		
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.WALK)
        {
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.JUMP)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(m_bAutoMove)
                m_bAutoMove = false;
            
            // m_ePSState still holds the previous state here, because it is only assigned after
            // all branches. So with touch buttons, pending left/right clicks are cleared only when
            // the jump comes from WALK, ATTACK or JUMPATK.
            if(!GameData.g_bVirtualDPad)
            {
                if(m_ePSState == ePlayerState.WALK || m_ePSState == ePlayerState.ATTACK || m_ePSState == ePlayerState.JUMPATK)
                {
                    if(m_btnLeftT.Click)
                        m_btnLeftT.Click = false;
                    if(m_btnRightT.Click)
                        m_btnRightT.Click = false;
                }
            }
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
            
            // Jumping compares this stamp against m_fTimeout, so the actual jump must happen
            // within that window after entering JUMP.
            m_fLastButtonTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.ATTACK)
        {
            // Each attack starts with zero travelled distance and m_bAtkEnd cleared; RENEW below
            // instead sets m_bAtkEnd true.
            m_fCurAtkDistance = 0f;
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_bAtkEnd)
                m_bAtkEnd = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.RENEW)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            m_fCurSpeed = 0.1f;
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_bAtkEnd == false)
                m_bAtkEnd = true;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.JUMPATK)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            // Starts the rising phase of the jump attack at m_fJumpAtkUpSpeed. Horizontal speed
            // survives only if m_bJumpAtkMove was set, and that flag is then cleared, so it
            // applies to this one entry only.
            m_bJumpAtkUp = true;

            if(m_bJumpAtkMove == false)
                m_fCurSpeed = 0f;
            
            m_fCurVerSpeed = m_fJumpAtkUpSpeed;
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_bJumpAtkMove)
                m_bJumpAtkMove = false;
              
            // Ice momentum and ice walking are dropped, so the jump attack does not slide.
            if(m_fCurSpeedOnIce > 0f)
                m_fCurSpeedOnIce = 0f;
            
            if(m_bWalkOnIce)
                m_bWalkOnIce = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            // Unlike JUMP, this clears touch clicks whatever the previous state was.
            if(GameData.g_bVirtualDPad == false)
            {
                if(m_btnLeftT.Click)
                    m_btnLeftT.Click = false;
                if(m_btnRightT.Click)
                    m_btnRightT.Click = false;
            }
        }
        else if(ePSState == ePlayerState.THROW)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(GameData.g_bVirtualDPad == false)
            {
                if(m_btnLeftT.Click)
                    m_btnLeftT.Click = false;
                if(m_btnRightT.Click)
                    m_btnRightT.Click = false;
            }
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.CARRY)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.CARRYWALK)
        {
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.CARRYJUMP)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(GameData.g_bVirtualDPad == false)
            {
                // Clicks are cleared only when the carry jump starts from CARRYWALK, which is the
                // previous state still held in m_ePSState.
                if(m_ePSState == ePlayerState.CARRYWALK)
                {
                    if(m_btnLeftT.Click)
                        m_btnLeftT.Click = false;
                    if(m_btnRightT.Click)
                        m_btnRightT.Click = false;
                }
            }
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
            
            // Stamps the jump request time for CARRYJUMP, the same way JUMP does, so Jumping can
            // fire within m_fTimeout.
            m_fLastButtonTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.PICKUP)
        {
        	if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            m_fCurSpeed = 0f;
            // Picking up clears s_bWeaponDead.
            s_bWeaponDead = false;
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.BOUNCE)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
			m_asWalk.Stop();

            // A bounce whose horizontal part lies within ±0.01 counts as straight up and stops
            // horizontal motion. Example: m_fBounceX of 0.005 zeroes m_fCurSpeed, while 0.5 keeps
            // it.
            if(m_fBounceX <= 0.01f && m_fBounceX >= -0.01f)
                m_fCurSpeed = 0f;
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(GameData.g_bVirtualDPad == false)
            {
                // Clicks are cleared only when bouncing out of a moving or attacking state: WALK,
                // ATTACK, JUMPATK or CARRYWALK.
                if(m_ePSState == ePlayerState.WALK || m_ePSState == ePlayerState.ATTACK || m_ePSState == ePlayerState.JUMPATK || m_ePSState == ePlayerState.CARRYWALK)
                {
                    if(m_btnLeftT.Click)
                        m_btnLeftT.Click = false;
                    if(m_btnRightT.Click)
                        m_btnRightT.Click = false;
                }
            }
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.HURT)
        {
            if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(GameData.g_bSound)
                m_asHurt.Play();
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_fCurSpeedOnIce > 0f)
                m_fCurSpeedOnIce = 0f;
            
            if(m_bWalkOnIce)
                m_bWalkOnIce = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(GameData.g_bVirtualDPad == false)
            {
                if(m_btnLeftT.Click)
                    m_btnLeftT.Click = false;
                if(m_btnRightT.Click)
                    m_btnRightT.Click = false;
            }
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.DIE)
        {
           if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();
        	
            // The hurt sound is stopped before the death sound starts, so the two do not play
            // together.
            if(GameData.g_bSound)
            {
                if(m_asHurt.isPlaying)
                    m_asHurt.Stop();
                
                m_asDie.Play();
            }
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_fCurSpeedOnIce > 0f)
                m_fCurSpeedOnIce = 0f;
            
            if(m_bWalkOnIce)
                m_bWalkOnIce = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            m_fCurSpeed = 0f;
            m_fCurVerSpeed = 0f;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.WIN)
        {
           if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(GameData.g_bSound)
                m_asVictory.Play();
            
            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_fCurSpeedOnIce > 0f)
                m_fCurSpeedOnIce = 0f;
            
            if(m_bWalkOnIce)
                m_bWalkOnIce = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        else if(ePSState == ePlayerState.EATEN)
        {
			if(m_asWalk.isPlaying && GameData.g_bSound)
				m_asWalk.Stop();

            if(m_bAutoMove)
                m_bAutoMove = false;
            
            if(m_fCurSpeedOnIce > 0f)
                m_fCurSpeedOnIce = 0f;
            
            if(m_bWalkOnIce)
                m_bWalkOnIce = false;
            
            if(m_tfSuperJump.particleSystem.enableEmission)
                m_tfSuperJump.particleSystem.enableEmission = false;
            
            if(s_bJumpAtkDown)
                m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
        }
        
        // ATTACK and RENEW raise s_bAttack. JUMPATK raises s_bJumpAtk and leaves s_bAttack as it
        // is. Every other state lowers s_bAttack, and nothing in this method lowers s_bJumpAtk.
        if(ePSState == ePlayerState.ATTACK || ePSState == ePlayerState.RENEW)
        {
            if(s_bAttack == false)
                s_bAttack = true;
        }
        else if(ePSState == ePlayerState.JUMPATK)
        {
            if(s_bJumpAtk == false)
                s_bJumpAtk = true;
        }
        else
        {
            if(s_bAttack == true)
                s_bAttack = false;
        }
        
        m_ePSState = ePSState;
        
        // s_bWeapon follows whether m_tfWeapon is set, and it is refreshed on each transition.
        if(m_tfWeapon != null)
            s_bWeapon = true;
        else
            s_bWeapon = false;

        // Restarting the frame timer gives the first frame its full m_fCurFrameTime before
        // PlayAnimation advances it.
        m_fFrameStartTime = Time.timeSinceLevelLoad;
        // The order matters: GetAnimationTex updates m_nCurFrameNum, which the scale on the next
        // line uses. The IDLE offset is computed earlier from the idle sheet's own frame count.
        m_tfAnimation.renderer.material.mainTexture = GetAnimationTex(ePSState);
        m_tfAnimation.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fFrameOffset, 0));
        m_tfAnimation.renderer.material.SetTextureScale("_MainTex", new Vector2(1.0f / m_nCurFrameNum, 1));
    }
    #endregion
    #region SetStateStand
    /// <summary>
    /// The speed and velocity lines run even when the player already stands and SetPlayerState
    /// returns early, and so does the m_fIdleStartTime stamp after it.
    /// </summary>
    private void SetStateStand()
    {
        m_fCurSpeed = 0f;
        m_vecVelocity = new Vector3(0f, 0f, 0f);
        
        SetPlayerState(ePlayerState.STAND);
        
        m_fIdleStartTime = Time.timeSinceLevelLoad;
    }
    #endregion
    #region GetAnimationTex
    /// <summary>
    /// Maps a state to its sprite sheet and to its seconds per frame, then stores frame count =
    /// sheet width / TEX_PLAYER_WIDTH. CARRY, CARRYWALK and CARRYJUMP share m_texCarry, and EATEN
    /// reuses m_texHurt with a 5-second frame. Times of 60 or 999 hold a frame for that long before
    /// PlayAnimation steps on. Every state passed in needs a case, because texAni is read right
    /// after the switch.
    /// </summary>
    private Texture2D GetAnimationTex(ePlayerState ePSState)
    {
        Texture2D texAni = null;
        
        switch(ePSState)
        {
        case ePlayerState.STAND:
            texAni = m_texStand;
            m_fCurFrameTime = 0.75f;
            break;
        case ePlayerState.IDLE:
            texAni = m_texIdle;
            m_fCurFrameTime = 60.0f;
            break;
        case ePlayerState.WALK:
            texAni = m_texWalk;
            m_fCurFrameTime = 0.1f;
            break;
        case ePlayerState.JUMP:
            texAni = m_texJump;
            m_fCurFrameTime = 0.2f;
            break;
        case ePlayerState.ATTACK:
            texAni = m_texAttack;
            m_fCurFrameTime = 0.1f;
            break;
        case ePlayerState.RENEW:
            texAni = m_texRenew;
            m_fCurFrameTime = 0.075f;
            break;
        case ePlayerState.JUMPATK:
            texAni = m_texJumpAtk;
            m_fCurFrameTime = 60.0f;
            break;
        case ePlayerState.THROW:
            texAni = m_texThrow;
            m_fCurFrameTime = 0.1f;
            break;
        case ePlayerState.CARRY:
            texAni = m_texCarry;
            m_fCurFrameTime = 999f;
            break;
        case ePlayerState.CARRYWALK:
            texAni = m_texCarry;
            m_fCurFrameTime = 0.2f;
            break;
        case ePlayerState.CARRYJUMP:
            texAni = m_texCarry;
            m_fCurFrameTime = 999f;
            break;
        case ePlayerState.PICKUP:
            texAni = m_texPickUp;
            m_fCurFrameTime = 0.08f;
            break;
        case ePlayerState.BOUNCE:
            texAni = m_texBounce;
            m_fCurFrameTime = 60.0f;
            break;
        case ePlayerState.HURT:
            texAni = m_texHurt;
            m_fCurFrameTime = 0.15f;
            break;
        case ePlayerState.DIE:
            texAni = m_texDie;
            m_fCurFrameTime = 0.25f;
            break;
        case ePlayerState.WIN:
            texAni = m_texWin;
            m_fCurFrameTime = 0.5f;
            break;
        case ePlayerState.EATEN:
            texAni = m_texHurt;
            m_fCurFrameTime = 5f;
            break;
        }
        
        // Example: a sheet four frame-widths wide gives 4, which SetPlayerState turns into a
        // texture scale of 0.25.
        m_nCurFrameNum = texAni.width / TEX_PLAYER_WIDTH;
        
        return texAni;
    }
    #endregion
    /// <summary>
    /// Applies the current offset first, then steps it by 1/m_nCurFrameNum once more than
    /// m_fCurFrameTime seconds have passed, so the new offset shows on the next call. Past the
    /// start of the last frame it wraps to 0 and m_nLoopCount increments. Example with 4 frames:
    /// offsets 0, 0.25, 0.5 and 0.75 are shown, and stepping from 0.75 to 1.0 wraps to 0 in the
    /// same call, so 1.0 is never applied.
    /// </summary>
    private void PlayAnimation()
    {
        m_tfAnimation.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fFrameOffset, 0));

        if(Time.timeSinceLevelLoad - m_fFrameStartTime > m_fCurFrameTime)
        {
            m_fFrameOffset += 1.0f / m_nCurFrameNum;
            m_fFrameStartTime = Time.timeSinceLevelLoad;
        }
        
        // The limit is the start of the last frame; the 0.0000001 margin keeps float rounding at
        // that exact offset from wrapping early.
        if(m_fFrameOffset > 1.0f / m_nCurFrameNum * (m_nCurFrameNum - 1) + 0.0000001f)
        {
            m_fFrameOffset = 0f;
            ++m_nLoopCount;
        }
    }
    #region UpdateSmoothedSpeed
    /// <summary>
    /// Eases m_fCurSpeed toward fSpeed when bMove is true, or toward 0 when it is false, closing
    /// the fraction m_fSpeedSmoothing * deltaTime of the gap on each call. Lerp clamps that
    /// fraction to [0,1], so at 1 or more the speed snaps to the target. Example: speed 0, target
    /// 5, smoothing 10, deltaTime 0.02 gives t = 0.2 and speed 1.0.
    /// </summary>
    private void UpdateSmoothedSpeed(bool bMove, float fSpeed)
    {
        float fSpeedSmoothing = m_fSpeedSmoothing * Time.deltaTime;
        
        float fTargetSpeed = bMove ? 1 : 0;    
        fTargetSpeed *= fSpeed;
                
        m_fCurSpeed = Mathf.Lerp(m_fCurSpeed, fTargetSpeed, fSpeedSmoothing);
    }
    #endregion
    #region Direction Change
    /// <summary>
    /// Negates s_nDir and zeroes m_fCurSpeed, so every turn starts from rest. A value of 1 sets no
    /// Y rotation and -1 sets a 180° turn about Y. A value of 0 stays 0 and leaves the rotation as
    /// it was.
    /// </summary>
    private void ChangeDir()
    {
        m_fCurSpeed = 0f;
        
        s_nDir *= -1;
        
        if(s_nDir == 1)
            m_tfSelf.localEulerAngles = new Vector3(0, 0, 0);
        else if(s_nDir == -1)
            m_tfSelf.localEulerAngles = new Vector3(0, 180, 0);
        
        // The local z of each child is derived from the new direction. The tail and super-jump
        // effect get s_nDir * 0.001, and the seven attack-down and seven jump-down transforms get
        // s_nDir * -0.3.
        m_tfTail.localPosition = new Vector3(m_tfTail.localPosition.x, m_tfTail.localPosition.y, s_nDir * 0.001f);
        
        if(m_tfSuperJump.particleSystem.enableEmission)
        {
            m_tfSuperJump.localPosition = new Vector3(m_tfSuperJump.localPosition.x, m_tfSuperJump.localPosition.y, s_nDir * 0.001f);

            // The super-jump texture changes only while it emits, and only when it holds the
            // texture for the opposite side.
            if(s_nDir == 1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpLeft)
                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpRight;
            else if(s_nDir == -1 && m_tfSuperJump.renderer.material.mainTexture == m_texSuperJumpRight)
                m_tfSuperJump.renderer.material.mainTexture = m_texSuperJumpLeft;
        }
        
        m_tfAtkDownAni1.localPosition = new Vector3(m_tfAtkDownAni1.localPosition.x, m_tfAtkDownAni1.localPosition.y, s_nDir * -0.3f);
        m_tfAtkDownAni2.localPosition = new Vector3(m_tfAtkDownAni2.localPosition.x, m_tfAtkDownAni2.localPosition.y, s_nDir * -0.3f);
        m_tfAtkDownAni3.localPosition = new Vector3(m_tfAtkDownAni3.localPosition.x, m_tfAtkDownAni3.localPosition.y, s_nDir * -0.3f);
        m_tfAtkDownAni4.localPosition = new Vector3(m_tfAtkDownAni4.localPosition.x, m_tfAtkDownAni4.localPosition.y, s_nDir * -0.3f);
        m_tfAtkDownAni5.localPosition = new Vector3(m_tfAtkDownAni5.localPosition.x, m_tfAtkDownAni5.localPosition.y, s_nDir * -0.3f);
        m_tfAtkDownAni6.localPosition = new Vector3(m_tfAtkDownAni6.localPosition.x, m_tfAtkDownAni6.localPosition.y, s_nDir * -0.3f);
        m_tfAtkDownAni7.localPosition = new Vector3(m_tfAtkDownAni7.localPosition.x, m_tfAtkDownAni7.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni1.localPosition = new Vector3(m_tfJumpDownAni1.localPosition.x, m_tfJumpDownAni1.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni2.localPosition = new Vector3(m_tfJumpDownAni2.localPosition.x, m_tfJumpDownAni2.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni3.localPosition = new Vector3(m_tfJumpDownAni3.localPosition.x, m_tfJumpDownAni3.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni4.localPosition = new Vector3(m_tfJumpDownAni4.localPosition.x, m_tfJumpDownAni4.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni5.localPosition = new Vector3(m_tfJumpDownAni5.localPosition.x, m_tfJumpDownAni5.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni6.localPosition = new Vector3(m_tfJumpDownAni6.localPosition.x, m_tfJumpDownAni6.localPosition.y, s_nDir * -0.3f);
        m_tfJumpDownAni7.localPosition = new Vector3(m_tfJumpDownAni7.localPosition.x, m_tfJumpDownAni7.localPosition.y, s_nDir * -0.3f);
    }
    #endregion
    /// <summary>
    /// Used on the ground: enters WALK once, marks ice walking, and turns only when the requested
    /// direction differs, in which case ChangeDir zeroes the speed.
    /// </summary>
    private void Walk(short nDir)
    {
	    if(m_ePSState != ePlayerState.WALK)
        {
            SetPlayerState(ePlayerState.WALK);
        }
        
        if(m_bWalkOnIce == false)
            m_bWalkOnIce = true;
        
        if(s_nDir != nDir)
        {
        	ChangeDir();
        }

    }
    #region JumpWalk
    /// <summary>
    /// Steers in the air without changing state; a turn zeroes speed before ChangeDir runs.
    /// </summary>
    private void JumpWalk(short nDir)
    {
        if(s_nDir != nDir)
        {
            m_fCurSpeed = 0f;
            ChangeDir();
        }
        
        if(m_bWalkOnIce == false)
            m_bWalkOnIce = true;
    }
    #endregion
    /// <summary>
    /// During an attack, pressing the facing direction only sets m_bAtkWalking, while pressing the
    /// opposite direction ends the attack by switching to WALK and then turning.
    /// </summary>
    private void AtkWalk(short nDir)
    {
        if(s_nDir != nDir)
        {
            m_fCurSpeed = 1f;
            SetPlayerState(ePlayerState.WALK);
            
            ChangeDir();
        }
        else
            m_bAtkWalking = true;
    }
    #region CarryWalk
    /// <summary>
    /// Same as Walk, but for carrying: enters CARRYWALK once, turns on a direction change, and
    /// marks ice walking.
    /// </summary>
    private void CarryWalk(short nDir)
    {
        if(m_ePSState != ePlayerState.CARRYWALK)
        {
            SetPlayerState(ePlayerState.CARRYWALK);
        }
        
        if(s_nDir != nDir)
        {
        	ChangeDir();
        }

        if(m_bWalkOnIce == false)
            m_bWalkOnIce = true;
    }
    #endregion
    /// <summary>
    /// A jump fires only when grounded, when m_bCanJump is set, and when the request stamped on
    /// entering JUMP or CARRYJUMP is younger than m_fTimeout. Example: request at t = 5.0 with
    /// timeout 0.2 fires at 5.1 but not at 5.3.
    /// </summary>
    private void Jumping()
    {
        // Calls within m_fRepeatTime seconds of the last jump do nothing.
        if(m_fLastJumpTime + m_fRepeatTime > Time.timeSinceLevelLoad)
            return;
        
        // A side hit in the last move zeroes horizontal speed before the takeoff check.
        if((m_cfCollision & CollisionFlags.Sides) != 0)
            m_fCurSpeed = 0f;
        
        if(m_ccPlayer.isGrounded && m_bCanJump && Time.timeSinceLevelLoad < m_fLastButtonTime + m_fTimeout)
        {
            m_fCurVerSpeed = m_fJumpPower;
            
            if(m_ePSState == ePlayerState.CARRYJUMP)
                m_fCurVerSpeed *= m_fCarryPower;
            
            m_bJumping = true;
            
            m_fLastJumpTime = Time.timeSinceLevelLoad;
            // Setting the request time to -10 uses up the request, so the same press cannot start
            // a second jump.
            m_fLastButtonTime = -10.0f;
        }
    }
    #region Hurt
    /// <summary>
    /// Ignored while dead, winning or already hurt, so repeated hits do not restart the hurt state.
    /// Otherwise it enters HURT, sets m_fCurSpeed to -1.5, zeroes vertical speed and stamps
    /// m_fHurtTime.
    /// </summary>
    public void Hurt()
    {
        if(m_ePSState == ePlayerState.DIE || m_ePSState == ePlayerState.WIN || m_ePSState == ePlayerState.HURT)
            return;
        
        SetPlayerState(ePlayerState.HURT);
        m_fCurSpeed = -1.5f;
        m_fCurVerSpeed = 0f;
        
        m_fHurtTime = Time.timeSinceLevelLoad;
    }
    #endregion
    #endregion
}
