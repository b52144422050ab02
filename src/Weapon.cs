/*
 * Drives one throwable weapon through a state machine: dormant and frozen in WS_IDLE, loose with
 * physics in WS_STAND, carried by the player in WS_MOVE, flying after a throw in WS_ATTACK,
 * swallowed in WS_EATEN, and hidden in WS_DIE. Update applies each state's rigidbody settings and
 * handles pickup. FixedUpdate starts the throw, sinks the weapon in mud and pushes it along after
 * a spring. Collision and trigger callbacks play surface sounds and particles and change state.
 * The static flags on Player (s_bPickUp, s_bThrow, s_bEaten, s_bWeaponDead, s_bThrowCounter) carry
 * the handshake with the player. Destroyed is the shared exit into WS_DIE from every path.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	/// <summary>
	/// Update checks each state again on every frame. Code outside this file must set WeaponState
	/// and reactivate the object, because WS_DIE deactivates it.
	/// </summary>
	public enum eWeaponState
	{
		WS_IDLE = 0,
		WS_STAND = 1,
		WS_MOVE = 2,
		WS_ATTACK = 3,
		WS_DIE = 4,
		WS_EATEN = 5
	}
	
	/// <summary>
	/// A new weapon starts dead, so its first Update deactivates it until it is placed in a state.
	/// </summary>
	private eWeaponState m_eWSState = eWeaponState.WS_DIE;
	
	public eWeaponState WeaponState
	{
		get
		{
			return m_eWSState;
		}
		set
		{
			m_eWSState = value;
		}
	}
	
	/// <summary>
	/// Allows the break effect and sound once per destruction. Destroyed clears it, and Update sets
	/// it again once m_goWeaponAnimation has gone inactive.
	/// </summary>
	private bool m_bFirst = true;
	
	/// <summary>
	/// Set while the player's trigger overlaps the weapon. It is read only in WS_STAND to allow
	/// pickup.
	/// </summary>
	private bool m_bTouchPlayer;
	
	/// <summary>
	/// When false, the next Destroyed that runs its effect branch skips the break animation and
	/// sets this back to true, so one suppression lasts a single destruction. m_bPlaySound works
	/// the same way for the destroy sound.
	/// </summary>
	private bool m_bPlayEffect = true;
	
	private bool m_bPlaySound = true;
	
	private float m_fBaseForce = 500f;
	/// <summary>
	/// Throw force. Awake rescales it for the physics step.
	/// </summary>
	public float m_fForce = 500f;
	
	/// <summary>
	/// Speed limit on either axis, in units per second. Above it, hitting a box, crush object or
	/// another weapon breaks the weapon.
	/// </summary>
	private float m_fMinSpeed = 3f;
	
	/// <summary>
	/// timeSinceLevelLoad at the moment a flower swallowed the weapon. WS_EATEN waits 2.8 s from
	/// this value.
	/// </summary>
	private float m_fEatenTime;
	/// <summary>
	/// Where the weapon reappears to break after being eaten: 1.8 units to the side the flower
	/// faces and 0.5 units above it.
	/// </summary>
	private Vector3 m_vecEFPos;
	
	/// <summary>
	/// Downward speed in units per second while the weapon is kinematic in mud.
	/// </summary>
	public float m_fSinkSpeed = 0.1f;
	
	/// <summary>
	/// While set, FixedUpdate moves the weapon by (m_fForceX, m_fForceY) per second. Any collision
	/// clears it, and so do the IDLE, MOVE and DIE states.
	/// </summary>
	private bool m_bSpring;
	private float m_fForceX;
	private float m_fForceY;
	
	/// <summary>
	/// Set when Destroyed releases a mud-held (kinematic) body. It stops a later mud contact from
	/// holding the weapon again until WS_IDLE clears it.
	/// </summary>
	private bool m_bDestroyed;
	/// <summary>
	/// Height at which the weapon first hit mud. FixedUpdate measures how deep it has sunk from
	/// this value.
	/// </summary>
	private float m_fMudY;
	
	//--------------------------------------------------
	private Transform	m_tfSelf;
	
	public Transform	m_tfAnimatoin;
	public Transform	m_tfTex;
	public Transform	m_tfEffect;
	
	public Transform	m_tfPlayer;
	/// <summary>
	/// The gravity bar, seesaw or mud the weapon rests on. Destroyed uses it to detach the weapon
	/// from that object.
	/// </summary>
	private Transform	m_tfActive;
	
	/// <summary>
	/// Break animation object. Destroyed places and activates it, and its going inactive again
	/// re-enables m_bFirst.
	/// </summary>
	public GameObject	m_goWeaponAnimation;
	
	/// <summary>
	/// Impact particle emitters, moved to the weapon and fired on contact. Ani3 is the water splash
	/// and has its texture swapped per water tag.
	/// </summary>
	public Transform 	m_tfDownAni1;
	public Transform 	m_tfDownAni2;
	public Transform 	m_tfDownAni3;
	public Transform 	m_tfDownAni4;
	public Transform 	m_tfDownAni5;
	public Transform 	m_tfDownAni6;
	public Transform 	m_tfDownAni7;
	
	public Texture2D 	m_texWaterAni1;
	public Texture2D 	m_texWaterAni2;
	public Texture2D 	m_texWaterAni3;
	public Texture2D 	m_texWaterAni4;
	public Texture2D 	m_texWaterAni5;
	
	public AudioSource m_asOnWood;
	public AudioSource m_asOnLand;
	public AudioSource m_asOnSoil;
	public AudioSource m_asOnSnow;
	public AudioSource m_asOnRock;
	public AudioSource m_asOnMagic;
	public AudioSource m_asOnMud;
	public AudioSource m_asOnWater;
	public AudioSource m_asDestroy;
	
	
	//--------------------------------------------------
	void Awake()
	{
		m_tfSelf = transform;
		
		m_tfActive = null;
		
		// With the default ForceMode, AddForce gives an impulse of force × step, so the force is
		// scaled to keep that impulse at 500 × 0.04 = 20. Example: a 0.02 s step gives 500 × 0.04
		// / 0.02 = 1000, and 1000 × 0.02 = 20. Steps of 0.04 s or longer keep 500.
		if (Time.fixedDeltaTime < 0.04f)
		{
        	m_fForce = m_fBaseForce * (0.04f / Time.fixedDeltaTime);
		}
	}
	
	void Update ()
	{	
		// Off-screen test on x only, against the camera followed by SmoothFollow. Example:
		// orthographicSize 5 gives a limit of 8.75 units from the camera.
		if (Mathf.Abs(m_tfSelf.position.x - SmoothFollow.s_tfSelf.position.x) > SmoothFollow.s_tfSelf.camera.orthographicSize * 1.75f)
		{
			// Only idle or loose weapons are removed off screen. Both flags are cleared first, so
			// Destroyed shows no effect and plays no sound, and then sets them again.
			if (m_eWSState == eWeaponState.WS_IDLE 
				|| m_eWSState == eWeaponState.WS_STAND)
			{
				if (m_bPlayEffect)
				{
					m_bPlayEffect = false;
				}
				if (m_bPlaySound)
				{
					m_bPlaySound = false;
				}
				Destroyed();
			}
			// Destroyed does not deactivate the object, so this usually falls through, and the
			// WS_DIE case below hides the object in the same frame.
			if (!m_tfSelf.gameObject.activeSelf)
			{
				return;
			}
		}
		
		// Re-arms Destroyed's one-shot effect after the break animation has turned itself off.
		if (m_bFirst == false && m_goWeaponAnimation.activeSelf == false)
		{
			m_bFirst = true;
		}
		
		switch (m_eWSState)
		{
		// Dormant weapon: fully frozen, no gravity, and a huge mass so contacts barely affect it.
		// All per-life flags are reset here, including m_bDestroyed.
		case eWeaponState.WS_IDLE:
			if (m_tfSelf.rigidbody.constraints != RigidbodyConstraints.FreezeAll)
			{
				m_tfSelf.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			if (m_bTouchPlayer)
			{
				m_bTouchPlayer = false;
			}
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			if (m_bDestroyed)
			{
				m_bDestroyed = false;
			}
			
			if (m_tfSelf.rigidbody.isKinematic)
			{
				m_tfSelf.rigidbody.isKinematic = false;
			}
			
			if (m_tfSelf.rigidbody.useGravity)
			{
				m_tfSelf.rigidbody.useGravity = false;
			}
			
			if (m_tfSelf.rigidbody.mass < 1000000000f)
			{
				m_tfSelf.rigidbody.mass = 1000000000f;
			}
			break;
		// Loose weapon. Each setting is applied only when it differs, so leaving WS_IDLE or
		// WS_MOVE triggers the change once.
		case eWeaponState.WS_STAND:
			if (m_tfSelf.rigidbody.constraints == RigidbodyConstraints.FreezeAll)
			{
				// Movement stays in the XY plane and rotation only about Z.
				m_tfSelf.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			}
			if (!m_tfSelf.rigidbody.useGravity)
			{
				m_tfSelf.rigidbody.useGravity = true;
			}
			if (m_tfSelf.rigidbody.mass != 1f)
			{
				m_tfSelf.rigidbody.mass = 1f;
			}
			// Pickup needs both the trigger overlap and the player's request. The request is
			// consumed, so only one weapon takes it.
			if (m_bTouchPlayer && Player.s_bPickUp)
			{
				m_bTouchPlayer = false;
				Player.s_bPickUp = false;
				m_eWSState = eWeaponState.WS_MOVE;
				
				if (m_tfSelf.rigidbody.isKinematic)
				{
					m_tfSelf.rigidbody.isKinematic = false;
				}
				if (m_tfSelf.rigidbody.useGravity)
				{
					m_tfSelf.rigidbody.useGravity = false;
				}
				// Gravity off and a near-zero mass while carried, so collisions push the weapon
				// rather than what it touches.
				if (m_tfSelf.rigidbody.mass > 0.0000001f)
				{
					m_tfSelf.rigidbody.mass = 0.0000001f;
				}
				Vector3 vecZero = new Vector3(0f, 0f, 0f);
				// Snaps to the player at z 0.7 and moves the child visuals to small positive z
				// values. The throw and drop paths later reset them to the negative set.
				m_tfSelf.position = new Vector3(m_tfPlayer.position.x, m_tfPlayer.position.y, 0.7f);
				m_tfAnimatoin.position = new Vector3(m_tfAnimatoin.position.x, m_tfAnimatoin.position.y, 0.01f);
				m_tfTex.position = new Vector3(m_tfTex.position.x, m_tfTex.position.y, 0.009f);
				m_tfEffect.position = new Vector3(m_tfEffect.position.x, m_tfEffect.position.y, 0.0095f);
				
				m_tfSelf.eulerAngles = vecZero;
				m_tfSelf.rigidbody.velocity = vecZero;
				m_tfSelf.rigidbody.angularVelocity = vecZero;
			}
			break;
		// Carried weapon. Movement is handled outside this file, and here rotation is held at zero
		// every frame.
		case eWeaponState.WS_MOVE:
			if (m_tfSelf.rigidbody.isKinematic)
			{
				m_tfSelf.rigidbody.isKinematic = false;
			}
			if (m_bTouchPlayer)
			{
				m_bTouchPlayer = false;
			}
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			// When the player is eaten, the carried weapon is dropped in place: the visuals go
			// back to the loose z layout and the weapon becomes WS_STAND.
			if (Player.s_bEaten)
			{
				m_tfSelf.position = new Vector3(m_tfSelf.position.x, m_tfSelf.position.y, -0.5f);
				m_tfAnimatoin.position = new Vector3(m_tfAnimatoin.position.x, m_tfAnimatoin.position.y, 0f);
				m_tfTex.position = new Vector3(m_tfTex.position.x, m_tfTex.position.y, -0.001f);
				m_tfEffect.position = new Vector3(m_tfEffect.position.x, m_tfEffect.position.y, -0.0005f);
				m_eWSState = eWeaponState.WS_STAND;
			}
			m_tfSelf.localEulerAngles = new Vector3(0f, 0f, 0f);
			break;
		// While flying, OnTriggerEnter decides the outcome. Any trigger other than a box, crush,
		// weapon or spring drops the weapon back to WS_STAND.
		case eWeaponState.WS_ATTACK:
			if (m_bTouchPlayer)
			{
				m_bTouchPlayer = false;
			}
			break;
		// Runs on every frame in this state, and the deactivation ends the weapon's Update calls
		// until something reactivates it.
		case eWeaponState.WS_DIE:
			if (m_bTouchPlayer)
			{
				m_bTouchPlayer = false;
			}
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			m_tfEffect.particleEmitter.ClearParticles();
			m_tfSelf.rigidbody.useGravity = false;
			m_tfSelf.gameObject.SetActive(false);
			break;
		// After 2.8 s swallowed, the weapon is brought from z -100 to m_vecEFPos so the break
		// effect shows beside the flower.
		case eWeaponState.WS_EATEN:
			if (m_bTouchPlayer)
			{
				m_bTouchPlayer = false;
			}
			if (m_bSpring)
			{
				m_bSpring = false;
			}
            if (Time.timeSinceLevelLoad - m_fEatenTime > 2.8f)
			{
				m_tfSelf.position = m_vecEFPos;
				Destroyed();
			}
			break;
		}
	}
	
	void FixedUpdate()
	{
		// A kinematic body here means the weapon is stuck in mud. It sinks only while loose or
		// flying.
		if (m_tfSelf.rigidbody.isKinematic)
		{
			if (m_eWSState == eWeaponState.WS_STAND 
				|| m_eWSState == eWeaponState.WS_ATTACK)
			{
				m_tfSelf.rigidbody.MovePosition(m_tfSelf.position + Vector3.down * m_fSinkSpeed * Time.deltaTime);
				
				// Destroys once it has sunk one full height below the contact point. Example: sink
				// speed 0.1 and scale y 1 take about 10 s. Player is then told the weapon is lost.
				if (m_fMudY - m_tfSelf.position.y > m_tfSelf.localScale.y)
				{
					Destroyed();
					if (!Player.s_bWeaponDead)
					{
						Player.s_bWeaponDead = true;
					}
				}
			}
		}
		
		// Player.s_bThrow is consumed by the first carried weapon to see it during a physics step.
		if (Player.s_bThrow && m_eWSState == eWeaponState.WS_MOVE)
		{
			Player.s_bThrow = false;
			m_eWSState = eWeaponState.WS_ATTACK;
			if (!m_tfSelf.rigidbody.useGravity)
			{
				m_tfSelf.rigidbody.useGravity = true;
			}
			if (m_tfSelf.rigidbody.mass < 1f)
			{
				m_tfSelf.rigidbody.mass = 1f;
			}
			float x = Player.m_vecThrowDir.x;
			float y = Player.m_vecThrowDir.y;
			// The force is split so that |Fx| + |Fy| equals m_fForce for any nonzero direction.
			// Example: direction (0.6, 0.8) with force 500 gives 500 / 1.4 ≈ 357.1, so the force
			// is (214.3, 285.7).
			float force = m_fForce / (Mathf.Abs(x) + Mathf.Abs(y));
			m_tfSelf.rigidbody.AddForce(force * x, force * y, 0f);
			
			// The weapon moves 1.4 units ahead in the throw direction so it clears the player, and
			// its visuals return to the loose z layout.
			if (x > 0f)
			{
				m_tfSelf.position = new Vector3(m_tfSelf.position.x + 1.4f, m_tfSelf.position.y, -0.5f);
				m_tfAnimatoin.position = new Vector3(m_tfAnimatoin.position.x, m_tfAnimatoin.position.y, 0f);
				m_tfTex.position = new Vector3(m_tfTex.position.x, m_tfTex.position.y, -0.001f);
				m_tfEffect.position = new Vector3(m_tfEffect.position.x, m_tfEffect.position.y, -0.0005f);
			}
			else
			{
				m_tfSelf.position = new Vector3(m_tfSelf.position.x - 1.4f, m_tfSelf.position.y, -0.5f);
				m_tfAnimatoin.position = new Vector3(m_tfAnimatoin.position.x, m_tfAnimatoin.position.y, 0f);
				m_tfTex.position = new Vector3(m_tfTex.position.x, m_tfTex.position.y, -0.001f);
				m_tfEffect.position = new Vector3(m_tfEffect.position.x, m_tfEffect.position.y, -0.0005f);
			}
			// A sign mismatch with the player's facing means a backward throw, which is reported
			// through s_bThrowCounter.
			if (x * Player.s_nDir < 0f)
			{
				Player.s_bThrowCounter = true;
			}
		}
		
		
		// Applied as a kinematic-style displacement on every physics step, not as a force, until a
		// collision clears m_bSpring.
		if (m_bSpring)
		{
			m_tfSelf.rigidbody.MovePosition(m_tfSelf.position + new Vector3(m_fForceX, m_fForceY, 0f) * Time.deltaTime);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// The first chain handles resting surfaces and flower bodies. The second independent check
		// below still runs for these tags, but for them it only clears m_bSpring.
		if (collision.transform.tag == "tag_Gravity" 
			|| collision.transform.tag == "tag_Seesaw")
		{
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			
			m_tfActive = collision.transform;
			
			// Level sound table: levels 0 to 4 pick wood, soil, snow, rock or magic. Any other
			// level plays nothing.
			if (GameData.g_bSound)
			{
				switch (GameData.g_nCurMainLevel)
				{
				case 0:			
					m_asOnWood.Play();
					break;
				case 1:			
					m_asOnSoil.Play();
					break;
				case 2:			
					m_asOnSnow.Play();
					break;
				case 3:			
					m_asOnRock.Play();
					break;
				case 4:			
					m_asOnMagic.Play();
					break;
				default:
					break;
				}
			}
			
			m_tfDownAni1.position = m_tfSelf.position;
			m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
			m_tfDownAni1.particleEmitter.Emit();
		}
		else if (collision.transform.tag == "tag_Mud")
		{
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			
			// Mud holds the weapon by making it kinematic. The first contact records the starting
			// height for the sink check in FixedUpdate.
			if (!m_bDestroyed)
			{
				m_tfActive = collision.transform;
				if (!m_tfSelf.rigidbody.isKinematic)
				{
					m_tfSelf.rigidbody.isKinematic = true;
					m_fMudY = m_tfSelf.position.y;
				}
			}
			
			if (GameData.g_bSound)
			{
				m_asOnMud.Play();
			}
			m_tfDownAni5.position = m_tfSelf.position;
			m_tfDownAni5.eulerAngles = new Vector3(0f, 0f, 0f);
			m_tfDownAni5.particleEmitter.Emit();
		}
		else if (collision.transform.tag == "tag_EFBody")
		{
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			
			EdibleFlower ef = collision.transform.parent.GetComponent<EdibleFlower>();
			// Contact with a flower's body is only a landing when the flower is not in its normal,
			// eating state.
			if (ef.State != EdibleFlower.eEFState.ES_NORMAL)
			{
				if (GameData.g_bSound)
				{
					m_asOnLand.Play();
				}
				m_tfDownAni7.position = m_tfSelf.position;
				m_tfDownAni7.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni7.particleEmitter.Emit();
			}
		}

		
		if (collision.transform.tag == "tag_Weapon")
		{
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			
			Weapon weapon = collision.transform.GetComponent<Weapon>();
			// Landing on another weapon gives feedback only when that weapon is dormant.
			if (weapon.WeaponState == eWeaponState.WS_IDLE)
			{
				if (GameData.g_bSound)
				{
					switch (GameData.g_nCurMainLevel)
					{
					case 0:			
						m_asOnWood.Play();
						break;
					case 1:			
						m_asOnSoil.Play();
						break;
					case 2:			
						m_asOnSnow.Play();
						break;
					case 3:			
						m_asOnRock.Play();
						break;
					case 4:			
						m_asOnMagic.Play();
						break;
					default:
						break;
					}
				}
				m_tfDownAni7.position = m_tfSelf.position;
				m_tfDownAni7.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni7.particleEmitter.Emit();
			}
		}
		else
		{
			if (m_bSpring)
			{
				m_bSpring = false;
			}
			
			if (collision.transform.tag == "tag_Monster"
				|| collision.transform.tag == "tag_MonsterBody"
				|| collision.transform.tag == "tag_Boss2"
				|| collision.transform.tag == "tag_Boss3")
			{
				// Hitting a monster or boss suppresses the destroy sound for the next Destroyed.
				if (m_bPlaySound)
				{
					m_bPlaySound = false;
				}
				if (GameData.g_bSound)
				{
					m_asOnWood.Play();
				}
				m_tfDownAni2.position = m_tfSelf.position;
				m_tfDownAni2.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni2.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Stump" 
					|| collision.transform.tag == "tag_ClownBox")
			{
				if (GameData.g_bSound)
				{
					m_asOnWood.Play();
				}
				m_tfDownAni1.position = m_tfSelf.position;
				m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni1.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Water1")
			{
				if (GameData.g_bSound)
				{
					m_asOnWater.Play();
				}
				// The shared splash emitter gets the texture matching the water tag before it
				// emits.
				if (m_tfDownAni3.renderer.material.mainTexture != m_texWaterAni1)
				{
					m_tfDownAni3.renderer.material.mainTexture = m_texWaterAni1;
				}
				m_tfDownAni3.position = m_tfSelf.position;
				m_tfDownAni3.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni3.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Water2")
			{
				if (GameData.g_bSound)
				{
					m_asOnWater.Play();
				}
				if (m_tfDownAni3.renderer.material.mainTexture != m_texWaterAni2)
				{
					m_tfDownAni3.renderer.material.mainTexture = m_texWaterAni2;
				}
				m_tfDownAni3.position = m_tfSelf.position;
				m_tfDownAni3.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni3.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Water3")
			{
				if (GameData.g_bSound)
				{
					m_asOnWater.Play();
				}
				if (m_tfDownAni3.renderer.material.mainTexture != m_texWaterAni3)
				{
					m_tfDownAni3.renderer.material.mainTexture = m_texWaterAni3;
				}
				m_tfDownAni3.position = m_tfSelf.position;
				m_tfDownAni3.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni3.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Water4")
			{
				if (GameData.g_bSound)
				{
					m_asOnWater.Play();
				}
				if (m_tfDownAni3.renderer.material.mainTexture != m_texWaterAni4)
				{
					m_tfDownAni3.renderer.material.mainTexture = m_texWaterAni4;
				}
				m_tfDownAni3.position = m_tfSelf.position;
				m_tfDownAni3.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni3.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Water5")
			{
				if (GameData.g_bSound)
				{
					m_asOnWater.Play();
				}
				if (m_tfDownAni3.renderer.material.mainTexture != m_texWaterAni5)
				{
					m_tfDownAni3.renderer.material.mainTexture = m_texWaterAni5;
				}
				m_tfDownAni3.position = m_tfSelf.position;
				m_tfDownAni3.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni3.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_FlowerLand"
					|| collision.transform.tag == "tag_Land")
			{
				if (GameData.g_bSound)
				{
					m_asOnLand.Play();
				}
				m_tfDownAni4.position = m_tfSelf.position;
				m_tfDownAni4.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni4.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Earth")
			{
				if (GameData.g_bSound)
				{
					m_asOnMud.Play();
				}
				m_tfDownAni5.position = m_tfSelf.position;
				m_tfDownAni5.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni5.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Basalt")
			{
				if (GameData.g_bSound)
				{
					m_asOnSoil.Play();
				}
				m_tfDownAni6.position = m_tfSelf.position;
				m_tfDownAni6.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni6.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Limestone" 
					|| collision.transform.tag == "tag_Rock"
					|| collision.transform.tag == "tag_SkullPile")
			{
				if (GameData.g_bSound)
				{
					m_asOnSoil.Play();
				}
				m_tfDownAni1.position = m_tfSelf.position;
				m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni1.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Ice"
					|| collision.transform.tag == "tag_Snow"
					|| collision.transform.tag == "tag_FrozenSoil"
					|| collision.transform.tag == "tag_IceStump")
			{
				if (GameData.g_bSound)
				{
					m_asOnSnow.Play();
				}
				m_tfDownAni1.position = m_tfSelf.position;
				m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni1.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Rubble"
					|| collision.transform.tag == "tag_Grave"
					|| collision.transform.tag == "tag_Crack"
					|| collision.transform.tag == "tag_Conner"
					|| collision.transform.tag == "tag_CollapsedWall")
			{
				if (GameData.g_bSound)
				{
					m_asOnRock.Play();
				}
				m_tfDownAni1.position = m_tfSelf.position;
				m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni1.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Granite")
			{
				if (GameData.g_bSound)
				{
					m_asOnMagic.Play();
				}
				m_tfDownAni6.position = m_tfSelf.position;
				m_tfDownAni6.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni6.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_MagicRock"
					|| collision.transform.tag == "tag_ResinSand")
			{
				if (GameData.g_bSound)
				{
					m_asOnMagic.Play();
				}
				m_tfDownAni1.position = m_tfSelf.position;
				m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni1.particleEmitter.Emit();
			}
			else if (collision.transform.tag == "tag_Footboard"
					|| collision.transform.tag == "tag_Long"
					|| collision.transform.tag == "tag_Move"
					|| collision.transform.tag == "tag_Rotten")
			{
				if (GameData.g_bSound)
				{
					switch (GameData.g_nCurMainLevel)
					{
					case 0:			
						m_asOnWood.Play();
						break;
					case 1:			
						m_asOnSoil.Play();
						break;
					case 2:			
						m_asOnSnow.Play();
						break;
					case 3:			
						m_asOnRock.Play();
						break;
					case 4:			
						m_asOnMagic.Play();
						break;
					}
				}
				m_tfDownAni1.position = m_tfSelf.position;
				m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni1.particleEmitter.Emit();
			}
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		// Leaving a gravity bar or mud drops the support reference at once.
		if (collision.transform.tag == "tag_Gravity" 
			|| collision.transform.tag == "tag_Mud")
		{
			m_tfActive = null;
		}
		else if (collision.transform.tag == "tag_Seesaw")
		{
			// A seesaw is let go only when the weapon is farther from its centre than half its x
			// scale. Example: scale x 6 gives 3 units.
			if (Vector3.Distance(collision.transform.position, m_tfSelf.position) > collision.transform.localScale.x * 0.5f)
			{
				m_tfActive = null;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// A flower in its normal state swallows the weapon whatever the weapon's state. It then
		// enters WS_EATEN, which the switch below does not handle.
		if (collider.tag == "tag_EdibleFlower")
		{
			EdibleFlower ef = collider.transform.GetComponent<EdibleFlower>();
			if (ef.State == EdibleFlower.eEFState.ES_NORMAL)
			{
				m_fEatenTime = Time.timeSinceLevelLoad;
				m_tfSelf.rigidbody.useGravity = false;
				// A y rotation of about 180° puts the return point 1.8 units to +x, and any other
				// rotation puts it to -x.
				if (collider.transform.localEulerAngles.y > 179f 
					&& collider.transform.localEulerAngles.y < 181f)
				{
					m_vecEFPos = new Vector3(collider.transform.position.x + 1.8f, collider.transform.position.y + 0.5f, 0f);
				}
				else
				{
					m_vecEFPos = new Vector3(collider.transform.position.x - 1.8f, collider.transform.position.y + 0.5f, 0f);
				}
				m_eWSState = eWeaponState.WS_EATEN;
				ef.SetState(EdibleFlower.eEFState.ES_EAT);
				// Moves the swallowed weapon to z -100 until WS_EATEN brings it back.
				m_tfSelf.position = new Vector3(collider.transform.position.x, collider.transform.position.y, -100f);
			}
		}
		
		switch (m_eWSState)
		{
		case eWeaponState.WS_IDLE:
			break;
		case eWeaponState.WS_STAND:
			if (collider.tag == "tag_Player")
			{
				if (!m_bTouchPlayer)
				{
					m_bTouchPlayer = true;
				}
			}
			else if (collider.tag == "tag_Box" 
					|| collider.tag == "tag_Crush")
			{
				// Fast impacts on either axis break the weapon. Slower ones only play the level
				// sound and dust.
				if (Mathf.Abs(m_tfSelf.rigidbody.velocity.x) > m_fMinSpeed
					|| Mathf.Abs(m_tfSelf.rigidbody.velocity.y) > m_fMinSpeed)
				{
					Destroyed();
					m_tfDownAni1.position = m_tfSelf.position;
					m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
					m_tfDownAni1.particleEmitter.Emit();
				}
				else
				{
					if (GameData.g_bSound)
					{
						switch (GameData.g_nCurMainLevel)
						{
						case 0:			
							m_asOnWood.Play();
							break;
						case 1:			
							m_asOnSoil.Play();
							break;
						case 2:			
							m_asOnSnow.Play();
							break;
						case 3:			
							m_asOnRock.Play();
							break;
						case 4:			
							m_asOnMagic.Play();
							break;
						}
					}
					m_tfDownAni1.position = m_tfSelf.position;
					m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
					m_tfDownAni1.particleEmitter.Emit();
				}
			}
			else if (collider.tag == "tag_Weapon")
			{
				// Either weapon moving fast enough breaks this one.
				if (Mathf.Abs(m_tfSelf.rigidbody.velocity.x) > m_fMinSpeed 
					|| Mathf.Abs(m_tfSelf.rigidbody.velocity.y) > m_fMinSpeed 
					|| Mathf.Abs(collider.transform.rigidbody.velocity.x) > m_fMinSpeed 
					|| Mathf.Abs(collider.transform.rigidbody.velocity.y) > m_fMinSpeed)
				{
					Destroyed();
					m_tfDownAni7.position = m_tfSelf.position;
					m_tfDownAni7.eulerAngles = new Vector3(0f, 0f, 0f);
					m_tfDownAni7.particleEmitter.Emit();
				}
			}
			else if (collider.tag == "tag_Spring")
			{
				if (!m_bSpring)
				{
					m_bSpring = true;
					Spring spring = collider.transform.GetComponent<Spring>();
					// The spring's stored values are scaled to x × 0.5 and y × 0.64. Example: (10,
					// 20) gives (5, 12.8) units per second.
					m_fForceX = spring.m_fForceX * 0.5f;
					m_fForceY = spring.m_fForceY * 0.64f;
				}
			}
			break;
		case eWeaponState.WS_MOVE:
			break;
		case eWeaponState.WS_ATTACK:
			if (collider.tag == "tag_Box" 
				|| collider.tag == "tag_Crush")
			{
				if (Mathf.Abs(m_tfSelf.rigidbody.velocity.x) > m_fMinSpeed 
					|| Mathf.Abs(m_tfSelf.rigidbody.velocity.y) > m_fMinSpeed)
				{
					Destroyed();
					m_tfDownAni1.position = m_tfSelf.position;
					m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
					m_tfDownAni1.particleEmitter.Emit();
				}
				else
				{
					if (GameData.g_bSound)
					{
						switch (GameData.g_nCurMainLevel)
						{
						case 0:			
							m_asOnWood.Play();
							break;
						case 1:			
							m_asOnSoil.Play();
							break;
						case 2:			
							m_asOnSnow.Play();
							break;
						case 3:			
							m_asOnRock.Play();
							break;
						case 4:			
							m_asOnMagic.Play();
							break;
						}
					}
					m_tfDownAni1.position = m_tfSelf.position;
					m_tfDownAni1.eulerAngles = new Vector3(0f, 0f, 0f);
					m_tfDownAni1.particleEmitter.Emit();
				}
			}
			else if (collider.tag == "tag_Weapon")
			{
				if (Mathf.Abs(m_tfSelf.rigidbody.velocity.x) > m_fMinSpeed 
					|| Mathf.Abs(m_tfSelf.rigidbody.velocity.y) > m_fMinSpeed 
					|| Mathf.Abs(collider.transform.rigidbody.velocity.x) > m_fMinSpeed 
					|| Mathf.Abs(collider.transform.rigidbody.velocity.y) > m_fMinSpeed)
				{
					Destroyed();
					m_tfDownAni7.position = m_tfSelf.position;
					m_tfDownAni7.eulerAngles = new Vector3(0f, 0f, 0f);
					m_tfDownAni7.particleEmitter.Emit();
				}
			}
			else if (collider.tag == "tag_Spring")
			{
				if (!m_bSpring)
				{
					m_bSpring = true;
					Spring spring = collider.transform.GetComponent<Spring>();
					m_fForceX = spring.m_fForceX * 0.5f;
					m_fForceY = spring.m_fForceY * 0.64f;
				}
			}
			else
			{
		 		m_eWSState = eWeaponState.WS_STAND;		
			}
			break;
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		// Repeats the swallow check on every frame of overlap, so a weapon already inside a flower
		// is taken once the flower returns to normal.
		if (collider.tag == "tag_EdibleFlower")
		{
			EdibleFlower ef = collider.transform.GetComponent<EdibleFlower>();
			if (ef.State == EdibleFlower.eEFState.ES_NORMAL)
			{
				m_fEatenTime = Time.timeSinceLevelLoad;
				m_tfSelf.rigidbody.useGravity = false;
				if (collider.transform.localEulerAngles.y > 179f 
					&& collider.transform.localEulerAngles.y < 181f)
				{
					m_vecEFPos = new Vector3(collider.transform.position.x + 1.8f, collider.transform.position.y + 0.5f, 0f);
				}
				else
				{
					m_vecEFPos = new Vector3(collider.transform.position.x - 1.8f, collider.transform.position.y + 0.5f, 0f);
				}
				m_eWSState = eWeaponState.WS_EATEN;
				ef.SetState(EdibleFlower.eEFState.ES_EAT);
				m_tfSelf.position = new Vector3(collider.transform.position.x, collider.transform.position.y, -100f);
			}
		}
		else if (collider.tag == "tag_DeathLine")
		{
			// The death line removes carried, flying or loose weapons, but not dormant or
			// already-dead ones.
			if (m_eWSState == eWeaponState.WS_MOVE 
				|| m_eWSState == eWeaponState.WS_ATTACK 
				|| m_eWSState == eWeaponState.WS_STAND)
			{
				// A carried weapon's visuals get the loose z layout before the break effect.
				if (m_eWSState == eWeaponState.WS_MOVE)
				{
					m_tfAnimatoin.position = new Vector3(m_tfAnimatoin.position.x, m_tfAnimatoin.position.y, 0f);
					m_tfTex.position = new Vector3(m_tfTex.position.x, m_tfTex.position.y, -0.001f);
					m_tfEffect.position = new Vector3(m_tfEffect.position.x, m_tfEffect.position.y, -0.0005f);
				}
				
				Destroyed();
				m_tfDownAni7.position = m_tfSelf.position;
				m_tfDownAni7.eulerAngles = new Vector3(0f, 0f, 0f);
				m_tfDownAni7.particleEmitter.Emit();
				if (!Player.s_bWeaponDead)
				{
					Player.s_bWeaponDead = true;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		// Ends pickup eligibility when the player moves away.
		if (collider.tag == "tag_Player")
		{
			if (m_bTouchPlayer)
			{
				m_bTouchPlayer = false;
			}
		}
	}
	
	
	/// <summary>
	/// Shared exit to WS_DIE. The effect and sound play once per destruction, the support object is
	/// released, and a mud-held body is freed. Actual deactivation happens in Update's WS_DIE case.
	/// </summary>
	public void Destroyed()
	{
		// The m_bFirst guard makes repeated calls before the animation ends skip the effect and
		// sound.
		if (m_bFirst)
		{
			m_bFirst = false;
			
			if (m_bPlayEffect)
			{
				m_goWeaponAnimation.transform.position = new Vector3(m_tfSelf.position.x, m_tfSelf.position.y, -1f);
				m_goWeaponAnimation.SetActive(true);
			}
			else
			{
				m_bPlayEffect = true;
			}
			if (m_bPlaySound)
			{
				if (GameData.g_bSound)
				{
					m_asDestroy.Play();
				}
			}
			else
			{
				m_bPlaySound = true;
			}
		}
		
		m_eWSState = eWeaponState.WS_DIE;
		
		// Unregisters the weapon from a gravity bar or frees a seesaw's occupied flag, so those
		// objects stop counting it.
		if (m_tfActive != null)
		{
			if (m_tfActive.tag == "tag_Gravity")
			{
				GravityBar gb = m_tfActive.transform.GetComponent<GravityBar>();
				gb.RemoveObject(m_tfSelf);
			}
			else if (m_tfActive.tag == "tag_Seesaw")
			{
				SeesawBar sb = m_tfActive.transform.GetComponent<SeesawBar>();
				if (sb.HasObject)
				{
					sb.HasObject = false;
				}
			}
			
			m_tfActive = null;
		}
		
		// Releases a weapon stuck in mud. m_bDestroyed then stops further mud contacts from
		// holding it before WS_IDLE.
		if (m_tfSelf.rigidbody.isKinematic)
		{
			m_tfSelf.rigidbody.isKinematic = false;
			m_bDestroyed = true;
		}
	}
}
