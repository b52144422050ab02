/*
 * Moves this object's box collider with a shared height value and costs the player a life once
 * that value falls far enough. The statics are shared by every instance. s_bPlayerHit and s_fY are
 * set elsewhere. Each instance's FixedUpdate places its collider from s_fY; once s_fY reaches -0.1
 * with lives left, it resets both values and hurts, respawns and disarms the player.
 */
using UnityEngine;

public class Settle : MonoBehaviour 
{
	public static bool 			  s_bPlayerHit        = false;
	public static Transform       s_tfPlayer          = null;
	public static Player          s_player            = null;
	public static float           s_fY                = 1.0f;
	
	private BoxCollider           m_boxCollider       = null;
	
	private void Awake()
	{
		if (s_tfPlayer == null)
		{
			// An object tagged tag_Player must exist at Awake; the first instance caches it for
			// all instances.
			s_tfPlayer = GameObject.FindGameObjectWithTag("tag_Player").transform;
		}
		
		if (s_player == null)
		{
			s_player   = s_tfPlayer.GetComponent<Player>();
		}

		m_boxCollider = transform.GetComponent<BoxCollider>();
	}
	
	private void FixedUpdate()
	{
		// The centre y is s_fY - 1, so 1 gives 0 and 0.5 gives -0.5.
		m_boxCollider.center = new Vector3(0, s_fY - 1, 0);
		if (s_bPlayerHit)
		{
			// With no lives left, the hit stays pending and s_fY is not reset.
			if (s_fY <= -0.1 && GameUI.s_nLife > 0)
			{
				s_bPlayerHit = false;
				s_fY		 = 1.0f;
				if (s_player.m_bFirstHurt && s_player.m_ePSState != Player.ePlayerState.HURT
				 && s_player.m_ePSState != Player.ePlayerState.DIE
				 && s_player.m_ePSState != Player.ePlayerState.WIN)
				{
					s_player.m_bFirstHurt = false;
					GameUI.s_nLife--;				
					if (GameUI.s_nLife < 0)
					{
						GameUI.s_nLife = 0;					
					}
					else if (GameUI.s_nLife > 0)
					{					
						// The player only respawns, and drops any weapon, while lives remain. Spawn cuts the
						// hurt short, so the flag its end would give back is given back here.
						s_player.Hurt();
						s_player.Spawn();
						s_player.m_bFirstHurt = true;
						if (s_player.PlayerWeapon != null)
						{
							Weapon weapon = s_player.PlayerWeapon.GetComponent<Weapon>();
							weapon.Destroyed();
							s_player.PlayerWeapon = null;
						}
					}
					GameUI.s_bLifeChange = true;
				}
			}
		}
		else
		{
			s_fY = 1.0f;
		}
	}
	
	void OnBecameVisible()
	{
	    enabled = true;
	}

	void OnBecameInvisible()
	{
	    enabled = false;
	}
}
