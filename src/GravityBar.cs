/*
 * Drives a platform that sinks while loaded and springs back to its starting height. Boxes and
 * weapons landing on it count as load and start a full-speed descent. Monsters and items are only
 * carried, moved by the same amount as the bar. When the load is gone, or the player who hit it
 * moves away, the bar slows to a stop. It then returns upward, first speeding up and then braking,
 * and disables itself at rest.
 */
using UnityEngine;
using System.Collections;

public class GravityBar : MonoBehaviour {
	
	public float	m_fSpeed		= 5.0f;
	/// <summary>
	/// Overwritten in Awake from speed and distance.
	/// </summary>
	private float	m_fAcceleration	= 2.5f;
	public float	m_fAccDis		= 2.5f;
	/// <summary>
	/// Negative until the first PlayerHit caches the contact distance.
	/// </summary>
	private	float	m_fHeight		= -1.0f;
	
	private	float	m_fPosY;
	private bool	m_bCollide;
	private bool	m_bBack;
	/// <summary>
	/// m_fBrakeDis is the distance below the start where the return switches from speeding up to
	/// slowing down.
	/// </summary>
	private float   m_fBrakeDis = 5, m_fCurSpeed;
	/// <summary>
	/// Number of boxes and weapons on the bar; only these hold it down.
	/// </summary>
	private int 	m_nCount;
	
	private Transform 		m_tfSelf;
	private Transform		m_tfPlayer;
	private ArrayList 		m_arrayOther;
	
	void Awake () {
		m_tfSelf 		= transform;
		m_tfPlayer 		= GameObject.FindGameObjectWithTag("tag_Player").transform;
		m_arrayOther 	= new ArrayList();
		
		m_fPosY 		= m_tfSelf.position.y;
		// v²/(2d) is the constant rate that brings speed v to zero over distance d: speed 5 and
		// m_fAccDis 2.5 give 25 / 5 = 5 units per second squared.
		m_fAcceleration = (m_fSpeed * m_fSpeed) / (m_fAccDis * 2);
	}
	
	void FixedUpdate () {
		// A zero speed leaves the bar fixed.
		if(m_fSpeed != 0) {
			// 돌아감
			if(m_bBack) {
				// Carried objects move by the same step so they stay on the bar.
				if(m_tfSelf.position.y < m_fPosY) {
					m_tfSelf.Translate(Vector3.up * Time.deltaTime * m_fCurSpeed);
					
					foreach(Transform tfChild in m_arrayOther) {
						tfChild.Translate(Vector3.up * Time.deltaTime * m_fCurSpeed);
					}
				}
				
				// Far below rest the bar accelerates up to m_fSpeed; inside the brake distance it
				// slows, but never below 0.1, so it keeps rising until it passes rest.
				if(m_fPosY - m_tfSelf.position.y > m_fBrakeDis) {
					if(m_fCurSpeed < m_fSpeed) {
						m_fCurSpeed += m_fAcceleration * Time.deltaTime;
					}
					if(m_fCurSpeed > m_fSpeed) {
						m_fCurSpeed = m_fSpeed;
					}
				} else if(m_fPosY - m_tfSelf.position.y > 0 && m_fPosY - m_tfSelf.position.y <= m_fBrakeDis) {
					if(m_fCurSpeed > 0.1f) {
						m_fCurSpeed -= m_fAcceleration * Time.deltaTime;
					}
					if(m_fCurSpeed < 0.1f) {
						m_fCurSpeed = 0.1f;
					}
				} else if(m_fPosY - m_tfSelf.position.y < 0) {
					// Once above rest, the bar snaps to the start height with z set to 0 and stops
					// running until new load arrives.
					m_bBack = false;
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fPosY, 0);
					enabled = false;
				}
			}
			// 충돌
			else if(m_bCollide) {
				if(m_tfSelf.position.y <= m_fPosY) {
					m_tfSelf.Translate(Vector3.up * Time.deltaTime * m_fCurSpeed);
					
					foreach(Transform tfChild in m_arrayOther) {
						tfChild.Translate(Vector3.up * Time.deltaTime * m_fCurSpeed);
					}
						
					// The bar turns back only when it is unloaded and the player is farther than
					// m_fHeight from it vertically.
					if(m_nCount == 0) {
						if(Mathf.Abs(m_tfSelf.position.y - m_tfPlayer.position.y) > m_fHeight) {
							if(m_fCurSpeed < 0) {
								m_fCurSpeed += m_fAcceleration * Time.deltaTime;
							}
							if(m_fCurSpeed > 0) {
								m_fCurSpeed = 0;
								m_bCollide 	= false;
								m_bBack 	= true;
								// The brake distance is half the dip depth, capped at m_fAccDis
								// for deep dips: depth 3 gives 1.5, depth 6 gives 2.5, and at
								// exactly 2 × m_fAccDis both rules give m_fAccDis.
								m_fBrakeDis	= m_fPosY - m_tfSelf.position.y;
								if(m_fBrakeDis >= m_fAccDis * 2) {
									m_fBrakeDis = m_fAccDis;
								} else {
									m_fBrakeDis *= 0.5f;
								}
							}
						}
					}
				}
				else if(m_tfSelf.position.y > m_fPosY) {
					// Keeps the bar from rising past its start height.
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fPosY, 0);
				}
			} 
			else {
				if(m_tfSelf.position.y <= m_fPosY) {
					m_tfSelf.Translate(Vector3.up * Time.deltaTime * m_fCurSpeed);
					
					foreach(Transform tfChild in m_arrayOther) {
						tfChild.Translate(Vector3.up * Time.deltaTime * m_fCurSpeed);
					}
				}
				else if(m_tfSelf.position.y > m_fPosY) {
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fPosY, 0);
				}
				
				if(m_nCount == 0) {
					// The negative speed moves the bar down; adding the acceleration slows the
					// descent until the speed turns positive, which ends the dip.
					if(m_fCurSpeed < 0) {
						m_fCurSpeed += m_fAcceleration * Time.deltaTime;
					}
					if(m_fCurSpeed > 0) {
						m_fCurSpeed = 0;
						m_bCollide 	= false;
						m_bBack 	= true;
						m_fBrakeDis	= m_fPosY - m_tfSelf.position.y;
						if(m_fBrakeDis > m_fAccDis * 2) {
							m_fBrakeDis = m_fAccDis;
						} else {
							m_fBrakeDis *= 0.5f;
						}
					}
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.transform.tag == "tag_Box" || collision.transform.tag == "tag_Weapon") {
			if(!m_arrayOther.Contains(collision.transform)) {
				m_arrayOther.Add(collision.transform);
				m_nCount++;
			
				// Any new load restarts a full-speed descent and cancels a return in progress.
				if(m_fCurSpeed != -m_fSpeed) {
					m_fCurSpeed = -m_fSpeed;
				}
	
				if(m_bBack) {
					m_bBack = false;
				}
	
				if(!enabled) {
					enabled = true;
				}
			}
			
		} else if (collision.transform.tag == "tag_Monster" || collision.transform.tag == "tag_MonsterBody" || collision.transform.tag == "tag_Item") {
		    // A body part registers its parent, so the whole monster moves with the bar.
		    if(collision.transform.tag == "tag_MonsterBody") {
				if(!m_arrayOther.Contains(collision.transform.parent)) {
					m_arrayOther.Add(collision.transform.parent); 
				}
			} else {
				if(!m_arrayOther.Contains(collision.transform)) {
					m_arrayOther.Add(collision.transform);
				}
			}
		}
	}
	
	void OnCollisionExit(Collision collision) {
		if(collision.transform.tag == "tag_Box" || collision.transform.tag == "tag_Weapon") {
			m_arrayOther.Remove(collision.transform);
			m_nCount--;
			// Clamped so that an exit for an object already uncounted leaves the count at zero.
			if(m_nCount < 0) {
				m_nCount = 0;
			}
		} else if (collision.transform.tag == "tag_Monster" || collision.transform.tag == "tag_MonsterBody" || collision.transform.tag == "tag_Item") {
		    if(collision.transform.tag == "tag_MonsterBody") {
				m_arrayOther.Remove(collision.transform.parent); 
			} else {
				m_arrayOther.Remove(collision.transform);
			}
		}
	}
	
	public void PlayerHit(float fPlayerHeight) {
		m_bCollide = true;
		
		if(m_bBack) {
			m_bBack = false;
		}
		
		if(m_fCurSpeed != -m_fSpeed) {
			m_fCurSpeed = -m_fSpeed;
		}
		
		if(m_fHeight < 0) {
			// Cached once as half of the player height plus the bar's height scale, e.g. (2 + 1) ×
			// 0.5 = 1.5.
			m_fHeight = (fPlayerHeight + m_tfSelf.localScale.y) * 0.5f;
		}
	}
	
	public void RemoveObject(Transform tfOther) {
		// Box.Destroyed calls this for a box resting on the bar; the count is decremented without
		// checking the list, so the clamp keeps repeated calls at zero.
		m_arrayOther.Remove(tfOther);
		m_nCount--;
		if(m_nCount < 0) {
			m_nCount = 0;
		}
	}
}
