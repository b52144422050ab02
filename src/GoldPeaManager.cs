/*
 * Bobs the object holding the peas up and down around its starting height, turning back each time
 * it reaches m_fQuiverDis from that height.
 */
using UnityEngine;

//豆类管理
public class GoldPeaManager : MonoBehaviour
{
	private float m_fPosY;
	private Transform m_tfSelf;

	public float m_fQuiverSpeed = 0.5f;	//摆动速度
	public float m_fQuiverDis = 0.3f;	//摆动距离

	void Awake()
	{
		m_tfSelf = transform;
		m_fPosY = m_tfSelf.position.y;
	}

	void Update()
	{
		if( m_tfSelf.position.y > m_fPosY - m_fQuiverDis 
		   && m_tfSelf.position.y < m_fPosY + m_fQuiverDis )
		{
			m_tfSelf.Translate( (Vector3.up)*Time.deltaTime*m_fQuiverSpeed );

			if( (Mathf.Abs( m_tfSelf.position.y - m_fPosY ) >= m_fQuiverDis) )
			{
				m_fQuiverSpeed *= -1;
			}
		}else
		{
			m_tfSelf.Translate( (Vector3.up)*Time.deltaTime*m_fQuiverSpeed );
		}
	}
}
