/*
 * Draws a texture through OnGUI. Each frame its width and height move toward the final size at
 * m_fDelta units per second and stop exactly on the target. The position can be centred inside
 * m_fAreaW by m_fAreaH. All values are design units, multiplied by GameData.SCREEN_RATIO when
 * drawn. In proportional mode, the dimension with the larger total change moves m_fScale times
 * faster.
 */
using UnityEngine;

//渐变图片
public class GradientTexture : MonoBehaviour
{
	public int m_nDepth;
	
	public bool m_bCenterH;
	public bool m_bCenterV;
	public bool m_bProportional;
	
	private float m_fScale = 1.0f;
	private float m_fScaleDeltaW;
	private float m_fScaleDeltaH;
	
	public float m_fPosX;	//目标X
	public float m_fPosY;	//目标Y
	public float m_fOriW;	//当前宽
	public float m_fOriH;	//当前高
	
	public float m_fFinalW;	//最终宽
	public float m_fFinalH;	//最终高
	
	public float m_fDelta = 1.0f;		//渐变倍数

	public float m_fAreaW;
	public float m_fAreaH;
	
	public Texture2D m_texTexture;

	void Awake()
	{
		// Sizes left at zero become 0.000001, so no size starts at exactly zero.
		if( m_fOriW == 0.0f )
		{
			m_fOriW = 0.000001f;
		}
		
		if( m_fOriH == 0.0f )
		{
			m_fOriH = 0.000001f;
		}
		
		if( m_fFinalW == 0.0f )
		{
			m_fFinalW = 0.000001f;
		}
		
		if( m_fFinalH == 0.0f )
		{
			m_fFinalH = 0.000001f;
		}
		
		// Absolute total change per axis; for example, a width going from 100 to 300 gives 200.
		m_fScaleDeltaW = Mathf.Max( m_fOriW, m_fFinalW ) - Mathf.Min( m_fOriW, m_fFinalW );
		m_fScaleDeltaH = Mathf.Max( m_fOriH, m_fFinalH ) - Mathf.Min( m_fOriH, m_fFinalH );
		
		if( m_bProportional )
		{
			// Example: width 100 to 300 and height 50 to 150 give 200 / 100 = 2. Width then moves
			// twice as fast and both sides finish together. Ratios of 1 or less, including
			// negative ones when the sides change in opposite directions, are clamped to 1, so
			// both sides move at the base rate.
			m_fScale = (m_fOriW - m_fFinalW) / ( m_fOriH - m_fFinalH );
			
			if( m_fScale <= 1.0f )
			{
				m_fScale = 1.0f;
			}
		}	
	}
	
	void OnGUI()
	{	
		GUI.depth = m_nDepth;	//深度
		
		//绘制
		if( m_texTexture != null )
		{
			//居中显示
			if( m_bCenterH )
			{
				// Centring uses the current size, so the image stays centred while it grows or
				// shrinks.
				m_fPosX = (m_fAreaW - m_fOriW) * 0.5f;
			}

			if( m_bCenterV )
			{
				m_fPosY = (m_fAreaH - m_fOriH) * 0.5f;
			}

			GUI.DrawTexture( new Rect( m_fPosX * GameData.SCREEN_RATIO.x, 
			                          m_fPosY * GameData.SCREEN_RATIO.y, 
			                          m_fOriW * GameData.SCREEN_RATIO.x, 
			                          m_fOriH * GameData.SCREEN_RATIO.y ), m_texTexture ); 
		}
	}
	
	void Update()
	{
		//计算渐变
		if( m_fOriW < m_fFinalW )
		{
			m_fOriW += CalDelta( m_fScaleDeltaW, m_fScaleDeltaH );		//小于
			if( m_fOriW >= m_fFinalW )	//判断是否大于目标值
			{
				m_fOriW = m_fFinalW;
			}
		}else
		{
			m_fOriW -= CalDelta( m_fScaleDeltaW, m_fScaleDeltaH );		//大于
			if( m_fOriW <= m_fFinalW )	//判断是否小于目标值
			{
				m_fOriW = m_fFinalW;
			}
		}
		
		if( m_fOriH < m_fFinalH )
		{
			m_fOriH += CalDelta( m_fScaleDeltaH, m_fScaleDeltaW );		//小于
			if( m_fOriH >= m_fFinalH )	//判断是否大于目标值
			{
				m_fOriH = m_fFinalH;
			}
		}else
		{
			m_fOriH -= CalDelta( m_fScaleDeltaH, m_fScaleDeltaW );		//大于
			if( m_fOriH <= m_fFinalH )	//判断是否小于目标值
			{
				m_fOriH = m_fFinalH;
			}
		}
	}
	
	/// <summary>
	/// Returns this frame's step, multiplied by m_fScale only for the axis whose total change is
	/// larger than the other's.
	/// </summary>
	private float CalDelta( float fScaleDelta, float fOtherScaleDelta )
	{
		float fResult = Time.deltaTime * m_fDelta;
		
		if( fScaleDelta > fOtherScaleDelta )
		{
			fResult *= m_fScale;
		}
		
		return fResult;
	}
}
