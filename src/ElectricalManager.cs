/*
 * Flashes a pool of electrical effect objects at random spots below the SmoothFollow camera. Each
 * object cycles on its own between a visible hold and a hidden gap. Awake hides every object.
 * Update re-shows hidden objects whose wait is over, playing the shared sound if sound is on, and
 * hides shown objects once their hold has passed. The three float arrays are indexed in step with
 * m_tfElectrical.
 */
using UnityEngine;

public class ElectricalManager : MonoBehaviour
{
    public Transform[] m_tfElectrical;
    public AudioSource m_asElectrical;
    public float m_fHoldTimeMin = 0.2f, m_fHoldTimeMax = 1f, m_fSpaceTimeMin = 0.1f, m_fSpaceTimeMax = 5.0f;

    private float m_fPosX;
    private float[] m_fTime, m_fHoldTime, m_fSpaceTime;

    private void Awake()
    {
        m_fTime = new float[m_tfElectrical.Length];
        m_fHoldTime = new float[m_tfElectrical.Length];
        m_fSpaceTime = new float[m_tfElectrical.Length];
        for (int n = 0; n < m_tfElectrical.Length; n++)
        {
            m_tfElectrical[n].gameObject.SetActive(false);
            m_fHoldTime[n] = Random.Range(m_fHoldTimeMin, m_fHoldTimeMax);
            // Space time starts at zero, so each object first appears once its rolled hold time
            // has passed after level load.
            m_fTime[n] = Time.timeSinceLevelLoad;
        }
    }

    private void Update()
    {
        for (int i = 0; i < m_tfElectrical.Length; i++)
        {
            // Time is counted from the last showing, so after subtracting the hold it stayed
            // visible, the hidden gap equals the space time.
            if (!m_tfElectrical[i].gameObject.activeSelf && Time.timeSinceLevelLoad - m_fTime[i] > m_fHoldTime[i] + m_fSpaceTime[i])
            {
                if (GameData.g_bSound)
                {
                    m_asElectrical.Play();
                }
                float fSpread = SmoothFollow.s_tfSelf.camera.orthographicSize * 1.4f;
                m_fPosX = SmoothFollow.s_tfSelf.position.x + Random.Range(-fSpread, fSpread);
                // The integer overload returns -1 to 4, and the 0 case is replaced by 0.5 below.
                float fDepth = Random.Range(-1, 5);
                if (fDepth > -0.0001f && fDepth < 0.0001f)
                {
                    fDepth = 0.5f;
                }
                m_tfElectrical[i].position = new Vector3(m_fPosX, SmoothFollow.s_tfSelf.position.y - 13f, fDepth);
                m_tfElectrical[i].gameObject.SetActive(true);
                m_fHoldTime[i] = Random.Range(m_fHoldTimeMin, m_fHoldTimeMax);
                m_fTime[i] = Time.timeSinceLevelLoad;
            }
        }
        for (int i = 0; i < m_tfElectrical.Length; i++)
        {
            if (m_tfElectrical[i].gameObject.activeSelf && Time.timeSinceLevelLoad - m_fTime[i] > m_fHoldTime[i])
            {
                m_tfElectrical[i].gameObject.SetActive(false);
                m_fSpaceTime[i] = Random.Range(m_fSpaceTimeMin, m_fSpaceTimeMax);
            }
        }
    }
}
