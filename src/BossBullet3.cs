/*
 * Drives a Boss3 bullet through three phases. While Enter is set, it drops at EnterSpeed until it
 * is 6.8 units above the SmoothFollow transform. It then waits SpaceTime seconds and flies along
 * Dir at Speed. Any qualifying hit calls SmoothFollow.Jitter(false, false) and Destroyed, which
 * stops movement, plays the explosion, shows the smoke effect and deactivates the bullet. If
 * AsWeapon is set and the linked weapon is inactive, the weapon is placed where the bullet ended.
 * A player hit costs AP life under the same gate and clamp as the Boss2 bullet.
 */
using UnityEngine;

public class BossBullet3 : MonoBehaviour {
    //子弹方向
    private Vector3 m_vecDir;
    public Vector3 Dir
    {
        get { return m_vecDir; }
        set { m_vecDir = value; }
    }
    /// <summary>
    /// Set from outside to start the downward entry; Update clears it on arrival.
    /// </summary>
    private bool m_bEnter;
    public bool Enter
    {
        get { return m_bEnter; }
        set { m_bEnter = value; }
    }
    /// <summary>
    /// m_bAtk gates flight along Dir, m_bOnOwnWay marks the wait after entry, and m_fStartTime
    /// records when that wait began.
    /// </summary>
    private bool m_bAtk;
    private bool m_bOnOwnWay;
    private float m_fStartTime;
    //进入速度
    private float m_fEnterSpeed = 0.8f;
    public float EnterSpeed
    {
        get { return m_fEnterSpeed; }
        set { m_fEnterSpeed = value; }
    }
    //子弹速度
    private float m_fSpeed = 5.0f;
    public float Speed
    {
        get { return m_fSpeed; }
        set { m_fSpeed = value; }
    }
    //检测发射时间间隔
    private float m_fSpaceTime = 1.0f;
    public float SpaceTime
    {
        get { return m_fSpaceTime; }
        set { m_fSpaceTime = value; }
    }
    //伤害
    private int m_nAP = 1;
    public int AP
    {
        get { return m_nAP; }
        set { m_nAP = value; }
    }
    //子弹自身
    private Transform m_tfSelf;
    //子弹攻击特效
    public Transform m_tfAnimation;
    //玩家
    public Transform m_tfPlayer;
    private Player m_player;
    //武器
    public Transform m_tfWeapon;
    private bool m_bAsWeapon;
    public bool AsWeapon
    {
        get { return m_bAsWeapon; }
        set { m_bAsWeapon = value; }
    }
    private Weapon m_weapon;
    //子弹移动时的音效
    public AudioSource m_asMove;
    //子弹发射碰撞时的音效
    public AudioSource m_asExplode;

    void Awake()
    {
        m_tfSelf = transform;
        // The smoke effect starts hidden and is shown only by Destroyed.
        if (m_tfAnimation.gameObject.activeSelf)
        {
            m_tfAnimation.gameObject.SetActive(false);
        }
        m_player = m_tfPlayer.GetComponent<Player>();
        m_weapon = m_tfWeapon.GetComponent<Weapon>();
    }

    void Update()
    {
        //开始发射
        if (m_bOnOwnWay)
        {
            if (!m_bAtk)
            {
                // Example: arrival at 10.0 s with SpaceTime 1.0 starts flight on the first frame
                // after 11.0 s; the move sound plays once at that moment, because m_bAtk then
                // skips this check.
                if ((Time.timeSinceLevelLoad - m_fStartTime) > m_fSpaceTime)
                {
                    m_bAtk = true;
                    if (GameData.g_bSound)
                    {
                        m_asMove.Play();
                    }
                }
            }
        }
        //移动子弹
        if (m_bAtk)
        {
            rigidbody.MovePosition(rigidbody.position + m_vecDir * m_fSpeed * Time.deltaTime);
        }
        //从上方进入地图
        if (m_bEnter)
        {
            // At the default EnterSpeed of 0.8 units per second, a 4 unit drop takes 5 seconds.
            rigidbody.MovePosition(rigidbody.position + Vector3.down * m_fEnterSpeed * Time.deltaTime);
            // The stop line is measured from the SmoothFollow transform, so it moves with it;
            // reaching it ends entry and starts the wait clock.
            if (m_tfSelf.position.y <= SmoothFollow.s_tfSelf.position.y + 6.8f)
            {
                m_bEnter = false;
                m_bOnOwnWay = true;
                m_fStartTime = Time.timeSinceLevelLoad;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision != null)
        {
            // Weapons, Boss3 and other Boss3 bullets do not end the bullet on contact; weapon
            // contact is handled in OnTriggerEnter.
            if (collision.transform.tag != "tag_Weapon"
                && collision.transform.tag != "tag_Boss3"
                && collision.transform.tag != "tag_BossBullet3")
            {
                SmoothFollow.Jitter(false, false);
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
                && collision.transform.tag != "tag_Boss3"
                && collision.transform.tag != "tag_BossBullet3")
            {
                SmoothFollow.Jitter(false, false);
                Destroyed();
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "tag_Player")
        {
            Boss3.s_bAtkPlayer = true;
            // Damage needs m_bFirstHurt set and the player not hurt, dead or winning; clearing the
            // flag blocks repeat damage until it is set again.
            if (m_player.m_bFirstHurt
                && m_player.m_ePSState != Player.ePlayerState.HURT
                && m_player.m_ePSState != Player.ePlayerState.DIE
                && m_player.m_ePSState != Player.ePlayerState.WIN)
            {
                m_player.m_bFirstHurt = false;
                GameUI.s_nLife -= m_nAP;
                // Life is clamped at zero, and Hurt is skipped when life reaches exactly zero.
                if (GameUI.s_nLife < 0)
                {
                    GameUI.s_nLife = 0;
                }
                else if (GameUI.s_nLife > 0)
                {
                    m_player.Hurt();
                }
                GameUI.s_bLifeChange = true;
            }
            // Player contact always ends the bullet, whether or not damage was applied.
            SmoothFollow.Jitter(false, false);
            Destroyed();
        }
        else if (collider.tag == "tag_Weapon")
        {
            // Any collider tagged tag_Weapon matches here; its own velocity is zeroed, but the
            // state check and Destroyed call use the linked m_weapon.
            if (m_weapon.WeaponState == Weapon.eWeaponState.WS_STAND
                || m_weapon.WeaponState == Weapon.eWeaponState.WS_ATTACK)
            {
                collider.transform.gameObject.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                m_weapon.Destroyed();
            }
            SmoothFollow.Jitter(false, false);
            Destroyed();
        }
    }

    void Destroyed()
    {
        // Clearing both flags stops flight and waiting at once; m_bEnter is left as it is.
        m_bAtk = false;
        m_bOnOwnWay = false;
        if (GameData.g_bSound)
        {
            m_asExplode.Play();
        }
        //转换成武器
        if (m_bAsWeapon)
        {
            // The handoff happens only if the weapon is inactive, and AsWeapon is cleared only
            // then, so the flag stays set when the weapon was already active.
            if (!m_weapon.gameObject.activeSelf)
            {
                m_bAsWeapon = false;
                m_tfWeapon.position = m_tfSelf.position;
                m_tfWeapon.gameObject.SetActive(true);
                m_weapon.WeaponState = Weapon.eWeaponState.WS_STAND;
            }
        }
        m_tfAnimation.gameObject.SetActive(true);
        //子弹消失特效(子弹烟雾)
        m_tfAnimation.position = new Vector3(m_tfSelf.position.x, m_tfSelf.position.y, -0.6f);
        // Example: a bullet rotated 30 degrees about z shows its smoke at angles (60, 90, 270).
        m_tfAnimation.eulerAngles = new Vector3(90.0f - m_tfSelf.eulerAngles.z, 90.0f, 270.0f);

        if (enabled)
        {
            // Once disabled, Update stops; a later run needs the component enabled again and Enter
            // set.
            enabled = false;
        }
        m_tfSelf.gameObject.SetActive(false);
    }
}
