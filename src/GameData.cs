/*
 * Keeps the game's process-wide state in static fields: boolean option flags, current level
 * indices, progress records and shared UI audio sources, plus the screen scale factors. g_mldMain
 * holds CMainLevelData records and g_sldSub holds CSubLevelData records, each carrying unlock
 * flags, counters, a score and a horizontal position.
 */
using UnityEngine;
using System;
/// <summary>
/// 玩法数据
/// </summary>
[Serializable]
public class CMainLevelData
{
    public bool  m_bUnlock = false;
    public int   m_nSubCount = 0;
    public int   m_nScore = 0;
    public float m_fPosX = 0f;
}
/// <summary>
/// 关数据
/// </summary>
[Serializable]
public class CSubLevelData
{
    public bool m_bUnlock = false;
    public bool m_bCG = false;
    public bool m_bEndCG = false;
    public bool m_bGoods1 = false;
    public bool m_bGoods2 = false;
    public bool m_bGoods3 = false;
    public bool m_bSpecialGoods = false;//条件不明
    public int  m_nLimitTime = 0;
    public int  m_nLeftTime = 0;
    public int  m_nGPCount = 0;
    public int  m_nKillCount = 0;
    public int  m_nItemCount = 0;
    public int  m_nScore = 0;
    public float m_fPosX = 0f;
}
public class GameData
{
    public const int MAX_PLAYER_LIFE = 6;
    public static bool g_bLite = true;
    /// <summary>
    /// Static initializers run once, when GameData is first touched, so this is the ratio to a
    /// 960x640 reference at that moment. E.g. 1920x1080 gives (2, 1.6875). Later resolution changes
    /// show up only through the setter.
    /// </summary>
    private static Vector2 m_vecScreenRatio = new Vector2(Screen.width/960f, Screen.height/640f);
    /// <summary>
    /// Casting to float before dividing avoids integer division: 960x640 gives 1.5, not 1.
    /// </summary>
    private static float m_fAspectRatio = (float)Screen.width / Screen.height;
    /// <summary>
    /// Captured once at type initialization; later changes to Time.fixedDeltaTime do not reach it.
    /// </summary>
    public static float g_fDeltaTime = Time.fixedDeltaTime;
    public static bool g_bMusic = false;
    public static bool g_bSound = false;
    public static bool g_bVirtualDPad = true;
    public static int  g_nMainLevelCount = 0;//设计时添加的玩法数目
    public static int  g_nCurMainLevel = 0;
    public static int  g_nCurSubLevel = 0;
    public static Vector2 SCREEN_RATIO
    {
        get { return m_vecScreenRatio; }
        set { m_vecScreenRatio = value; }
    }
    public static float ASPECT_RATIO
    {
        get { return m_fAspectRatio; }
        set { m_fAspectRatio = value; }
    }
    public static CMainLevelData[] g_mldMain;//玩法数据
    /// <summary>
    /// Jagged array, indexed by main level and then sub level.
    /// </summary>
    public static CSubLevelData[][] g_sldSub;//关数据
    public static AudioSource g_asMscUI;//界面主音乐
    public static AudioSource g_asBtnEnter;//通用确定键
    public static AudioSource g_asBtnReturn;//通用返回键
    public static AudioSource g_asBtnDragUI;//拖动界面音乐
}
