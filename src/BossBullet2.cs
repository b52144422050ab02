/*
 * Moves a Boss2 bullet in a straight line and resolves what it touches. Update advances the
 * rigidbody by Dir times Speed each frame, and both default to zero, so the bullet stays still
 * until they are set. A player hit takes AP from GameUI.s_nLife, a standing or attacking linked
 * weapon is destroyed, and the weapon point is only flagged. Destroyed plays the explosion, fires
 * the DieEffect at the bullet and deactivates it. Leaving the camera view only disables and
 * deactivates the bullet.
 */
using UnityEngine;

public class BossBullet2 : MonoBehaviour {
    //子弹方向
    private Vector3 m_vecDir;
    public Vector3 Dir
    {
        get { return m_vecDir; }
        set { m_vecDir = value; }
    }
    //子弹速度
    private float m_fSpeed;
    public float Speed
    {
        get { return m_fSpeed; }
        set { m_fSpeed = value; }
    }
    //子弹自身
    private Transform m_tfSelf;
    //子弹尾巴特效
    private Transform m_tfTail;
    //子弹消失特效
    private Transform m_tfDieEffect;
    //玩家
    public Transform m_tfPlayer;
    private Player m_player;
    //弹夹
    public Transform m_tfWeaponPoint;
    private WeaponPoint m_weaponPoint;
    //武器
    public Transform m_tfWeapon;
    private Weapon m_weapon;
    //子弹发射碰撞时音效
    public AudioSource m_asExplode;
    //伤害
    private int m_nAP = 1;
    public int AP
    {
        get { return m_nAP; }
        set { m_nAP = value; }
    }

    void Awake()
    {
        m_tfSelf = transform;
        m_tfTail = m_tfSelf.FindChild("Tail");
        // DieEffect is looked up on the parent, so it is a sibling that stays active after this
        // bullet is deactivated.
        m_tfDieEffect = m_tfSelf.parent.FindChild("DieEffect");
        m_player = m_tfPlayer.GetComponent<Player>();
        m_weaponPoint = m_tfWeaponPoint.GetComponent<WeaponPoint>();
        m_weapon = m_tfWeapon.GetComponent<Weapon>();
    }

    void Update()
    {
        // Example: Dir (1,0,0), Speed 4 and a 0.02 s frame move the body 0.08 units along x.
        rigidbody.MovePosition(rigidbody.position + m_vecDir * m_fSpeed * Time.deltaTime);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision != null)
        {
            // Weapons, Boss2 and other Boss2 bullets do not end the bullet here; weapon contact is
            // handled in OnTriggerEnter.
            if (collision.transform.tag != "tag_Weapon"
                && collision.transform.tag != "tag_Boss2"
                && collision.transform.tag != "tag_BossBullet2")
            {
                Destroyed();
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (collision != null)
        {
            // Same filter as OnCollisionEnter, applied on every frame the contact lasts.
            if (collision.transform.tag != "tag_Weapon"
                && collision.transform.tag != "tag_Boss2"
                && collision.transform.tag != "tag_BossBullet2")
            {
                Destroyed();
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player")
        {
            Boss2.s_bAtkPlayer = true;
            // Damage applies only while m_bFirstHurt is set and the player is not hurt, dead or
            // winning; clearing the flag blocks further damage from any bullet until it is set
            // again.
            if (m_player.m_bFirstHurt
                && m_player.m_ePSState != Player.ePlayerState.HURT
                && m_player.m_ePSState != Player.ePlayerState.DIE
                && m_player.m_ePSState != Player.ePlayerState.WIN)
            {
                m_player.m_bFirstHurt = false;
                GameUI.s_nLife -= m_nAP;
                // Life is clamped at zero, and Hurt runs only while life stays above zero.
                // Example: life 1 and AP 1 give 0, so Hurt is not called.
                if (GameUI.s_nLife < 0)
                {
                    GameUI.s_nLife = 0;
                }
                else if (GameUI.s_nLife > 0)
                {
                    m_player.Hurt();
                }
                // Raised whenever damage was applied, including the hit that empties life.
                GameUI.s_bLifeChange = true;
            }
            // Any player contact uses up the bullet, even when no damage was applied.
            Destroyed();
        }
        else if (collider.transform == m_tfWeapon)
        {
            // Only a standing or attacking weapon is stopped and destroyed; the bullet is
            // destroyed either way.
            if (m_weapon.WeaponState == Weapon.eWeaponState.WS_STAND
                || m_weapon.WeaponState == Weapon.eWeaponState.WS_ATTACK)
            {
                m_tfWeapon.gameObject.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                m_weapon.Destroyed();
            }
            Destroyed();
        }
        else if (collider.transform == m_tfWeaponPoint)
        {
            // Touching the weapon point only sets its BossBullet flag; the bullet keeps moving.
            m_weaponPoint.BossBullet = true;
        }
    }

    void OnBecameVisible()   
    {   
        //被看见   
        if (!enabled)
        {
            // Re-enabling resumes Update, so movement continues from where it stopped.
            enabled = true;
        }
    }   

    void OnBecameInvisible()   
    {   
        //看不见   
        if (enabled)
        {
            // Leaving view skips the explosion and DieEffect, but clears tail particles as well as
            // stopping their emission.
            enabled = false;
            if (m_tfTail != null)
            {
                if (m_tfTail.particleEmitter.emit)
                {
                    m_tfTail.particleEmitter.emit = false;
                    m_tfTail.particleEmitter.ClearParticles();
                }
            }
            if (m_tfSelf != null)
            {
                m_tfSelf.gameObject.SetActive(false);
            }
        }
    }

    void Destroyed()
    {
        if (GameData.g_bSound)
        {
            m_asExplode.Play();
        }
        if (m_tfTail != null)
        {
            // Stops the tail emitting but keeps existing particles, unlike OnBecameInvisible,
            // which also clears them.
            if (m_tfTail.particleEmitter.emit)
            {
                m_tfTail.particleEmitter.emit = false;
            }
        }
        //子弹消失特效
        m_tfDieEffect.position = m_tfSelf.position;
        // The shared effect is activated if needed, and a burst is emitted only when its emitter
        // is not already emitting continuously.
        if (!m_tfDieEffect.gameObject.activeSelf)
        {
            m_tfDieEffect.gameObject.SetActive(true);
        }
        if (!m_tfDieEffect.particleEmitter.emit)
        {
            m_tfDieEffect.particleEmitter.Emit();
        }
        if (m_tfSelf != null)
        {
            // The bullet is deactivated, not destroyed, so its GameObject and settings remain in
            // the scene.
            m_tfSelf.gameObject.SetActive(false);
        }
    }
}
