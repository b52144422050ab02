/*
 * A score item picked up under the same trigger rules as a pea: the player, a weapon, or a monster
 * that is hurt or dying. On pick-up it plays a sound and sets the GameUI flag chosen by m_nID.
 * Then it disables itself so it is taken only once, starts the plane effect and shows both die
 * effects.
 */
using UnityEngine;

//特殊道具类   增加分数
public class GradeItem : MonoBehaviour
{
	public int m_nID;
	private Transform m_tfDieEffect1;
	private Transform m_tfDieEffect2;
	private Transform m_tfSelf;
	private PlaneScaleAndTrace m_PSTPlane;
	public AudioSource m_asEat;

	void Awake()
	{
		m_tfSelf = transform;
		
		m_tfDieEffect1 = m_tfSelf.FindChild( "DieEffect1" );
		m_tfDieEffect1.gameObject.SetActive( false );

		m_tfDieEffect2 = m_tfSelf.FindChild( "DieEffect2" );
		m_tfDieEffect2.gameObject.SetActive( false );
		
		m_PSTPlane = m_tfSelf.FindChild( "Plane" ).GetComponent<PlaneScaleAndTrace>();
	}

	void OnTriggerEnter( Collider collider )
	{
		if( enabled == false )
		{
			return;
		}
		
		if( collider.tag == "tag_Player" || collider.tag == "tag_Weapon" 
		   || collider.tag == "tag_Monster" || collider.tag == "tag_MonsterBody" )
		{
			if( collider.tag == "tag_Monster" )
			{
				Monster monster = collider.transform.GetComponent<Monster>();
				if( monster.State != Monster.eMonsterState.DIE && monster.State != Monster.eMonsterState.HURT )
				{
					return;
				}
			}else if( collider.tag == "tag_MonsterBody" )
			{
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

			// ID 0 sets only the special flag. IDs 1 to 3 each set their own goods flag plus
			// s_bGoodsChange; for example, ID 2 sets s_bGoods2. Any other ID sets nothing, but the
			// item is still consumed.
			switch( m_nID )
			{
			case 0:
				GameUI.s_bSpeGoods = true;
				break;

			case 1:
				GameUI.s_bGoods1 = true;
				GameUI.s_bGoodsChange = true;
				break;
				
			case 2:
				GameUI.s_bGoods2 = true;
				GameUI.s_bGoodsChange = true;
				break;

			case 3:
				GameUI.s_bGoods3 = true;
				GameUI.s_bGoodsChange = true;
				break;
			}
			
			// Trigger messages still reach disabled scripts, so the check at the top of
			// OnTriggerEnter relies on this to stop a second pick-up.
			enabled = false;
			
			if( m_PSTPlane.enabled == false )
			{
				m_PSTPlane.enabled = true;
			}
			
			m_tfDieEffect1.gameObject.SetActive( true );
			m_tfDieEffect2.gameObject.SetActive( true );
		}
	}
}
