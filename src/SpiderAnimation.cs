/*
 * Lowers the object along its local forward axis once it has been visible for m_fTime seconds,
 * stretching m_tfCobweb in z with the vertical drop. With m_bBack it swings between the start
 * height and m_fDis below it. Visibility callbacks restart or stop the whole motion.
 */
using UnityEngine;

public class SpiderAnimation : MonoBehaviour {

	public float m_fSpeed = 2f;
	public float m_fDis = 5f;
	public float m_fTime = 1f;
	public bool m_bBack = false;

	private bool m_bStart = false;
	private float m_fStartTime;
	private Vector3 m_vecInitPos;
	private Transform m_tfSelf;
	public Transform m_tfCobweb;

	void Awake()
	{
		m_tfSelf = transform;
		m_vecInitPos = m_tfSelf.position;
	
		// The web starts flat, with zero z scale, at the start point.
		m_tfCobweb.localScale = new Vector3( m_tfCobweb.localScale.x , m_tfCobweb.localScale.y , 0f );
		m_tfCobweb.position = new Vector3( m_vecInitPos.x , m_vecInitPos.y , m_tfCobweb.position.z );
	}

	// Update is called once per frame
	void Update () 
	{
		if( m_bStart && ( Time.timeSinceLevelLoad - m_fStartTime > m_fTime ) )
		{
			m_tfSelf.Translate( Vector3.forward * Time.deltaTime * m_fSpeed );

			// Web length is a tenth of the drop: a drop of 5 gives z scale 0.5.
			m_tfCobweb.localScale = new Vector3( m_tfCobweb.localScale.x , m_tfCobweb.localScale.y , ( m_vecInitPos.y - m_tfSelf.position.y ) * 0.1f );
			m_tfCobweb.position -= new Vector3( 0 , Time.deltaTime * m_fSpeed * 0.5f , 0 );

			if( m_bBack )
			{
				// Reverses at m_fDis below the start while moving down, or at the start height
				// while moving up.
				if( ( ( m_vecInitPos.y - m_tfSelf.position.y ) >= m_fDis && m_fSpeed > 0 ) 
				   || ( ( m_tfSelf.position.y - m_vecInitPos.y ) >= 0 && m_fSpeed < 0 ) )
				{
					m_fSpeed *= -1;
				}
			}
		}
	}

	void OnBecameVisible()
	{
		enabled = true;
		m_bStart = true;
		// Every time it becomes visible again, position, web and delay timer are reset.
		m_tfSelf.position = m_vecInitPos;
		m_tfCobweb.localScale = new Vector3( m_tfCobweb.localScale.x , m_tfCobweb.localScale.y , 0f );
		m_tfCobweb.position = new Vector3( m_vecInitPos.x , m_vecInitPos.y , m_tfCobweb.position.z );
		m_fStartTime = Time.timeSinceLevelLoad;
	}

	void OnBecameInvisible()
	{
		enabled = false;
		m_bStart = false;
	}
}
