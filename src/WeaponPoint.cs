/*
 * Spawns and respawns a pair of weapons at this point while it is within a horizontal range of the
 * camera transform, and disables itself outside that range until OnBecameVisible re-enables it.
 * The two weapons take turns, chosen by m_nID. A WeaponZone collision or the BossBullet flag moves
 * the current IDLE weapon to STAND, switches m_nID and starts a 1.5 second timer. After that
 * timer, a dead weapon is reset here by WeaponBorn. BornAnimation then grows its children each
 * frame until m_bBorn clears.
 */
using UnityEngine;

public class WeaponPoint : MonoBehaviour {
    /// <summary>
    /// True while the point was in range on the last Update, so the enter and leave branches run
    /// once per transition.
    /// </summary>
    private bool m_bVisible = false;
    /// <summary>
    /// Set when a weapon goes to STAND; Update then waits until 1.5 seconds past m_fBornTime before
    /// respawning a dead weapon.
    /// </summary>
    private bool m_bByTime  = false;
    private bool m_bBorn    = false;
    private bool m_bBossBullet = false;
    private float m_fBornTime = 0.0f;

    private Transform       m_tfSelf    = null;
    public  Transform       m_tfWeapon1 = null;
    public Transform        m_tfWeapon2;
    private Transform       m_tfWeaponAni   = null;

    private Weapon          m_weapon1   = null;
    private Weapon          m_weapon2;
    public  WeaponZone      m_weaponZone = null;

    /// <summary>
    /// Selects the weapon (1 or 2) that the next collision or respawn acts on.
    /// </summary>
    private short           m_nID       = 1;

    public bool BossBullet
    {
        get { return m_bBossBullet; }
        set { m_bBossBullet = value; }
    }

    private void Awake()
    {
        m_tfSelf = transform;
        // Both weapon transforms must be assigned in the inspector, because Update uses both
        // Weapon components without null checks.
        m_weapon1 = m_tfWeapon1.GetComponent<Weapon>();
        m_weapon2 = m_tfWeapon2.GetComponent<Weapon>();
    }
    private void Update()
    {
        Vector3 v3SelfPos = m_tfSelf.position;
        // The range is 1.75 times the orthographic size; with a size of 5, the point counts as on
        // screen within 8.75 units of x.
        if(Mathf.Abs(v3SelfPos.x - SmoothFollow.s_tfSelf.position.x) < SmoothFollow.s_tfSelf.camera.orthographicSize * 1.75f) // Screen size
        {
            if(!m_bVisible)                     // when it's first visible from homing point 
            {
                m_bVisible = true;
                if (m_weapon1.WeaponState == Weapon.eWeaponState.WS_DIE || m_weapon2.WeaponState == Weapon.eWeaponState.WS_DIE)
                {
                    WeaponBorn(m_nID);          // if the weapon of my homing point is a collision state at first time, born weapon
                }
            }
        }
        else
        {
            if(m_bVisible)
            {
                m_bVisible = false;
                // Disabling stops Update entirely, so leaving range also pauses any pending timer
                // until OnBecameVisible.
                if (enabled)
                    enabled = false;
            }
            return;
        }
        // While the birth animation runs, the timer and collision handling are skipped for that
        // frame.
        if(m_bBorn)                              // if a weapon born, play born animation   
        {
            BornAnimation(m_nID);
            return;
        }
        else
        {
            if(m_bByTime)
            {
                if (Time.timeSinceLevelLoad - m_fBornTime >= 1.5f)
                {
                    if (m_weapon1.WeaponState == Weapon.eWeaponState.WS_DIE)
                    {
                        m_bByTime = false;
                        WeaponBorn(m_nID);
                    }
                    else if (m_weapon2.WeaponState == Weapon.eWeaponState.WS_DIE)
                    {
                        m_bByTime = false;
                        // Forces m_nID to 2 so that the dead second weapon is the one respawned;
                        // an ID already at 2 is kept.
                        if (m_nID == 1) m_nID = 2;
                        WeaponBorn(m_nID);
                    }
                }
            }
        }
        if (m_weaponZone.Collision || m_bBossBullet)      // if collision, boss attack(export BossPiang), from awake and so on.
        {
            if (m_nID == 1 && m_weapon1.WeaponState == Weapon.eWeaponState.WS_IDLE)
            {                    // if collision from weapon and a set of weapon is the 'first', and the weapon should 'IDLE' 
                m_weapon1.WeaponState = Weapon.eWeaponState.WS_STAND;
                m_nID = 2;
                m_bByTime = true;
                m_fBornTime = Time.timeSinceLevelLoad;
            }
            else if (m_nID == 2 && m_weapon2.WeaponState == Weapon.eWeaponState.WS_IDLE)
            {
                m_weapon2.WeaponState = Weapon.eWeaponState.WS_STAND;
                m_nID = 1;
                m_bByTime = true;
                m_fBornTime = Time.timeSinceLevelLoad;
            }
            // Both flags are cleared even when neither weapon was IDLE, so each hit or boss bullet
            // is consumed once.
            m_weaponZone.Collision = false;
            m_bBossBullet = false;  // because false of collision " when BossPiang at fight state "
        }
    }
    private void OnBecameVisible()
    {
        enabled = true;
    }
    private void WeaponBorn(short nID)
    {
        Vector3 v3Zero = new Vector3(0.0f, 0.0f, 0.0f);
        Transform tfWeapon = null;
        if (nID == 1)
        {
            tfWeapon = m_tfWeapon1;
            m_weapon1.WeaponState = Weapon.eWeaponState.WS_IDLE;
        }
        else if (nID == 2)
        {
            tfWeapon = m_tfWeapon2;
            m_weapon2.WeaponState = Weapon.eWeaponState.WS_IDLE;
        }
        // Places the weapon at this point's x and y with a fixed z of -0.5, and clears rotation
        // and motion so it starts at rest.
        tfWeapon.position = new Vector3(m_tfSelf.position.x, m_tfSelf.position.y, -0.5f);
        tfWeapon.eulerAngles = v3Zero;
        tfWeapon.rigidbody.velocity = v3Zero;
        tfWeapon.rigidbody.angularVelocity = v3Zero;
        tfWeapon.gameObject.SetActive(true);
        for (int i = 0; i < tfWeapon.GetChildCount(); i++)
        {
            // Zero scale hides every child until BornAnimation grows them back.
            tfWeapon.GetChild(i).localScale = new Vector3(0.0f, 0.0f, 0.0f);
        }
        m_bBorn = true;
    }
    private void BornAnimation(short nID)
    {
        Transform tfWeapon = null;
        if (nID == 1)
            tfWeapon = m_tfWeapon1;
        else if (nID == 2)
            tfWeapon = m_tfWeapon2;
        // A child named "Plane" must exist; its scale serves as the progress of the animation.
        m_tfWeaponAni = tfWeapon.FindChild("Plane");
        // Growth continues only while both x and z are below 0.1, so it ends as soon as either
        // reaches 0.1.
        if (m_tfWeaponAni.localScale.x < 0.1f && m_tfWeaponAni.localScale.z < 0.1f)
        {
            for (int i = 0; i < tfWeapon.GetChildCount(); i++)
            {
                // Grows by 0.2 per second in x and z; starting from zero, reaching 0.1 takes about
                // half a second.
                tfWeapon.GetChild(i).localScale += new Vector3(0.2f, 0.0f, 0.2f) * Time.deltaTime;
            }
        }
        else
            m_bBorn = false;
    }
}
