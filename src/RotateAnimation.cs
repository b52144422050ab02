/*
 * Spins the object around its local Z axis by m_fRotation per second, with the sign set by
 * m_bClockwise. When m_bChange is set, the spin reverses every m_fTime seconds. The script runs
 * only while its renderer is visible.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour {

	public float	m_fTime	=	5;
	public bool		m_bChange;
	private float	m_fChangeTime;
	public bool		m_bClockwise	=	true;
	public float	m_fRotation	=	10;
	private Transform	m_tfSelf;
	// Use this for initialization
	void Awake () {
		m_tfSelf	=	this.transform;
		// The reversal timer starts when Awake runs.
		m_fChangeTime	=	Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bChange){
			// With m_fTime 5, the spin reverses every 5 s.
			if((Time.timeSinceLevelLoad - m_fChangeTime > m_fTime)){
				m_fRotation		*=	-1;
				m_fChangeTime	=	Time.timeSinceLevelLoad;
			}
		}
		
		if(m_bClockwise){
			m_tfSelf.RotateAroundLocal(Vector3.back,m_fRotation * Time.deltaTime);
		}else{
			m_tfSelf.RotateAroundLocal(Vector3.forward,m_fRotation * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Update is stopped while no camera sees the renderer.
	/// </summary>
	void OnBecameVisible(){
		this.enabled	=	true;
	}
	
	void OnBecameInvisible(){
		this.enabled	=	false;
	}
}
