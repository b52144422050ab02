/*
 * Animates a flower from horizontal sprite sheets with 224-pixel frames, cycling normal, eat and
 * spit states. SetState swaps the texture and frame time and restarts the loop count. Update moves
 * from eating to spitting after three loops, clearing Player.s_bEaten, and back to normal after
 * one spit loop. Off screen, the script disables itself in the normal state, and OnBecameVisible
 * turns it back on.
 */
using UnityEngine;

public class EdibleFlower : MonoBehaviour {
	public enum eEFState {
		ES_NORMAL,
		ES_EAT,
		ES_SPIT
	}
	
	private const int	TEX_EF_WIDTH = 224;
	
	private bool		m_bInScreen;
	private int			m_nCurFrameNum 	= 1;
	private int 		m_nLoopCount;
	private float 		m_fCurFrameTime;
	private float 		m_fFrameOffset;
	private float 		m_fFrameStartTime;
	
	private Transform	m_tfSelf;
	private Transform	m_tfAnimation;
	
	/// <summary>
	/// Starts as ES_EAT so that Awake's SetState(ES_NORMAL) is not skipped by the same-state check.
	/// </summary>
	private eEFState	    m_eESState 		= eEFState.ES_EAT;
	
	public Texture2D		m_texNormal;
	public Texture2D		m_texEat;
	public Texture2D		m_texSpit;

    public AudioSource      m_asEat;
	
	public eEFState	State		{ get { return m_eESState; } }
	
	void Awake() {
		m_tfSelf = transform;
		m_tfAnimation = m_tfSelf.FindChild("Animation");
		
		SetState(eEFState.ES_NORMAL);
	}
	
	void Update() {
		switch(m_eESState) {
		case eEFState.ES_NORMAL:
			break;
		case eEFState.ES_EAT:
			if(m_nLoopCount >= 3) {
				SetState(eEFState.ES_SPIT);
				Player.s_bEaten = false;
			}
			break;
		case eEFState.ES_SPIT:
			if(m_nLoopCount > 0) {
				SetState(eEFState.ES_NORMAL);
			}
			break;
		};
		
		PlayAnimation();
	}

	void OnBecameVisible() {
		if(!m_bInScreen) {
			m_bInScreen = true;
		}

		if(!enabled) {
			enabled = true;
		}
	}
	
	void OnBecameInvisible() {
		if(m_bInScreen) {
			m_bInScreen = false;
		}
	}
	
	public void SetState(eEFState eESState) {
		if(m_eESState == eESState)
			return;
			
		m_eESState = eESState;
		
		// 먹이사슬 소리
		if(m_eESState == eEFState.ES_EAT) {
			if(Vector2.Distance(m_tfSelf.position, SmoothFollow.s_tfSelf.position) < 20.0f || m_bInScreen) {
				if(GameData.g_bSound)
					m_asEat.Play();
			}
		}
		
		m_nLoopCount 		= 0;
		m_fFrameOffset 		= 0.0f;
		m_fFrameStartTime	= Time.timeSinceLevelLoad;
		
		// Must run before the scale line, because GetAnimationTex updates m_nCurFrameNum, which
		// sets the frame width.
		m_tfAnimation.renderer.material.mainTexture = GetAnimationTex(eESState);
		m_tfAnimation.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fFrameOffset, 0.0f));
		m_tfAnimation.renderer.material.SetTextureScale("_MainTex", new Vector2(1.0f / m_nCurFrameNum, 1));

		if(enabled && !m_bInScreen) {
			if(m_eESState == eEFState.ES_NORMAL) {
				enabled = false;
			}
		}
	}
	
	private Texture2D GetAnimationTex(eEFState eESState) {
		Texture2D texRet = null;
		
		switch(eESState) {
		case eEFState.ES_NORMAL:
			texRet = m_texNormal;
			m_fCurFrameTime = 0.3f;
			break;
		case eEFState.ES_EAT:
			texRet = m_texEat;
			m_fCurFrameTime = 0.1f;
			break;		
		case eEFState.ES_SPIT:
			texRet = m_texSpit;
			m_fCurFrameTime = 0.2f;
			break;
		}
		
		// A 1344-pixel sheet gives 6 frames, so each frame covers a 1/6 slice of the texture.
		m_nCurFrameNum = texRet.width / TEX_EF_WIDTH;
		
		return texRet;
	}
	
	// Animation Play
	private void PlayAnimation()
	{
		m_tfAnimation.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fFrameOffset, 0.0f));
			
		// The offset steps by one frame width each time the state's frame time has passed.
		if(Time.timeSinceLevelLoad - m_fFrameStartTime > m_fCurFrameTime) {
			m_fFrameOffset += 1.0f / m_nCurFrameNum;
			m_fFrameStartTime = Time.timeSinceLevelLoad;
		}
		// With 4 frames the offsets go 0, 0.25, 0.5, 0.75, then 1.0 exceeds 0.75, wraps to 0 and
		// the loop count rises; the tiny margin keeps rounding at the last frame from wrapping
		// early.
		if(m_fFrameOffset > (1.0f / m_nCurFrameNum * (m_nCurFrameNum - 1)) + 0.0000001f) {
			m_fFrameOffset = 0.0f;
			m_nLoopCount++;
		}
	}
}
