/*
 * Turns each contact that the player's CharacterController reports into player state and effects,
 * keyed on the hit object's tag. Every call first handles item contact and the start-up and
 * upward-motion guards. It then records the platform landed on and picks the footstep clip, trail
 * type and ice flag from the surface tag and GameData.g_nCurMainLevel. Next it branches on
 * m_ePSState to run side-attack, jump-attack, landing or walking reactions. A last tag chain
 * handles weapon pickup and the gravity, rotten and mud platforms. The fields written here, such
 * as m_asWalk, m_nTailType via SetTail, m_bOnIce, m_bJumpAtk, m_tfCurBar and s_bJumpAtkDown, are
 * shared state of the Player class.
 */
using UnityEngine;

public partial class Player : MonoBehaviour {
	// 충돌했는지 판단한다
	private void OnControllerColliderHit( ControllerColliderHit hit )
	{
		// Unity calls this from CharacterController.Move for colliders touched during the move, so
		// it can run several times in one frame with different hits. Item contact is handled first
		// and returns at once, so touching an item never changes footsteps, bars, ice state or
		// attacks for that hit.
		if( hit.transform.tag == "tag_Item" )
		{
			// 아이템을 먹는중이다고 값을 준다
			if( !m_bEatItem )
			{
				m_bEatItem = true;
			}
			return;
		}
		else if(m_bEatItem)
		{
			// Any non-item hit clears the flag, so m_bEatItem stays true only while the latest
			// reported contact is an item.
			m_bEatItem = false;
		}

		// 처음 상태에서는 충돌체크를 하지 않는다
		if( m_bFirst == false )
		{
			// m_bFirst is cleared by the jump-attack landing further down, so after such a landing
			// every later hit stops here until m_bFirst is set true again.
			return;
		}
	
		// Hits reported while the controller moves upward, such as striking a ceiling during a
		// jump, are ignored entirely. A moveDirection.y between 0 and 0.01, as in flat walking,
		// still passes.
		if( 0.01f < hit.moveDirection.y ) return;

		// Only a clearly downward move (y below -0.9) onto a surface whose normal points at least
		// slightly up counts as standing on it. m_tfCurActiveBar is kept only for the moving,
		// gravity and mud tags, so it still holds the last such platform after the player lands on
		// plain ground.
		if( -0.9 > hit.moveDirection.y )
		{
			if( 0.01f < hit.normal.y )
			{
				if( hit.collider.transform.tag == "tag_Move" || 
					hit.collider.transform.tag == "tag_Gravity" || hit.collider.transform.tag == "tag_Mud" )
				{
					m_tfCurActiveBar = hit.collider.transform;
				}
			}
		}
		// m_tfCurBar takes any surface landed on under the same test, whatever its tag.
		if( -0.9f > hit.moveDirection.y )
		{
			if( 0.01f < hit.normal.y )
			{
				m_tfCurBar = hit.collider.transform;
			}
		}



		// 플레이어 위치에 따른 처리 실험
		if( hit.transform.tag == "tag_EFBody" )
		{
			// The tag sits on a child of the flower, so the component is read from the parent. Only
			// a flower that is not in ES_NORMAL changes the footsteps and the trail.
			EdibleFlower edibleFlower = hit.transform.parent.GetComponent<EdibleFlower>();
			if( edibleFlower.State != EdibleFlower.eEFState.ES_NORMAL )
			{
				m_asWalk = m_asWalkLand;
				// SetTail is only called when the type changes, so contact with the same surface
				// on every frame does not restart the trail.
				if( m_nTailType != 7 )
				{
					SetTail( 7 );
				}
			}
		}
		else if(hit.transform.tag == "tag_Weapon")
		{
			Weapon weapon = hit.transform.GetComponent<Weapon>();
			if(weapon.WeaponState == Weapon.eWeaponState.WS_STAND)
			{
				// For a standing weapon the footstep clip follows the current main level: 0 wood,
				// 1 soil, 2 snow, 3 rock, 4 magic. Any other level value leaves m_asWalk as it
				// was, while the trail type is still set.
				switch(GameData.g_nCurMainLevel)
				{
				case 0:				m_asWalk = m_asWalkWood;		break;
				case 1:				m_asWalk = m_asWalkSoil;		break;
				case 2:				m_asWalk = m_asWalkSnow;		break;
				case 3:				m_asWalk = m_asWalkRock;		break;
				case 4:				m_asWalk = m_asWalkMagic;		break;
				}
				if(m_nTailType != 7)
				{
					SetTail(7);
				}
			}
		}
		else if(hit.transform.tag == "tag_Monster" || hit.transform.tag == "tag_MonsterBody" ||
			hit.transform.tag == "tag_Boss1" || hit.transform.tag == "tag_Boss4" || hit.transform.tag == "tag_Boss5")
		{
			// Monster and boss bodies are walked on with the wood clip and trail type 6.
			m_asWalk = m_asWalkWood;
			if(m_nTailType != 6)
			{
				SetTail(6);
			}
		}
		else if( hit.transform.tag == "tag_Water1" )
		{
			// The five water tags share the water footstep clip, but each gets its own trail type,
			// 21 to 25 in tag order.
			m_asWalk = m_asWalkWater;
			if(m_nTailType != 21)
			{
				SetTail(21);
			}
		}
		else if( hit.transform.tag == "tag_Water2" )
		{
			m_asWalk = m_asWalkWater;
			if(m_nTailType != 22)
			{
				SetTail(22);
			}
		}
		else if( hit.transform.tag == "tag_Water3" )
		{
			m_asWalk = m_asWalkWater;
			if(m_nTailType != 23)
			{
				SetTail(23);
			}
		}
		else if( hit.transform.tag == "tag_Water4" )
		{
			m_asWalk = m_asWalkWater;
			if(m_nTailType != 24)
			{
				SetTail(24);
			}
		}
		else if( hit.transform.tag == "tag_Water5" )
		{
			m_asWalk = m_asWalkWater;
			if(m_nTailType != 25)
			{
				SetTail(25);
			}
		}
		else if( hit.transform.tag == "tag_Land" || hit.transform.tag == "tag_FlowerLand" )
		{
			m_asWalk = m_asWalkLand;
			if(m_nTailType != 3)
			{
				SetTail(3);
			}
		}
		else if( hit.transform.tag == "tag_Earth" || hit.transform.tag == "tag_Mud" )
		{
			// tag_Mud lands here for footsteps and trail. The same tag is also kept as an active
			// bar above and is handled as sinking ground at the end.
			m_asWalk = m_asWalkMud;
			if(m_nTailType != 4)
			{
				SetTail(4);
			}
		}
		else if( hit.transform.tag == "tag_Basalt" )
		{
			m_asWalk = m_asWalkSoil;
			if(m_nTailType != 5)
			{
				SetTail(5);
			}
		}
		else if( hit.transform.tag == "tag_Granite" )
		{
			// Granite shares trail type 5 with basalt but uses the magic footstep clip.
			m_asWalk = m_asWalkMagic;
			if(m_nTailType != 5)
			{
				SetTail(5);
			}
		}
		else
		{
			// Every tag reaching this fallback gets trail type 1, including tags that match none
			// of the inner tests. Only the footstep clip depends on the inner chain, and an
			// unmatched tag keeps the previous clip.
			if(hit.transform.tag == "tag_Stump" || hit.transform.tag == "tag_ClownBox")
			{
				m_asWalk = m_asWalkWood;
			}
			else if(hit.transform.tag == "tag_Limestone" || hit.transform.tag == "tag_Rock" || hit.transform.tag == "tag_SkullPile")
			{
				m_asWalk = m_asWalkSoil;
			}
			else if(hit.transform.tag == "tag_Ice" || hit.transform.tag == "tag_Snow" || hit.transform.tag == "tag_FrozenSoil" || 
				hit.transform.tag == "tag_IceStump")
			{
				m_asWalk = m_asWalkSnow;
			}
			else if(hit.transform.tag == "tag_Rubble" || hit.transform.tag == "tag_Grave" || hit.transform.tag == "tag_Crack" || 
				hit.transform.tag == "tag_Conner" || hit.transform.tag == "tag_CollapsedWall")
			{
				m_asWalk = m_asWalkRock;
			}
			else if(hit.transform.tag == "tag_MagicRock" || hit.transform.tag == "tag_ResinSand")
			{
				m_asWalk = m_asWalkMagic;
			}
			else if(hit.transform.tag == "tag_Box" || hit.transform.tag == "tag_Crush" || hit.transform.tag == "tag_Footboard" || 
				hit.transform.tag == "tag_Gravity" || hit.transform.tag == "tag_Long" || hit.transform.tag == "tag_Move" || 
				hit.transform.tag == "tag_Rotten" || hit.transform.tag == "tag_Seesaw")
			{
				// Platform-like objects take their footstep clip from the main level, with the
				// same mapping used for standing weapons.
				switch(GameData.g_nCurMainLevel)
				{
				case 0:				m_asWalk = m_asWalkWood;		break;
				case 1:				m_asWalk = m_asWalkSoil;		break;
				case 2:				m_asWalk = m_asWalkSnow;		break;
				case 3:				m_asWalk = m_asWalkRock;		break;
				case 4:				m_asWalk = m_asWalkMagic;		break;
				}
			}
			if(m_nTailType != 1)
			{
				SetTail(1);
			}
		}
		// Ice, snow and frozen soil always count as ice, while platforms and ice stumps count only
		// when g_nCurMainLevel is 2. For example, tag_IceStump in level 0 clears m_bOnIce, and in
		// level 2 it sets it.
		if(hit.transform.tag == "tag_Ice" || hit.transform.tag == "tag_Snow" || hit.transform.tag == "tag_FrozenSoil" ||
			(GameData.g_nCurMainLevel == 2 && 
			 (hit.transform.tag == "tag_Box" || hit.transform.tag == "tag_Crush" || hit.transform.tag == "tag_Footboard" || 
			 hit.transform.tag == "tag_Gravity" || hit.transform.tag == "tag_IceStump" || hit.transform.tag == "tag_Long" || 
			 hit.transform.tag == "tag_Move" || hit.transform.tag == "tag_Rotten" || hit.transform.tag == "tag_Seesaw")))
		{
			if(m_bOnIce == false)
			{
				m_bOnIce = true;
			}
		}
		else
		{
			if(m_bOnIce == true)
			{
				m_bOnIce = false;
			}
		}



		// ATTACK and RENEW share this branch. Once m_bAtkEnd is set, the return skips the attack
		// reactions and also the weapon pickup and platform handling at the end of the method.
		if( m_ePSState == ePlayerState.ATTACK || 
			m_ePSState == ePlayerState.RENEW )
		{
			if( m_bAtkEnd ) return;
				
			// Only a mostly horizontal move (|x| above 0.9) counts as the attack striking
			// something. Vertical contacts during an attack pass through with no attack effect.
			if(hit.moveDirection.x < -0.9 || hit.moveDirection.x > 0.9) 
			{
				// The switch to RENEW happens on the first such contact. Later contacts while
				// already in RENEW skip it but still play the effects below.
				if( m_ePSState == ePlayerState.ATTACK )
				{
					// 갈고 리스 상태로 바꾼다
					SetPlayerState( ePlayerState.RENEW );
				}

				// 플레이어 위치에 따른 처리 실험
				if( hit.transform.tag == "tag_EFBody" )
				{
					EdibleFlower edibleFlower = hit.transform.parent.GetComponent<EdibleFlower>();
					if( edibleFlower.State != EdibleFlower.eEFState.ES_NORMAL )
					{
						// The hit effect is placed half the player's x scale ahead in the facing
						// direction. With position.x 2 and localScale.x 1, s_nDir 1 gives 2 -
						// 0.5*-1 = 2.5, and s_nDir -1 gives 1.5.
						m_tfAtkAnimationH.position = new Vector3( m_tfSelf.position.x - (m_tfSelf.localScale.x*0.5f) * -s_nDir, m_tfSelf.position.y, m_tfSelf.position.z - 0.01f );
						m_tfAtkAnimationH.gameObject.SetActive( true );

						if( GameData.g_bSound ){ m_asAtk.Play(); }

						// The second Jitter argument is true when the struck object lies left of
						// the player. For the flower, the parent's position is compared because
						// the tag sits on a child.
						if(hit.transform.parent.position.x < m_tfSelf.position.x) SmoothFollow.Jitter(true, true); else SmoothFollow.Jitter(true, false);
					}				
				}
				else if(hit.transform.tag == "tag_Weapon")
				{
					Weapon weapon = hit.transform.GetComponent<Weapon>();
					if(weapon.WeaponState == Weapon.eWeaponState.WS_STAND)
					{
						m_tfAtkAnimationH.position = new Vector3( m_tfSelf.position.x - (m_tfSelf.localScale.x*0.5f) * -s_nDir, m_tfSelf.position.y, m_tfSelf.position.z - 0.01f );
						m_tfAtkAnimationH.gameObject.SetActive( true );

						if( GameData.g_bSound ){ m_asAtk.Play(); }

						if(hit.transform.position.x < m_tfSelf.position.x) SmoothFollow.Jitter(true, true); else SmoothFollow.Jitter(true, false);
					}
				}
				else if( m_cfCollision != CollisionFlags.Above && m_cfCollision != CollisionFlags.CollidedAbove )
				{
					m_tfAtkAnimationH.position = new Vector3( m_tfSelf.position.x - (m_tfSelf.localScale.x*0.5f) * -s_nDir, m_tfSelf.position.y, m_tfSelf.position.z - 0.01f );
					m_tfAtkAnimationH.gameObject.SetActive( true );

					if( GameData.g_bSound )
					{
						// Monster and boss tags get their own strike sound, and every other
						// surface uses the ordinary attack sound.
						if(hit.transform.tag == "tag_Monster" || hit.transform.tag == "tag_MonsterBody" || hit.transform.tag == "tag_Boss1" || 
								hit.transform.tag == "tag_Boss4" || hit.transform.tag == "tag_Boss5") m_asAtkMonster.Play(); 
						else m_asAtk.Play(); 
					} 

					if(hit.transform.position.x < m_tfSelf.position.x) SmoothFollow.Jitter(true, true); else SmoothFollow.Jitter(true, false);

					{
						// Box breaking and monster reactions need the player's pivot height to lie
						// strictly inside the collider's vertical extent. With bounds center.y 1
						// and size.y 2, the player's y must be between 0 and 2.
						if(m_tfSelf.position.y < (hit.collider.bounds.center.y + hit.collider.bounds.size.y*0.5f) && 
								m_tfSelf.position.y > (hit.collider.bounds.center.y - hit.collider.bounds.size.y*0.5f))
						{
							if(hit.transform.tag == "tag_Box")
							{
								Box box = hit.transform.GetComponent<Box>();
							
								// A box whose Section is false is destroyed; otherwise
								// CallBridgeManager is called and the box is left in place.
								if(box.Section == false)
								{
									box.Destroyed();
								}
								else
								{
									box.CallBridgeManager();
								}	
							}
							else if(hit.transform.tag == "tag_Monster")
							{
								// 몬스터 충돌
								Monster monster = hit.transform.GetComponent<Monster>();
								if(monster != null)
								{
									// TouchPlayer makes the start effect run once per monster
									// until the flag is cleared again. The side attack also clears
									// ByJumpAtk, the reverse of what the jump-attack branch does.
									if(monster.TouchPlayer == false)
									{
										monster.TouchPlayer = true;
										
										if(monster.ByJumpAtk) monster.ByJumpAtk = false;
										
										m_tfAtkStartAniH.position = new Vector3( m_tfSelf.position.x - (m_tfSelf.localScale.x*0.5f) * -s_nDir, m_tfSelf.position.y , m_tfSelf.position.z - 0.1f);
										// The start effect uses one rotation when the monster is
										// at or right of the player, and is turned 180 degrees
										// about y otherwise.
										if(m_tfSelf.position.x <= hit.transform.position.x) m_tfAtkStartAniH.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
										else m_tfAtkStartAniH.localEulerAngles = new Vector3(90.0f, 180.0f, 0.0f);
										m_tfAtkStartAniH.gameObject.SetActive(true);
									}
								}
							}
							else if(hit.transform.tag == "tag_Boss5")
							{
								// Boss5 gets the same one-time start effect as a monster, without
								// any jump-attack flag being touched.
								Boss5 boss = hit.transform.GetComponent<Boss5>();
								
								if(boss.TouchPlayer == false)
								{
									boss.TouchPlayer = true;
									
									m_tfAtkStartAniH.position = new Vector3( m_tfSelf.position.x - (m_tfSelf.localScale.x*0.5f) * -s_nDir, m_tfSelf.position.y , m_tfSelf.position.z - 0.1f);
									if(m_tfSelf.position.x <= hit.transform.position.x) m_tfAtkStartAniH.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
									else m_tfAtkStartAniH.localEulerAngles = new Vector3(90.0f, 180.0f, 0.0f);
									m_tfAtkStartAniH.gameObject.SetActive(true);
								}
							}
						}
					}
				}
			}
		}
		// 점프 공격, 운반 점프, 튕기는 곳에서 점프
		else if(m_ePSState == ePlayerState.JUMPATK)
		{
			// 플레이어 위치에 따른 처리 실험
			if( hit.moveDirection.y < -0.9 && hit.normal.y > 0.01f )
			{		
				// Only a downward landing on an upward-facing surface starts the jump-attack
				// impact. Clearing m_bFirst sends all later hits to the early return near the top.
				m_bFirst = false;

				// s_bJumpAtkDown and its timestamp are set only on the first landing contact, so
				// further contacts in the same landing keep the original m_fJumpAtkDownTime.
				if( !s_bJumpAtkDown )
				{
					s_bJumpAtkDown = true;
					m_fJumpAtkDownTime = Time.timeSinceLevelLoad;
				}

				if( hit.transform.tag == "tag_EFBody" )
				{
					EdibleFlower edibleFlower = hit.transform.parent.GetComponent<EdibleFlower>();
					if( edibleFlower.State != EdibleFlower.eEFState.ES_NORMAL )
					{
						// The vertical effect sits 0.75 above the player pivot. The ground
						// particles are moved only in y, to the contact point, and keep their own
						// x and z.
						m_tfAtkAnimationV.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
						m_tfAtkAnimationV.gameObject.SetActive( true );

						if( GameData.g_bSound ){ m_asJumpAtk.Play(); }
				
						SmoothFollow.Jitter(false, false);

						m_tfAtkDownAni7.position = new Vector3( m_tfAtkDownAni7.position.x, hit.point.y, m_tfAtkDownAni7.position.z );
						m_tfAtkDownAni7.particleEmitter.Emit();
					}
				}
				else if(hit.transform.tag == "tag_Weapon")
				{
					Weapon weapon = hit.transform.GetComponent<Weapon>();
					if(weapon.WeaponState == Weapon.eWeaponState.WS_STAND)
					{
						m_tfAtkAnimationV.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
						m_tfAtkAnimationV.gameObject.SetActive( true );

						if( GameData.g_bSound ){ m_asJumpAtk.Play(); }
				
						SmoothFollow.Jitter(false, false);

						m_tfAtkDownAni7.position = new Vector3( m_tfAtkDownAni7.position.x, hit.point.y, m_tfAtkDownAni7.position.z );
						m_tfAtkDownAni7.particleEmitter.Emit();
					}
				}
				else if(hit.transform.tag == "tag_Water1")
				{
					// Each water tag swaps in its own textures for the splash animation and the
					// particle material before they are shown, because the same objects serve all
					// five water types.
					m_tfAtkAnimationVWater.renderer.material.mainTexture = m_texWaterAtkAniV1;

					m_tfAtkAnimationVWater.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
					m_tfAtkAnimationVWater.gameObject.SetActive( true );
	
					// The 8820 goes to AudioSource.Play's delay overload, which counts samples at
					// a 44100 Hz reference. The water sound therefore starts about 0.2 seconds
					// after the jump-attack sound, which plays at once.
					if( GameData.g_bSound ){ m_asOnWater.Play(8820); m_asJumpAtk.Play(); }
				
					SmoothFollow.Jitter(false, false);

					m_tfAtkDownAni3.renderer.material.mainTexture = m_texWaterTail1;

					m_tfAtkDownAni3.position = new Vector3( m_tfAtkDownAni3.position.x, hit.point.y, m_tfAtkDownAni3.position.z );
					m_tfAtkDownAni3.particleEmitter.Emit(); 
				}
				else if(hit.transform.tag == "tag_Water2")
				{
					m_tfAtkAnimationVWater.renderer.material.mainTexture = m_texWaterAtkAniV2;

					m_tfAtkAnimationVWater.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
					m_tfAtkAnimationVWater.gameObject.SetActive( true );
	
					if( GameData.g_bSound ){ m_asOnWater.Play(8820); m_asJumpAtk.Play(); }
				
					SmoothFollow.Jitter(false, false);

					m_tfAtkDownAni3.renderer.material.mainTexture = m_texWaterTail2;

					m_tfAtkDownAni3.position = new Vector3( m_tfAtkDownAni3.position.x, hit.point.y, m_tfAtkDownAni3.position.z );
					m_tfAtkDownAni3.particleEmitter.Emit(); 
				}
				else if(hit.transform.tag == "tag_Water3")
				{
					m_tfAtkAnimationVWater.renderer.material.mainTexture = m_texWaterAtkAniV3;

					m_tfAtkAnimationVWater.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
					m_tfAtkAnimationVWater.gameObject.SetActive( true );
	
					if( GameData.g_bSound ){ m_asOnWater.Play(8820); m_asJumpAtk.Play(); }
				
					SmoothFollow.Jitter(false, false);

					m_tfAtkDownAni3.renderer.material.mainTexture = m_texWaterTail3;

					m_tfAtkDownAni3.position = new Vector3( m_tfAtkDownAni3.position.x, hit.point.y, m_tfAtkDownAni3.position.z );
					m_tfAtkDownAni3.particleEmitter.Emit(); 
				}
				else if(hit.transform.tag == "tag_Water4")
				{
					m_tfAtkAnimationVWater.renderer.material.mainTexture = m_texWaterAtkAniV4;

					m_tfAtkAnimationVWater.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
					m_tfAtkAnimationVWater.gameObject.SetActive( true );
	
					if( GameData.g_bSound ){ m_asOnWater.Play(8820); m_asJumpAtk.Play(); }
				
					SmoothFollow.Jitter(false, false);

					m_tfAtkDownAni3.renderer.material.mainTexture = m_texWaterTail4;

					m_tfAtkDownAni3.position = new Vector3( m_tfAtkDownAni3.position.x, hit.point.y, m_tfAtkDownAni3.position.z );
					m_tfAtkDownAni3.particleEmitter.Emit(); 
				}
				else if(hit.transform.tag == "tag_Water5")
				{
					m_tfAtkAnimationVWater.renderer.material.mainTexture = m_texWaterAtkAniV5;

					m_tfAtkAnimationVWater.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
					m_tfAtkAnimationVWater.gameObject.SetActive( true );
	
					if( GameData.g_bSound ){ m_asOnWater.Play(8820); m_asJumpAtk.Play(); }
				
					SmoothFollow.Jitter(false, false);

					m_tfAtkDownAni3.renderer.material.mainTexture = m_texWaterTail5;

					m_tfAtkDownAni3.position = new Vector3( m_tfAtkDownAni3.position.x, hit.point.y, m_tfAtkDownAni3.position.z );
					m_tfAtkDownAni3.particleEmitter.Emit(); 
				}
				else
				{
					// Every surface that is not a flower, weapon or water first shows the plain
					// vertical effect. The tag then chooses the sound, the particles and any
					// reaction of the target.
					m_tfAtkAnimationV.position = new Vector3( m_tfSelf.position.x, m_tfSelf.position.y + 0.75f, m_tfSelf.position.z + 0.01f );
					m_tfAtkAnimationV.gameObject.SetActive( true );

					if( hit.transform.tag == "tag_Monster" )
					{
						// 점프 공격 히트 중심 이펙트
						m_tfAtkStartAniV.position = new Vector3( hit.transform.position.x, hit.transform.position.y + hit.transform.localScale.y*0.5f , m_tfSelf.position.z - 0.1f);
						m_tfAtkStartAniV.gameObject.SetActive(true);
						// 몬스터 충돌
						Monster monster = hit.transform.GetComponent<Monster>();
						if(monster != null)
						{
							if(monster.TouchPlayer == false)
							{
								monster.TouchPlayer = true;
											
								// ByJumpAtk is set only together with TouchPlayer, the reverse of
								// the side-attack branch, which clears it.
								if(monster.ByJumpAtk == false) monster.ByJumpAtk = true;
							}
						}
						if( GameData.g_bSound ){ m_asJumpAtkMonster.Play(); }

						m_tfAtkDownAni2.position = new Vector3( m_tfAtkDownAni2.position.x, hit.point.y, m_tfAtkDownAni2.position.z );
						m_tfAtkDownAni2.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_MonsterBody" )
					{
						// A tag_MonsterBody hit plays the sound and particles but, unlike
						// tag_Monster, shows no start effect and changes no component.
						if( GameData.g_bSound ){ m_asJumpAtkMonster.Play(); }

						m_tfAtkDownAni2.position = new Vector3( m_tfAtkDownAni2.position.x, hit.point.y, m_tfAtkDownAni2.position.z );
						m_tfAtkDownAni2.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Boss1" )
					{
						// 점프 공격 히트 중심 이펙트
						m_tfAtkStartAniV.position = new Vector3( hit.transform.position.x, hit.transform.position.y + hit.transform.localScale.y*0.5f , m_tfSelf.position.z - 0.1f);
						m_tfAtkStartAniV.gameObject.SetActive(true);
						// 몬스터 충돌
						Boss1 boss1 = hit.transform.GetComponent<Boss1>();
						// Boss1 and Boss4 only get TouchPlayer set here, with the same start
						// effect, sound and particles as a monster.
						if(boss1.TouchPlayer == false)
						{
							boss1.TouchPlayer = true;
						}
						if( GameData.g_bSound ){ m_asJumpAtkMonster.Play(); }

						m_tfAtkDownAni2.position = new Vector3( m_tfAtkDownAni2.position.x, hit.point.y, m_tfAtkDownAni2.position.z );
						m_tfAtkDownAni2.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Boss4" )
					{
						// 점프 공격 히트 중심 이펙트
						m_tfAtkStartAniV.position = new Vector3( hit.transform.position.x, hit.transform.position.y + hit.transform.localScale.y*0.5f , m_tfSelf.position.z - 0.1f);
						m_tfAtkStartAniV.gameObject.SetActive(true);
						// 몬스터 충돌
						Boss4 boss4 = hit.transform.GetComponent<Boss4>();
						if(boss4.TouchPlayer == false)
						{
							boss4.TouchPlayer = true;
						}
						if( GameData.g_bSound ){ m_asJumpAtkMonster.Play(); }

						m_tfAtkDownAni2.position = new Vector3( m_tfAtkDownAni2.position.x, hit.point.y, m_tfAtkDownAni2.position.z );
						m_tfAtkDownAni2.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Boss5" )
					{
						// 점프 공격 히트 중심 이펙트
						m_tfAtkStartAniV.position = new Vector3( hit.transform.position.x, hit.transform.position.y + hit.transform.localScale.y*0.5f , m_tfSelf.position.z - 0.1f);
						m_tfAtkStartAniV.gameObject.SetActive(true);
						// 몬스터 충돌
						Boss5 boss5 = hit.transform.GetComponent<Boss5>();
						if(boss5.TouchPlayer == false)
						{
							boss5.TouchPlayer = true;
						}
						if( GameData.g_bSound ){ m_asJumpAtkMonster.Play(); }

						m_tfAtkDownAni2.position = new Vector3( m_tfAtkDownAni2.position.x, hit.point.y, m_tfAtkDownAni2.position.z );
						m_tfAtkDownAni2.particleEmitter.Emit();
					}
					else
					{
						// All ground surfaces play the ordinary jump-attack sound. The particle
						// emitter is chosen by surface group, and the first emitter is the
						// fallback for every tag not listed.
						if( GameData.g_bSound ){ m_asJumpAtk.Play(); }
						
						if(hit.transform.tag == "tag_Land" || hit.transform.tag == "tag_FlowerLand" )
						{
							m_tfAtkDownAni4.position = new Vector3( m_tfAtkDownAni4.position.x, hit.point.y, m_tfAtkDownAni4.position.z );
							m_tfAtkDownAni4.particleEmitter.Emit();
						}
						else if(hit.transform.tag == "tag_Earth" || hit.transform.tag == "tag_Mud" )
						{
							m_tfAtkDownAni5.position = new Vector3( m_tfAtkDownAni5.position.x, hit.point.y, m_tfAtkDownAni5.position.z );
							m_tfAtkDownAni5.particleEmitter.Emit();
						}
						else if(hit.transform.tag == "tag_Basalt" || hit.transform.tag == "tag_Granite" )
						{
							m_tfAtkDownAni6.position = new Vector3( m_tfAtkDownAni6.position.x, hit.point.y, m_tfAtkDownAni6.position.z );
							m_tfAtkDownAni6.particleEmitter.Emit();
						}
						else
						{
							m_tfAtkDownAni1.position = new Vector3( m_tfAtkDownAni1.position.x, hit.point.y, m_tfAtkDownAni1.position.z );
							m_tfAtkDownAni1.particleEmitter.Emit();

							// A box is broken from above as well, without the height check the
							// side attack uses.
							if(hit.transform.tag == "tag_Box")
							{
								Box box = hit.transform.GetComponent<Box>();
							
								if(box.Section == false)
								{
									box.Destroyed();
								}
								else
								{
									box.CallBridgeManager();
								}	
							}
						}
					}
							
					
					// The flower, weapon and water branches call Jitter themselves, so this call
					// covers only the surfaces of this last branch.
					SmoothFollow.Jitter(false, false);
				}
			}
		}
		// 점프와 점프 운반
		else if(m_ePSState == ePlayerState.JUMP || m_ePSState == ePlayerState.CARRYJUMP || m_ePSState == ePlayerState.BOUNCE)
		{
			// 플레이어 위치에 따른 처리 실험
			if( hit.moveDirection.y < -0.9 && hit.normal.y > 0.01f )
			{
				// Landing effects are suppressed until 0.36 seconds after m_fSpawnTime, so
				// touching down right after that moment makes no sound or dust.
				if( Time.timeSinceLevelLoad - m_fSpawnTime > 0.36f )
				{
					if( hit.transform.tag == "tag_EFBody" )
					{
						EdibleFlower edibleFlower = hit.transform.parent.GetComponent<EdibleFlower>();
						if( edibleFlower.State != EdibleFlower.eEFState.ES_NORMAL )
						{
							if( GameData.g_bSound ){ m_asOnLand.Play(); }

							m_tfJumpDownAni7.position = new Vector3( m_tfJumpDownAni7.position.x, hit.point.y, m_tfJumpDownAni7.position.z );
							m_tfJumpDownAni7.particleEmitter.Emit();
						}					
					}
					else if(hit.transform.tag == "tag_Weapon")
					{
						Weapon weapon = hit.transform.GetComponent<Weapon>();
						if(weapon.WeaponState == Weapon.eWeaponState.WS_STAND)
						{
							// Standing weapons and unlisted surfaces choose the landing sound by
							// main level. For an out-of-range level no sound plays, but the
							// particles still fire.
							if( GameData.g_bSound )
							{ 
								switch(GameData.g_nCurMainLevel)
								{
								case 0:			m_asOnWood.Play();		break;
								case 1:			m_asOnSoil.Play();		break;
								case 2:			m_asOnSnow.Play();		break;
								case 3:			m_asOnRock.Play();		break;
								case 4:			m_asOnMagic.Play();		break;
								}
							}

							m_tfJumpDownAni7.position = new Vector3( m_tfJumpDownAni7.position.x, hit.point.y, m_tfJumpDownAni7.position.z );
							m_tfJumpDownAni7.particleEmitter.Emit();
						}
					}
					else if( hit.transform.tag == "tag_Monster" || hit.transform.tag == "tag_MonsterBody" || hit.transform.tag == "tag_Boss1" || 
												hit.transform.tag == "tag_Boss4" || hit.transform.tag == "tag_Boss5")
					{
						if( GameData.g_bSound ){ m_asOnWood.Play(); }

						m_tfJumpDownAni2.position = new Vector3( m_tfJumpDownAni2.position.x, hit.point.y, m_tfJumpDownAni2.position.z );
						m_tfJumpDownAni2.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Stump" || hit.transform.tag == "tag_ClownBox" )
					{
						if( GameData.g_bSound ){ m_asOnWood.Play(); }

						m_tfJumpDownAni1.position = new Vector3( m_tfJumpDownAni1.position.x, hit.point.y, m_tfJumpDownAni1.position.z );
						m_tfJumpDownAni1.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Water1" )
					{
						// Water landings reuse one particle object and change its texture for each
						// water tag before emitting.
						if( GameData.g_bSound ){ m_asOnWater.Play(); }

						m_tfJumpDownAni3.renderer.material.mainTexture = m_texWaterTail1;

						m_tfJumpDownAni3.position = new Vector3( m_tfJumpDownAni3.position.x, hit.point.y, m_tfJumpDownAni3.position.z );
						m_tfJumpDownAni3.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Water2" )
					{
						if( GameData.g_bSound ){ m_asOnWater.Play(); }

						m_tfJumpDownAni3.renderer.material.mainTexture = m_texWaterTail2;

						m_tfJumpDownAni3.position = new Vector3( m_tfJumpDownAni3.position.x, hit.point.y, m_tfJumpDownAni3.position.z );
						m_tfJumpDownAni3.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Water3" )
					{
						if( GameData.g_bSound ){ m_asOnWater.Play(); }

						m_tfJumpDownAni3.renderer.material.mainTexture = m_texWaterTail3;

						m_tfJumpDownAni3.position = new Vector3( m_tfJumpDownAni3.position.x, hit.point.y, m_tfJumpDownAni3.position.z );
						m_tfJumpDownAni3.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Water4" )
					{
						if( GameData.g_bSound ){ m_asOnWater.Play(); }

						m_tfJumpDownAni3.renderer.material.mainTexture = m_texWaterTail4;

						m_tfJumpDownAni3.position = new Vector3( m_tfJumpDownAni3.position.x, hit.point.y, m_tfJumpDownAni3.position.z );
						m_tfJumpDownAni3.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Water5" )
					{
						if( GameData.g_bSound ){ m_asOnWater.Play(); }

						m_tfJumpDownAni3.renderer.material.mainTexture = m_texWaterTail5;

						m_tfJumpDownAni3.position = new Vector3( m_tfJumpDownAni3.position.x, hit.point.y, m_tfJumpDownAni3.position.z );
						m_tfJumpDownAni3.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_FlowerLand" || hit.transform.tag == "tag_Land" )
					{
						if( GameData.g_bSound ){ m_asOnLand.Play(); }

						m_tfJumpDownAni4.position = new Vector3( m_tfJumpDownAni4.position.x, hit.point.y, m_tfJumpDownAni4.position.z );
						m_tfJumpDownAni4.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Earth" || hit.transform.tag == "tag_Mud" )
					{
						if( GameData.g_bSound ){ m_asOnMud.Play(); }

						m_tfJumpDownAni5.position = new Vector3( m_tfJumpDownAni5.position.x, hit.point.y, m_tfJumpDownAni5.position.z );
						m_tfJumpDownAni5.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Basalt" )
					{
						if( GameData.g_bSound ){ m_asOnSoil.Play(); }

						m_tfJumpDownAni6.position = new Vector3( m_tfJumpDownAni6.position.x, hit.point.y, m_tfJumpDownAni6.position.z );
						m_tfJumpDownAni6.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Limestone" || hit.transform.tag == "tag_Rock" || hit.transform.tag == "tag_SkullPile" )
					{
						if( GameData.g_bSound ){ m_asOnSoil.Play(); }

						m_tfJumpDownAni1.position = new Vector3( m_tfJumpDownAni1.position.x, hit.point.y, m_tfJumpDownAni1.position.z );
						m_tfJumpDownAni1.particleEmitter.Emit();
					}
					else if(hit.transform.tag == "tag_Ice" || hit.transform.tag == "tag_Snow" || hit.transform.tag == "tag_FrozenSoil" || 
						hit.transform.tag == "tag_IceStump")
					{
						if( GameData.g_bSound ){ m_asOnSnow.Play(); }

						m_tfJumpDownAni1.position = new Vector3( m_tfJumpDownAni1.position.x, hit.point.y, m_tfJumpDownAni1.position.z );
						m_tfJumpDownAni1.particleEmitter.Emit();
					}
					else if(hit.transform.tag == "tag_Rubble" || hit.transform.tag == "tag_Grave" || hit.transform.tag == "tag_Crack" || 
						hit.transform.tag == "tag_Conner" || hit.transform.tag == "tag_CollapsedWall")
					{
						if( GameData.g_bSound ){ m_asOnRock.Play(); }

						m_tfJumpDownAni1.position = new Vector3( m_tfJumpDownAni1.position.x, hit.point.y, m_tfJumpDownAni1.position.z );
						m_tfJumpDownAni1.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_Granite" )
					{
						if( GameData.g_bSound ){ m_asOnMagic.Play(); }

						m_tfJumpDownAni6.position = new Vector3( m_tfJumpDownAni6.position.x, hit.point.y, m_tfJumpDownAni6.position.z );
						m_tfJumpDownAni6.particleEmitter.Emit();
					}
					else if( hit.transform.tag == "tag_MagicRock" || hit.transform.tag == "tag_ResinSand" )
					{
						if( GameData.g_bSound ){ m_asOnMagic.Play(); }

						m_tfJumpDownAni1.position = new Vector3( m_tfJumpDownAni1.position.x, hit.point.y, m_tfJumpDownAni1.position.z );
						m_tfJumpDownAni1.particleEmitter.Emit();
					}
					else
					{
						if( GameData.g_bSound )
						{ 
							switch(GameData.g_nCurMainLevel)
							{
							case 0:		m_asOnWood.Play();		break;
							case 1:		m_asOnSoil.Play();		break;
							case 2:		m_asOnSnow.Play();		break;
							case 3:		m_asOnRock.Play();		break;
							case 4:		m_asOnMagic.Play();		break;
							}
						}

						m_tfJumpDownAni1.position = new Vector3( m_tfJumpDownAni1.position.x, hit.point.y, m_tfJumpDownAni1.position.z );
						m_tfJumpDownAni1.particleEmitter.Emit();
					}
				}
			}
		}
		else
		{
			// In every other state, m_bJumpAtk is true only when the latest contact stands on top
			// of a box, monster or boss. Any other hit, including a side hit on those, clears it.
			if(hit.transform.tag == "tag_Box" || hit.transform.tag == "tag_Monster" || hit.transform.tag == "tag_MonsterBody" ||
				hit.transform.tag == "tag_Boss1" || hit.transform.tag == "tag_Boss4" || hit.transform.tag == "tag_Boss5")
			{
				// 점프가 아닐 경우 점프 공격을 할수있다고 판단
				if(hit.moveDirection.y < -0.9 && hit.normal.y > 0.01f) m_bJumpAtk = true;
				else m_bJumpAtk = false;
			}
			else
			{
				// 점프가 아닐 경우 점프 공격을 할수있다고 판단
				m_bJumpAtk = false;
			}

			// An absolute normal.y below 0.7 means a mostly sideways contact. While walking, the
			// monster's x velocity is set to half m_fCurSpeed in the facing direction, keeping its
			// y velocity and zeroing z. With m_fCurSpeed 4 and s_nDir -1 it becomes -2.
			if(hit.transform.tag == "tag_Monster" && Mathf.Abs(hit.normal.y) < 0.7f)
			{
				if(m_ePSState == ePlayerState.WALK || m_ePSState == ePlayerState.CARRYWALK)
				{
					// 걸어가는 상태에서 몬스터와 충돌했을때 몬스터가 밀려나지 않게 뒤로 밀어준다
					if(hit.transform.rigidbody != null)
					{
						hit.transform.rigidbody.velocity = new Vector3(m_fCurSpeed*0.5f*s_nDir, hit.transform.rigidbody.velocity.y, 0.0f);
					}
				}
			}
			else if(hit.transform.tag == "tag_MonsterBody" && Mathf.Abs(hit.normal.y) < 0.7f)
			{
				if(m_ePSState == ePlayerState.WALK || m_ePSState == ePlayerState.CARRYWALK)
				{
					// 걸어가는 상태에서 몬스터와 충돌했을때 몬스터가 밀려나지 않게 뒤로 밀어준다
					if(hit.transform.parent.rigidbody != null)
					{
						// The tag sits on a child here, so the velocity is written to the parent's
						// rigidbody.
						hit.transform.parent.rigidbody.velocity = new Vector3(m_fCurSpeed*0.5f*s_nDir, hit.transform.parent.rigidbody.velocity.y, 0.0f);
					}
				}
			}
		}

		// 무기 충돌
		if( hit.transform.tag == "tag_Weapon" )
		{
			// This chain runs after the state branches in every state that did not return early. A
			// standing weapon is taken only when no pickup is under way, none is held and the
			// player is not throwing. s_bPickUp and m_tfWeapon are set before SetPlayerState, so
			// later contacts in the same frame fail this test.
			if( s_bPickUp == false && m_tfWeapon == null )
			{
				if( m_ePSState != ePlayerState.THROW )
				{
					Weapon weapon = hit.transform.GetComponent<Weapon>();
					if(weapon.WeaponState == Weapon.eWeaponState.WS_STAND)
					{
						s_bPickUp = true;
						
						m_tfWeapon = hit.transform;
						
						SetPlayerState( ePlayerState.PICKUP );
					}
				}
			}
		}
		else if( hit.transform.tag == "tag_Gravity" )
		{
			// Gravity platforms react only to the downward landing test. The component is enabled
			// first if it was off, then PlayerHit is called with the player's y scale.
			if( -0.9 > hit.moveDirection.y )
			{
				if( 0.01f < hit.normal.y )
				{
					GravityBar bar = hit.transform.GetComponent<GravityBar>();
					if(bar.enabled == false) bar.enabled = true;
					bar.PlayerHit( m_tfSelf.localScale.y );
				}
			}
		}
		else if( hit.transform.tag == "tag_Rotten" )
		{           
			if( -0.9 > hit.moveDirection.y )
			{
				if( 0.01f < hit.normal.y )
				{
					// Rotten platforms follow the same order: enable the component if needed, then
					// report the hit, here without arguments.
					RottenBar bar = hit.transform.GetComponent<RottenBar>();
					if(bar.enabled == false) bar.enabled = true;
					bar.PlayerHit();
				}
			}
		}
		else if( hit.transform.tag == "tag_Mud" )
		{
			if( -0.9 > hit.moveDirection.y )
			{
				if( 0.01f < hit.normal.y )
				{
					// Each qualifying mud contact lowers the shared Settle.s_fY by 0.16 per second
					// of frame time. At deltaTime 0.02 that is 0.0032 per call, and several
					// contacts in one frame each subtract.
					Settle.s_bPlayerHit = true;
					Settle.s_fY -= 0.16f * Time.deltaTime;
				}
			}
		}
	}
}
