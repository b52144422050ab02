/*
 * Fires a chain of jet objects one at a time. Nothing happens until Active is set from outside.
 * While Active, every SpaceTime seconds it plays the explosion sound, calls
 * SmoothFollow.Jitter(false, true) and activates m_tfJet[Index]. It then steps Index up when Add
 * is set, or down otherwise. The chain ends, clearing Active and disabling this component, once
 * Index passes the last element or drops below zero.
 */
using UnityEngine;

public class BossBullet4 : MonoBehaviour {
    private bool m_bActive;
    public bool Active
    {
        get { return m_bActive; }
        set { m_bActive = value; }
    }
    //攻击结束后是否返回
    private bool m_bAdd;
    public bool Add
    {
        get { return m_bAdd; }
        set { m_bAdd = value; }
    }
    //攻击相连接的索引
    private int m_nIndex;
    public int Index
    {
        get { return m_nIndex; }
        set { m_nIndex = value; }
    }
    //攻击间隔时间
    private float m_fSpaceTime = 0.8f;
    public float SpaceTime
    {
        get { return m_fSpaceTime; }
        set { m_fSpaceTime = value; }
    }
    //攻击间隔开始时间
    private float m_fTime;
    //攻击对象
    public Transform[] m_tfJet;
    //攻击造成的音效
    public AudioSource m_asExplode;

    void Awake()
    {
        // All jets start hidden, so they appear only as the chain reaches them.
        for (int i = 0; i < m_tfJet.Length; ++i)
        {
            m_tfJet[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (m_bActive)
        {
            if (m_bAdd)
            {
                if (m_nIndex < m_tfJet.Length)
                {
                    // Example: Index 0, SpaceTime 0.8 and three jets activate jets 0, 1 and 2 at
                    // 0.8 s steps, and the next frame sees Index 3 and stops; m_fTime starts at
                    // zero, so the first jet waits only until 0.8 s after level load.
                    if (Time.timeSinceLevelLoad - m_fTime >= m_fSpaceTime)
                    {
                        if (GameData.g_bSound)
                        {
                            m_asExplode.Play();
                        }
                        SmoothFollow.Jitter(false, true);
                        m_tfJet[m_nIndex].gameObject.SetActive(true);
                        m_fTime = Time.timeSinceLevelLoad;
                        ++m_nIndex;
                    }
                }
                else
                {
                    m_bActive = false;
                    // Disabling ends Update, so restarting needs the component enabled as well as
                    // Active set.
                    enabled = false;
                }
            }
            else
            {
                // Counting down fires jet 0 last, leaving Index at -1, which ends the chain.
                if (m_nIndex >= 0)
                {
                    if (Time.timeSinceLevelLoad - m_fTime >= m_fSpaceTime)
                    {
                        if (GameData.g_bSound)
                        {
                            m_asExplode.Play();
                        }
                        SmoothFollow.Jitter(false, true);
                        m_tfJet[m_nIndex].gameObject.SetActive(true);
                        m_fTime = Time.timeSinceLevelLoad;
                        --m_nIndex;
                    }
                }
                else
                {
                    m_bActive = false;
                    enabled = false;
                }
            }
        }
    }
}
