/*
 * Moves this object in one of three modes. Awake turns the inspector values into signed per-axis
 * speeds, a ramp of a quarter of each range and a matching acceleration; FixedUpdate moves the
 * object and eases the current speeds. LINE runs each axis back and forth between its start and
 * end on its own; OBLIQUE does the same along the diagonal from (m_fStartX, m_fStartY) to
 * (m_fEndX, m_fEndY); AROUND orbits a point while keeping its starting rotation.
 */
using UnityEngine;

public class MoveBar : MonoBehaviour {

	public enum MoveType{
		LINE,
		AROUND,
		OBLIQUE
	}

	public MoveType m_mtType = MoveType.LINE;

	public float m_fStartX;
	public float m_fStartY;

	Transform m_tfSelf;

	/// <summary>
	/// In LINE and OBLIQUE, m_bLeft and m_bUp give the current direction, and Awake and every
	/// turnaround keep the signs of m_fSpeedX and m_fSpeedY matched to them: negative when moving
	/// left or down.
	/// </summary>
	public bool m_bLeft = true;

	public bool m_bUp = true;

	public float m_fSpeedX = 5;
	public float m_fEndX = 10;

	float m_fCurSpeedX = 5;
	/// <summary>
	/// Ramp length and acceleration follow a = v*v/(2d), so a speed that starts from zero reaches
	/// full speed just as it covers the ramp.
	/// </summary>
	float m_fAccDisX = 2;
	float m_fAccelerationX = 2;

	public float m_fSpeedY = 5;
	public float m_fEndY = 10;	
	float m_fCurSpeedY = 5;
	float m_fAccDisY = 2;
	float m_fAccelerationY = 2;

	void Awake(){
		m_tfSelf = this.transform;

		switch(m_mtType){
		case MoveType.LINE:
			if (m_bLeft && m_fSpeedX > 0 || !m_bLeft && m_fSpeedX < 0) {
				m_fSpeedX *= -1;
			}

			if (m_bUp && m_fSpeedY < 0 || !m_bUp && m_fSpeedY > 0) {
				m_fSpeedY *= -1;
			}
			
			m_fCurSpeedX = m_fSpeedX;
			// Example: start 0, end 10 and speed 5 give a ramp of 2.5 and an acceleration of 25 /
			// 5 = 5, so the object speeds up over 0 to 2.5, cruises to 7.5 and slows over the last
			// 2.5.
			m_fAccDisX = (m_fEndX - m_fStartX) * 0.25f;
			m_fAccelerationX = m_fSpeedX * m_fSpeedX / (m_fAccDisX * 2);

			m_fCurSpeedY = m_fSpeedY;
			m_fAccDisY = (m_fEndY - m_fStartY) * 0.25f;
			m_fAccelerationY = m_fSpeedY * m_fSpeedY / (m_fAccDisY * 2);
			break;
		case MoveType.AROUND:
			// In this mode m_fSpeedY holds the starting z rotation, not a speed.
			m_fSpeedY = m_tfSelf.localEulerAngles.z;
			break;
		case MoveType.OBLIQUE:
			if (m_fSpeedX < 0) {
				m_fSpeedX *= -1;
			}

			float disX = m_fEndX - m_fStartX;
			float disY = m_fEndY - m_fStartY;

			// Splits the speed along the diagonal: start (0,0), end (4,3) and speed 5 give a
			// length of 5, an x speed of 4 and a y speed of 3.
			m_fSpeedX = m_fSpeedX * disX / Mathf.Sqrt (disX * disX + disY * disY);
			m_fSpeedY = disY / disX * m_fSpeedX;

			// If the object already sits on the edge it would move toward, that direction is
			// flipped first.
			if ((m_bLeft && m_tfSelf.position.x <= m_fStartX) || (!m_bLeft && m_tfSelf.position.x >= m_fEndX)) {
				m_bLeft = !m_bLeft;
			}
			if ((m_bUp && m_tfSelf.position.y >= m_fEndY) || (!m_bUp && m_tfSelf.position.y <= m_fStartY)) {
				m_bUp = !m_bUp;
			}

			if (m_bLeft) {
				m_fSpeedX *= -1;
			}
			if (!m_bUp) {
				m_fSpeedY *= -1;
			}

			m_fCurSpeedX = m_fSpeedX;
			// With the example above, the ramps are 1 and 0.75 and the accelerations are 8 and 6,
			// so both axes reach full speed after the same 0.5 s and stay on the diagonal.
			m_fAccDisX = disX * 0.25f;
			m_fAccelerationX = m_fSpeedX * m_fSpeedX / (m_fAccDisX * 2);

			m_fCurSpeedY = m_fSpeedY;
			m_fAccDisY = disY * 0.25f;
			m_fAccelerationY = m_fSpeedY * m_fSpeedY / (m_fAccDisY * 2);
			break;
		}
	}

	void FixedUpdate(){
		switch(m_mtType){
		case MoveType.LINE:
			// A zero target speed leaves the axis still; the y block below works the same way,
			// with !m_bUp in the place of m_bLeft.
			if (m_fSpeedX != 0) {
				// The object moves only inside the range; an overshoot is snapped back to the
				// edge, with z set to 0, and the logic below then handles it as being at the edge.
				if (m_tfSelf.position.x >= m_fStartX && m_tfSelf.position.x <= m_fEndX) {
					// Translate uses the object's own right axis, and inside FixedUpdate
					// Time.deltaTime gives the fixed step.
					m_tfSelf.Translate(Vector3.right * Time.deltaTime * m_fCurSpeedX);
				} else if (m_tfSelf.position.x < m_fStartX) {
					m_tfSelf.position = new Vector3(m_fStartX, m_tfSelf.position.y, 0);
				} else if (m_tfSelf.position.x > m_fEndX) {
					m_tfSelf.position = new Vector3(m_fEndX, m_tfSelf.position.y, 0);
				}
				if (m_bLeft) {
					// When moving left, it speeds up toward the full negative speed outside the
					// ramp and slows inside the ramp, keeping a size of at least 0.1 so it still
					// reaches the edge. At the edge it reverses the target speed and restarts from
					// zero.
					if (m_tfSelf.position.x > m_fStartX + m_fAccDisX) {
						if (m_fCurSpeedX > m_fSpeedX) {
							m_fCurSpeedX -= m_fAccelerationX * Time.deltaTime;
						}
						if (m_fCurSpeedX < m_fSpeedX) {
							m_fCurSpeedX = m_fSpeedX;
						}
					}else if (m_tfSelf.position.x <= m_fStartX + m_fAccDisX && m_tfSelf.position.x > m_fStartX) {
						if (m_fCurSpeedX < 0) {
							m_fCurSpeedX += m_fAccelerationX * Time.deltaTime;
						}
						if (m_fCurSpeedX > -0.1f) {
							m_fCurSpeedX = -0.1f;
						}
					}else if (m_tfSelf.position.x <= m_fStartX) {
						m_bLeft = false;
						m_fSpeedX *= -1;
						m_fCurSpeedX = 0;
					}
				}else {
					if (m_tfSelf.position.x < m_fEndX - m_fAccDisX) {
						if (m_fCurSpeedX < m_fSpeedX) {
							m_fCurSpeedX += m_fAccelerationX * Time.deltaTime;
						}
						if (m_fCurSpeedX > m_fSpeedX) {
							m_fCurSpeedX = m_fSpeedX;
						}
					}else if (m_tfSelf.position.x >= m_fEndX - m_fAccDisX && m_tfSelf.position.x < m_fEndX) {
						if (m_fCurSpeedX > 0) {
							m_fCurSpeedX -= m_fAccelerationX * Time.deltaTime;
						}
						if (m_fCurSpeedX < 0.1f) {
							m_fCurSpeedX = 0.1f;
						}
					}else if (m_tfSelf.position.x >= m_fEndX) {
						m_bLeft = true;
						m_fSpeedX *= -1;
						m_fCurSpeedX = 0;
					}
				}
			}
			
			if (m_fSpeedY != 0) {
				if (m_tfSelf.position.y >= m_fStartY && m_tfSelf.position.y <= m_fEndY) {
					m_tfSelf.Translate(Vector3.up * Time.deltaTime * m_fCurSpeedY);
				} else if (m_tfSelf.position.y < m_fStartY) {
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fStartY, 0);
				} else if (m_tfSelf.position.y > m_fEndY) {
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fEndY, 0);
				}
				if (!m_bUp) {
					if (m_tfSelf.position.y > m_fStartY + m_fAccDisY) {
						if (m_fCurSpeedY > m_fSpeedY) {
							m_fCurSpeedY -= m_fAccelerationY * Time.deltaTime;
						}
						if (m_fCurSpeedY < m_fSpeedY) {
							m_fCurSpeedY = m_fSpeedY;
						}
					} else if (m_tfSelf.position.y <= m_fStartY + m_fAccDisY && m_tfSelf.position.y > m_fStartY) {
						if (m_fCurSpeedY < 0) {
							m_fCurSpeedY += m_fAccelerationY * Time.deltaTime;
						}
						if (m_fCurSpeedY > -0.1f) {
							m_fCurSpeedY = -0.1f;
						}
					} else if (m_tfSelf.position.y <= m_fStartY) {
						m_bUp = true;
						m_fSpeedY *= -1;
						m_fCurSpeedY = 0;
					}
				} else {
					if (m_tfSelf.position.y < m_fEndY - m_fAccDisY) {
						if (m_fCurSpeedY < m_fSpeedY) {
							m_fCurSpeedY += m_fAccelerationY * Time.deltaTime;
						}
						if (m_fCurSpeedY > m_fSpeedY) {
							m_fCurSpeedY = m_fSpeedY;
						}
					} else if (m_tfSelf.position.y >= m_fEndY - m_fAccDisY && m_tfSelf.position.y < m_fEndY) {
						if (m_fCurSpeedY > 0) {
							m_fCurSpeedY -= m_fAccelerationY * Time.deltaTime;
						}
						if (m_fCurSpeedY < 0.1f) {
							m_fCurSpeedY = 0.1f;
						}
					} else if (m_tfSelf.position.y >= m_fEndY) {
						m_bUp = false;
						m_fSpeedY *= -1;
						m_fCurSpeedY = 0;
					}
				}
			}

			break;
		case MoveType.AROUND:
			// Orbits the point (m_fStartX, m_fEndX, 0) about the back axis at m_fSpeedX degrees
			// per second, then restores the stored z angle so the object keeps facing the same
			// way.
			m_tfSelf.RotateAround(new Vector3(m_fStartX, m_fEndX, 0), Vector3.back, m_fSpeedX * Time.deltaTime);
			m_tfSelf.localEulerAngles = new Vector3(0, 0, m_fSpeedY);
			break;
		case MoveType.OBLIQUE:
			// The object moves only inside the rectangle spanned by the start and end; outside it,
			// each axis is clamped back separately.
			if (m_tfSelf.position.x >= m_fStartX && m_tfSelf.position.x <= m_fEndX 
			    && m_tfSelf.position.y >= m_fStartY && m_tfSelf.position.y <= m_fEndY) {
				m_tfSelf.Translate (Vector3.right * Time.deltaTime * m_fCurSpeedX + Vector3.up * Time.deltaTime * m_fCurSpeedY);
			} else {
				if(m_tfSelf.position.x < m_fStartX){
					m_tfSelf.position = new Vector3(m_fStartX, m_tfSelf.position.y, 0);
				}
				if(m_tfSelf.position.x > m_fEndX){
					m_tfSelf.position = new Vector3(m_fEndX, m_tfSelf.position.y, 0);
				}
				if(m_tfSelf.position.y < m_fStartY){
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fStartY, 0);
				}
				if(m_tfSelf.position.y > m_fEndY){
					m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_fEndY, 0);
				}
			}
			if (m_bLeft) {
				if (m_tfSelf.position.x > m_fStartX + m_fAccDisX) {
					if (m_fCurSpeedX > m_fSpeedX) {
						m_fCurSpeedX -= m_fAccelerationX * Time.deltaTime;
					}
					if (m_fCurSpeedX < m_fSpeedX) {
						m_fCurSpeedX = m_fSpeedX;
					}
				}else if (m_tfSelf.position.x <= m_fStartX + m_fAccDisX && m_tfSelf.position.x > m_fStartX) {
					if (m_fCurSpeedX < 0) {
						m_fCurSpeedX += m_fAccelerationX * Time.deltaTime;
					}
					if (m_fCurSpeedX > -0.1f) {
						m_fCurSpeedX = -0.1f;
					}
				}else if (m_tfSelf.position.x <= m_fStartX) {
					// An x edge reverses both axes; the y block below then already sees the new
					// m_bUp and does not reverse again in the same step.
					m_bLeft = false;
					m_fSpeedX *= -1;
					m_fCurSpeedX = 0;

					m_bUp = !m_bUp;
					m_fSpeedY *= -1;
					m_fCurSpeedY = 0;
				}
			}else {
				if (m_tfSelf.position.x < m_fEndX - m_fAccDisX) {
					if (m_fCurSpeedX < m_fSpeedX) {
						m_fCurSpeedX += m_fAccelerationX * Time.deltaTime;
					}
					if (m_fCurSpeedX > m_fSpeedX) {
						m_fCurSpeedX = m_fSpeedX;
					}
				}else if (m_tfSelf.position.x >= m_fEndX - m_fAccDisX && m_tfSelf.position.x < m_fEndX) {
					if (m_fCurSpeedX > 0) {
						m_fCurSpeedX -= m_fAccelerationX * Time.deltaTime;
					}
					if (m_fCurSpeedX < 0.1f) {
						m_fCurSpeedX = 0.1f;
					}
				}else if(m_tfSelf.position.x >= m_fEndX){
					m_bLeft = true;
					m_fSpeedX *= -1;
					m_fCurSpeedX = 0;
					
					m_bUp = !m_bUp;
					m_fSpeedY *= -1;
					m_fCurSpeedY = 0;
				}
			}

			if (!m_bUp) {
				if (m_tfSelf.position.y > m_fStartY + m_fAccDisY) {
					if (m_fCurSpeedY > m_fSpeedY) {
						m_fCurSpeedY -= m_fAccelerationY * Time.deltaTime;
					}
					if (m_fCurSpeedY < m_fSpeedY) {
						m_fCurSpeedY = m_fSpeedY;
					}
				} else if (m_tfSelf.position.y <= m_fStartY + m_fAccDisY && m_tfSelf.position.y > m_fStartY) {
					if (m_fCurSpeedY < 0) {
						m_fCurSpeedY += m_fAccelerationY * Time.deltaTime;
					}
					if (m_fCurSpeedY > -0.1f) {
						m_fCurSpeedY = -0.1f;
					}
				} else if (m_tfSelf.position.y <= m_fStartY) {
					// Likewise, a y edge reached first also reverses x, so both axes turn
					// together.
					m_bUp = true;
					m_fSpeedY *= -1;
					m_fCurSpeedY = 0;

					m_bLeft = !m_bLeft;
					m_fSpeedX *= -1;
					m_fCurSpeedX = 0;
				}
			} else {
				if (m_tfSelf.position.y < m_fEndY - m_fAccDisY) {
					if (m_fCurSpeedY < m_fSpeedY) {
						m_fCurSpeedY += m_fAccelerationY * Time.deltaTime;
					}
					if (m_fCurSpeedY > m_fSpeedY) {
						m_fCurSpeedY = m_fSpeedY;
					}
				} else if (m_tfSelf.position.y >= m_fEndY - m_fAccDisY && m_tfSelf.position.y < m_fEndY) {
					if (m_fCurSpeedY > 0) {
						m_fCurSpeedY -= m_fAccelerationY * Time.deltaTime;
					}
					if (m_fCurSpeedY < 0.1f) {
						m_fCurSpeedY = 0.1f;
					}
				} else if (m_tfSelf.position.y >= m_fEndY) {
					m_bUp = false;
					m_fSpeedY *= -1;
					m_fCurSpeedY = 0;

					m_bLeft = !m_bLeft;
					m_fSpeedX *= -1;
					m_fCurSpeedX = 0;
				}
			}
			
			break;
		}
	}
}
