/*
 * Draws one background texture through the immediate-mode GUI, either stretched over the whole
 * screen or at its native pixel size at an offset. With auto-adapt off, Update recomputes that
 * offset each frame from the two alignment choices, and OnGUI draws at it. The Custom alignments
 * keep whatever offset is already set.
 */
using UnityEngine;

public class DrawBG : MonoBehaviour {

    public Texture2D m_texBG;
    /// <summary>
    /// X方向上的偏移
    /// </summary>
    public int m_nPosX;
    /// <summary>
    /// Y方向上的偏移
    /// </summary>
    public int m_nPosY;
    public bool m_bAutoAdapt = true;

    // 与左上角对齐
    // 中心对其
    // 与右下角对齐
    public enum eAlignH
    {
        LEFT,
        CENTER,
        RIGHT,
        Custom,
    }
    public enum eAlignV
    {
        UP,
        MIDDLE,
        DOWN,
        Custom,
    }

    public int m_nDepth = 32;
    public eAlignH m_eAH = eAlignH.CENTER;
    public eAlignV m_eAV = eAlignV.MIDDLE;

    void OnGUI()
    {
        // Orders this GUI against other scripts' OnGUI calls; a lower depth draws on top, so 32
        // sits behind anything with a lower value.
        GUI.depth = m_nDepth;

        if(m_texBG != null)
        {
            if(m_bAutoAdapt)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_texBG);
            }
            else
            {
                GUI.DrawTexture(new Rect(m_nPosX, m_nPosY, m_texBG.width, m_texBG.height), m_texBG);
            }
        }
    }
    void Update()
    {
        // Offsets only matter for the native-size draw, and that draw needs a texture to size
        // against.
        if(m_bAutoAdapt || m_texBG == null)
            return;

        switch(m_eAH)
        {
            case eAlignH.LEFT:
                m_nPosX = 0;
                break;
            case eAlignH.CENTER:
                // E.g. a 960-wide screen and an 800-wide texture give (960 - 800) * 0.5 = 80. A
                // 1001-wide texture gives -20.5, which the int cast truncates toward zero to -20.
                m_nPosX = (int)((Screen.width - m_texBG.width) * 0.5f);
                break;
            case eAlignH.RIGHT:
                // A texture wider than the screen goes negative, so its right edge stays on the
                // screen's.
                m_nPosX = Screen.width - m_texBG.width;
                break;
            case eAlignH.Custom:
                break;
            // Reached only by values outside the named members, which are centered.
            default:
                m_nPosX = (int)((Screen.width - m_texBG.width) * 0.5f);
                break;
        }

        switch(m_eAV)
        {
            case eAlignV.UP:
                m_nPosY = 0;
                break;
            case eAlignV.MIDDLE:
                m_nPosY = (int)((Screen.height - m_texBG.height) * 0.5f);
                break;
            case eAlignV.DOWN:
                m_nPosY = Screen.height - m_texBG.height;
                break;
            case eAlignV.Custom:
                break;
            default:
                m_nPosY = (int)((Screen.height - m_texBG.height) * 0.5f);
                break;
        }
    }
}
