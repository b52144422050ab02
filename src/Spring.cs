/*
 * A spring pad that bounces the player, stops weapons and items, and plays a four-frame animation
 * for each landing. On entry it sets the bounce on the player and pairs m_bSpring with the
 * player's BeSpring flag. m_bEnter and m_bExit let only one landing count until the object leaves.
 * The component disables itself once the animation ends.
 */
using UnityEngine;

public class Spring : MonoBehaviour 
{
	private float  m_fFrameOffset;
	private float  m_fFrameTime;
	private bool   m_bEnter   = false;
	private bool   m_bExit    = true;
	public  float  m_fForceX  = 0.0f;
	public  float  m_fForceY  = 10.0f;
	
	private bool   m_bSpring  = false;

	public  Player m_player   = null;
	
	public  AudioSource  m_asSpring;
	
	private Transform m_tfSelf;
	private Transform m_tfAnimation;
	private Transform m_tfDownAnimation;
	
	private void Awake()
	{
		m_tfSelf             = transform;
		m_tfAnimation        = m_tfSelf.FindChild("SpringAnimation");
		m_tfDownAnimation    = m_tfSelf.FindChild("DonwAnimation");
		// A texture scale of 0.25 shows one quarter of the strip, so offsets 0, 0.25, 0.5 and 0.75
		// select the four frames.
		m_tfAnimation.renderer.material.SetTextureScale("_MainTex", new Vector2(0.25f, 1.0f));
	}
	
	private void Update()
	{
		if (m_bEnter)
		{		
			SpringAnimation();
		}
		if (m_bSpring)
		{
			if (!m_player.BeSpring)
			{
				m_bSpring = false;
				return;
			}
		}
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "tag_Player")
		{
		    if (!enabled)
		    {
		        enabled = true;
		    }
			// The bounce values are set on every entry, even one that does not count as a new
			// landing.
			m_player.BounceX = m_fForceX;
			m_player.BounceY = m_fForceY;
			if (m_bSpring)
			{
				if (m_player.BeSpring)
				{
					m_bSpring = false;
					m_player.BeSpring = false;
				}
			}
			if (!m_bEnter && m_bExit)
			{	
				m_bEnter  = true;
				m_bExit   = false;
				if (!m_bSpring)
				{
					m_player.BeSpring = true;
					m_bSpring = true;
				}
				if (GameData.g_bSound)
				{
					m_asSpring.Play();
				}
			}			
		}
		else if (collider.tag == "tag_Weapon" || collider.tag == "tag_Item")
		{
		    if (!enabled)
		    {
		        enabled = true;
		    }
			if (!m_bEnter && m_bExit)
			{	
				m_bEnter  = true;
				m_bExit   = false;
				if (collider.tag == "tag_Weapon")
				{
					collider.rigidbody.velocity = new Vector3(0, 0, 0);
				}
				else if (collider.tag == "tag_Item")
				{
					collider.transform.parent.rigidbody.velocity = new Vector3(0, 0, 0);
				}
				if (GameData.g_bSound)
				{
					m_asSpring.Play();
				}
				m_tfDownAnimation.position = new Vector3(collider.transform.position.x, collider.transform.position.y - collider.transform.localScale.y * 0.5f, m_tfDownAnimation.position.z);
				m_tfDownAnimation.particleEmitter.Emit();
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "tag_Player" || collider.tag == "tag_Weapon" || collider.tag == "tag_Item")
		{	
			m_bExit = true;
				
		}
	}
	
	private void SpringAnimation()
	{
		// With m_fFrameTime at zero, the first frame advances at once. After 0.75, the next step
		// gives 1.0, which resets to 0 and ends the animation.
		if (Time.timeSinceLevelLoad - m_fFrameTime > 0.15f)
		{
			m_fFrameOffset += 0.25f;
			m_fFrameTime    = Time.timeSinceLevelLoad;
		}
		if (m_fFrameOffset > 0.7500001f )
		{
			m_fFrameOffset = 0.0f;
			m_fFrameTime   = 0.0f;
			m_bEnter	 = false;
			if (enabled)
			{
			    enabled = false;
			}
		}
		m_tfAnimation.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fFrameOffset, 0));
	}
}
