/*
 * A collectible pea that is eaten when the player, a weapon, or a hurt or dying monster touches
 * its trigger. Eating plays a sound if sound is on, adds one to GameUI.s_nGPCount, turns the pea
 * off and starts the plane effect and the die effect. The visibility callbacks keep a shared count
 * of peas on screen. They enable the shared GoldPeaManager when a pea becomes visible and disable
 * it once that count drops to zero.
 */
using UnityEngine;

//豆类
public class GoldPea : MonoBehaviour
{
	private Transform m_tfEffect;
	private Transform m_tfDieEffect;

	/// <summary>
	/// Shared by every pea and set only once, from the parent of whichever pea wakes first.
	/// </summary>
	static public GoldPeaManager s_GPM;
	private Transform m_tfSelf;
	/// <summary>
	/// Goes up in OnBecameVisible and down in OnBecameInvisible, so it counts the peas currently on
	/// screen.
	/// </summary>
	static public int s_GoldPeaCount;
	private PlaneScaleAndTrace m_PSTPlane;

	public AudioSource m_asEat;

	void Awake()
	{
		m_tfSelf = transform;

		m_tfEffect = m_tfSelf.FindChild( "Effect" );
		m_tfEffect.gameObject.SetActive( false );

		m_tfDieEffect = m_tfSelf.FindChild( "DieEffect" );
		m_tfDieEffect.gameObject.SetActive( false );

		m_PSTPlane = m_tfSelf.FindChild( "Plane" ).GetComponent<PlaneScaleAndTrace>();

		if( s_GPM == null )
		{
			s_GPM = m_tfSelf.parent.GetComponent<GoldPeaManager>();
		}
	}

	void OnTriggerEnter( Collider collider )
	{
		// Eating sets enabled to false. Unity still sends trigger messages to disabled scripts, so
		// this guard makes each pea count only once.
		if( enabled == false )
		{
			return;
		}

		if( collider.tag == "tag_Player" || collider.tag == "tag_Weapon" 
		   || collider.tag == "tag_Monster" || collider.tag == "tag_MonsterBody" )
		{
			// A monster eats the pea only while in DIE or HURT; a walking monster passes through
			// it.
			if( collider.tag == "tag_Monster" )
			{
				Monster monster = collider.transform.GetComponent<Monster>();
				if( monster.State != Monster.eMonsterState.DIE && monster.State != Monster.eMonsterState.HURT )
				{
					return;
				}
			}else if( collider.tag == "tag_MonsterBody" )
			{
				// The body collider is a child object, so the Monster is read from its parent.
				Monster monster = collider.transform.parent.GetComponent<Monster>();
				if( monster.State != Monster.eMonsterState.DIE && monster.State != Monster.eMonsterState.HURT )
				{
					return;
				}
			}

			if( GameData.g_bSound )
			{
				m_asEat.Play();
			}

			GameUI.s_nGPCount ++;

			enabled = false;

			if( m_PSTPlane.enabled == false )
			{
				m_PSTPlane.enabled = true;
			}

			if( m_tfEffect != null )
			{
				m_tfEffect.gameObject.SetActive( false );
			}

			m_tfDieEffect.gameObject.SetActive( true );
		}
	}

	void OnBecameVisible()
	{
		m_tfEffect.gameObject.SetActive( true );
		s_GoldPeaCount ++;

		if( s_GPM.enabled == false )
		{
			s_GPM.enabled = true;
		}
	}

	void OnBecameInvisible()
	{
		if( m_tfEffect != null )
		{
			m_tfEffect.gameObject.SetActive( false );
		}

		// Once the last visible pea leaves the screen, the manager stops bobbing.
		s_GoldPeaCount --;

		if( s_GPM.enabled && s_GoldPeaCount == 0 )
		{
			s_GPM.enabled = false;
		}
	}
}
