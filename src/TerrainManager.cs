/*
 * Fades each channel of m_cTint between its starting value and m_cTarget at a per-channel rate per
 * second. Each frame it pushes the colour to "_TintColor" on the material of every child's "Tex"
 * transform. A channel that reaches either bound is clamped; with its m_bBack flag it reverses and
 * loops, otherwise it stays there.
 */
using UnityEngine;
 
public class TerrainManager : MonoBehaviour {

	private int[] m_nAdd;
	public bool m_bBackA = true;
	public bool m_bBackR = true;
	public bool m_bBackG = true;
	public bool m_bBackB = true;
	public Color m_cTint;
	public Color m_cTarget;
	private Color m_cStart;
	public float m_fRateA = 0.1f;
	public float m_fRateR = 0.1f;
	public float m_fRateG = 0.1f;
	public float m_fRateB = 0.1f;

	private Transform[] m_tfTex;

	// Use this for initialization
	void Awake () {
		// Each direct child is expected to have a child named "Tex"; their order follows the
		// children.
		m_tfTex = new Transform[ transform.childCount ];
		for( int i = 0 ; i<transform.childCount ; i++ )
		{
			m_tfTex[ i ] = transform.GetChild( i ).FindChild( "Tex" );
		}

		// Keeps the original tint so the range stays fixed while m_cTint changes.
		m_cStart = m_cTint;

		m_nAdd = new int[ 4 ];
		// Starts each channel moving toward its target: -1 when the tint is above it, +1
		// otherwise.
		m_nAdd[ 0 ] = ( m_cTint.a > m_cTarget.a ) ? -1 : 1;
		m_nAdd[ 1 ] = ( m_cTint.r > m_cTarget.r ) ? -1 : 1;
		m_nAdd[ 2 ] = ( m_cTint.g > m_cTarget.g ) ? -1 : 1;
		m_nAdd[ 3 ] = ( m_cTint.b > m_cTarget.b ) ? -1 : 1;
	}
	
	// Update is called once per frame
	void Update () {
		m_cTint.a += m_fRateA * Time.deltaTime * m_nAdd[ 0 ];
		// With alpha start 1, target 0.5 and rate 0.1, alpha reaches 0.5 after 5 seconds. With
		// m_bBackA it then climbs back to 1 over another 5 seconds.
		if( m_cTint.a <= Mathf.Min( m_cTarget.a , m_cStart.a ) )
		{
			m_cTint.a = Mathf.Min( m_cTarget.a , m_cStart.a );
			if( m_bBackA )
			{
				m_nAdd[ 0 ] = 1;
			}
		}else if( m_cTint.a >= Mathf.Max( m_cTarget.a , m_cStart.a ) )
		{
			m_cTint.a = Mathf.Max( m_cTarget.a , m_cStart.a );
			if( m_bBackA )
			{
				m_nAdd[ 0 ] = -1;
			}
		}

		m_cTint.r += m_fRateR * Time.deltaTime * m_nAdd[ 1 ];
		if( m_cTint.r <= Mathf.Min( m_cTarget.r , m_cStart.r ) )
		{
			m_cTint.r = Mathf.Min( m_cTarget.r , m_cStart.r );
			if( m_bBackR )
			{
				m_nAdd[ 1 ] = 1;
			}
		}else if( m_cTint.r >= Mathf.Max( m_cTarget.r , m_cStart.r ) )
		{
			m_cTint.r = Mathf.Max( m_cTarget.r , m_cStart.r );
			if( m_bBackR )
			{
				m_nAdd[ 1 ] = -1;
			}
		}

		m_cTint.g += m_fRateG * Time.deltaTime * m_nAdd[ 2 ];
		if( m_cTint.g <= Mathf.Min( m_cTarget.g , m_cStart.g ) )
		{
			m_cTint.g = Mathf.Min( m_cTarget.g , m_cStart.g );
			if( m_bBackG )
			{
				m_nAdd[ 2 ] = 1;
			}
		}else if( m_cTint.g >= Mathf.Max( m_cTarget.g , m_cStart.g ) )
		{
			m_cTint.g = Mathf.Max( m_cTarget.g , m_cStart.g );
			if( m_bBackG )
			{
				m_nAdd[ 2 ] = -1;
			}
		}

		m_cTint.b += m_fRateB * Time.deltaTime * m_nAdd[ 3 ];
		if( m_cTint.b <= Mathf.Min( m_cTarget.b , m_cStart.b ) )
		{
			m_cTint.b = Mathf.Min( m_cTarget.b , m_cStart.b );
			if( m_bBackB )
			{
				m_nAdd[ 3 ] = 1;
			}
		}else if( m_cTint.b >= Mathf.Max( m_cTarget.b , m_cStart.b ) )
		{
			m_cTint.b = Mathf.Max( m_cTarget.b , m_cStart.b );
			if( m_bBackB )
			{
				m_nAdd[ 3 ] = -1;
			}
		}

		// Runs every frame while enabled, so the tint stops changing whenever TerrainCount
		// disables this component.
		foreach( Transform tfTex in m_tfTex )
		{
			tfTex.renderer.material.SetColor( "_TintColor" , m_cTint );
		}
	}
}
