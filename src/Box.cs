/*
 * Makes a box that sinks in mud and breaks when hit by a weapon. Touching mud makes its rigidbody
 * kinematic, and FixedUpdate pushes it down until it has sunk its own height. A fast weapon hit
 * breaks it alone or, for a bridge section, breaks the whole section through BrokenBridgeMNG. It
 * remembers the gravity bar, seesaw or mud it rests on so that Destroyed can release it there.
 */
using UnityEngine;

public class Box : MonoBehaviour {
	public float	m_fSinkSpeed	= 0.1f;
	
	public bool		m_bSection;
	private bool	m_bInScreen;
	private bool	m_bDestroyed;
	private float	m_fMudY;
	public BrokenBridgeMNG m_BBManager;
	
	public AudioSource m_asDestroy;

	private Transform m_tfSelf;
	private Transform m_tfBoxAnimation;
	private Transform m_tfActive;
	
	public bool Section { get { return m_bSection; } }
	
	void Awake () {
		m_tfSelf = transform;
		m_tfBoxAnimation = m_tfSelf.FindChild("Animation");
		m_tfBoxAnimation.gameObject.SetActive(false);
		
		m_tfActive = null;
	}
	
	void FixedUpdate () {
		if(m_tfSelf.rigidbody.isKinematic) {
			m_tfSelf.rigidbody.MovePosition(m_tfSelf.position + Vector3.down * m_fSinkSpeed * Time.deltaTime);
			
			// With m_fMudY 2 and a height scale of 1, the box breaks once its y drops below 1; at
			// the default speed of 0.1 per second that takes about ten seconds.
			if(m_fMudY - m_tfSelf.position.y > m_tfSelf.localScale.y) {
				Destroyed();
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.transform.tag == "tag_Gravity" || collision.transform.tag == "tag_Seesaw") {
			m_tfActive = collision.transform;
		}
		else if(collision.transform.tag == "tag_Mud") {
			if(!m_bDestroyed) {
				// FixedUpdate, which does the sinking, runs only while the script is enabled.
				if(!enabled) {
					enabled = true;
				}
				
				m_tfActive = collision.transform;
				// The starting height is taken only on the first mud contact, so later contacts do
				// not restart the sink distance.
				if(!m_tfSelf.rigidbody.isKinematic) {
					m_tfSelf.rigidbody.isKinematic = true;
					m_fMudY = m_tfSelf.position.y;
				}
			}
		}
	}
	
	void OnCollisionExit(Collision collision) {
		if(collision.transform.tag == "tag_Gravity" || collision.transform.tag == "tag_Seesaw" || collision.transform.tag == "tag_Mud") {
			m_tfActive = null;
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		// player가 던진 weapon에 부수어짐
		if(collider.tag == "tag_Weapon") {
			Vector3 vWeaponVelocity = collider.transform.rigidbody.velocity;
			if(Mathf.Abs(vWeaponVelocity.x) > 3.0f || Mathf.Abs(collider.transform.rigidbody.velocity.y) > 3.0f) {
				if(m_bSection && m_BBManager != null) {
					m_BBManager.Break();
				} else {
    				Destroyed();
				}
			}
		}
	}
	
	void OnBecameVisible() {
		if(!m_bInScreen) {
			m_bInScreen = true;
		}
	}
	
	void OnBecameInvisible() {
		if(m_bInScreen) {
			m_bInScreen = false;
		}
	}
	
	public void Destroyed() {
		// Sound plays only within 20 units of the follow camera (z ignored) or while the box is
		// visible.
		if(Vector2.Distance(m_tfSelf.position, SmoothFollow.s_tfSelf.position) < 20.0f || m_bInScreen) {
			// 소리
			if(GameData.g_bSound)
				m_asDestroy.Play(88200/10);
		}

		// The animation is unparented first, since deactivating this object would otherwise hide
		// it too.
		m_tfBoxAnimation.parent = null;
		m_tfBoxAnimation.gameObject.SetActive(true);
		m_tfSelf.gameObject.SetActive(false);
		
		// A gravity bar drops the box from its carried list and load count; a seesaw has its
		// HasObject flag cleared.
		if(m_tfActive != null) {
			if(m_tfActive.tag == "tag_Gravity") {
				GravityBar gravity = m_tfActive.transform.GetComponent<GravityBar>();
				gravity.RemoveObject(m_tfSelf);
			}
			else if(m_tfActive.tag == "tag_Seesaw") {
				SeesawBar seesaw = m_tfActive.transform.GetComponent<SeesawBar>();
				if(seesaw.HasObject) {
					seesaw.HasObject = false;
				}
			}
		
			m_tfActive = null;
		}
		
		// Only a sinking box is made non-kinematic, marked destroyed so later mud contacts are
		// ignored, and disabled.
		if(m_tfSelf.rigidbody.isKinematic) {
			m_tfSelf.rigidbody.isKinematic = false;
		
			if(!m_bDestroyed) {
				m_bDestroyed = true;
			}
		
			if(enabled) {
				enabled = false;
			}
		}
	}
	
	public void CallBridgeManager() {
		if(m_BBManager != null) {
			m_BBManager.Break();
		}
	}
}
