/*
 * Drives an enemy projectile that flies left in its own space. It explodes on any collision, on
 * touching the player or a weapon, or once it is over 35 units from the follow camera while off
 * screen. Hitting the player costs life through GameUI. Exploding shows the shared DieEffect and
 * then hides the bullet. A visible bullet shows its particle tail, and an invisible one clears it.
 */
using UnityEngine;

public class MonsterBullet : MonoBehaviour {
	
	private bool		m_bInScreen;

	private Transform m_tfSelf;
	private Transform m_tfTail;
	private Transform m_tfDieEffect;

	public Player	m_player;
	public AudioSource m_asExplode;

	public int 			m_nAP 	= 1;
	public float		m_fSpeed	= 1.0f;
	
	void Awake() {
		m_tfSelf = transform;
		m_tfTail = m_tfSelf.FindChild("Tail");
		// DieEffect is a sibling under the same parent, so it stays active when the bullet is
		// hidden.
		m_tfDieEffect = m_tfSelf.parent.FindChild("DieEffect");
	}
	
	void Update () {
		// 움직임
		m_tfSelf.Translate(Vector3.left * Time.deltaTime * m_fSpeed);
		
		// 스크린 밖으로 나가면 사라짐
		if(Vector2.Distance(m_tfSelf.position, SmoothFollow.s_tfSelf.position) > 35.0f) {
			if(!m_bInScreen) {
				Destroyed();
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision != null) {
			Destroyed();
		}
	}
	
	void OnCollisionStay(Collision collision) {
		if(collision != null) {
			Destroyed();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.tag == "tag_Player") {
			// A hit clears m_bFirstHurt, so no further damage is dealt until the flag is set
			// again.
			if(m_player.m_bFirstHurt) {
				if((m_player.m_ePSState != Player.ePlayerState.HURT) && (m_player.m_ePSState != Player.ePlayerState.DIE) && (m_player.m_ePSState != Player.ePlayerState.WIN)) {
					m_player.m_bFirstHurt = false;
					GameUI.s_nLife -= m_nAP;
					// With life 1 and m_nAP 1, life becomes 0, Hurt is not called and only the
					// life-change flag is raised; a negative result is clamped to 0.
					if(GameUI.s_nLife < 0) {
						GameUI.s_nLife = 0;
					}
					else if(GameUI.s_nLife > 0) {
		  				m_player.Hurt();
					}
					GameUI.s_bLifeChange = true;
				}
			}

			// The bullet explodes even when no damage was dealt.
			Destroyed();
		}
		else if(collider.tag == "tag_Weapon") {
			Weapon weapon = collider.transform.GetComponent<Weapon>();
			// Only a standing or attacking weapon is stopped and destroyed; the bullet explodes
			// either way.
			if((weapon.WeaponState == Weapon.eWeaponState.WS_STAND) || (weapon.WeaponState == Weapon.eWeaponState.WS_ATTACK))
			{
				collider.transform.gameObject.rigidbody.velocity = new Vector3(0, 0, 0);
				weapon.Destroyed();
			}

			Destroyed();
		}
	}
	
	void OnBecameVisible() {
		if(!enabled) {
			enabled = true;
		}
		
		if(!m_bInScreen) {
			m_bInScreen = true;
		}
		
		if(!m_tfTail.gameObject.activeSelf) {
			m_tfTail.gameObject.SetActive(true);
		}
		
		if(!m_tfTail.particleEmitter.emit) {
			m_tfTail.particleEmitter.emit = true;
		}
	}
	
	void OnBecameInvisible() {
		if(m_bInScreen) {
			m_bInScreen = false;
		}
		
		if(m_tfTail != null) {
			if(m_tfTail.particleEmitter.emit) {
				m_tfTail.particleEmitter.emit = false;
				m_tfTail.particleEmitter.ClearParticles();
				m_tfTail.gameObject.SetActive(false);
			}
		}
	}
	
	void Destroyed() {
		// 폭발
		if(Vector2.Distance(m_tfSelf.position, SmoothFollow.s_tfSelf.position) < 20.0f || m_bInScreen) {
			// 사운드
			if(GameData.g_bSound)
				m_asExplode.Play();

			// Sound and effect happen only near the camera or on screen. Moving the shared parent,
			// which holds both bullet and effect, places the effect where the bullet was.
			m_tfDieEffect.parent.position = m_tfSelf.position;
			if(!m_tfDieEffect.gameObject.activeSelf) {
				m_tfDieEffect.gameObject.SetActive(true);
			}
			
			// Emit() fires a single burst when the effect is not already emitting continuously.
			if(!m_tfDieEffect.particleEmitter.emit) {
				m_tfDieEffect.particleEmitter.Emit();
			}
		}

		if(m_tfTail != null) {
			if(m_tfTail.particleEmitter.emit) {
		   		m_tfTail.particleEmitter.emit = false;
			}
		}
		
		if(m_tfSelf != null) {
			// Hiding the bullet happens whether or not the explosion was shown.
			m_tfSelf.gameObject.SetActive(false);
		}
	}
}
