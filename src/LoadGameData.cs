/*
 * Seeds and migrates the saved settings in PlayerPrefs from two text assets, then rebuilds the
 * shared GameData state before opening the main menu scene. Awake runs the steps in a fixed order:
 * it publishes the UI audio sources, loads defaults on the first launch, and applies the update
 * file when its version differs from the stored one. It then reads music, sound, pad and per-level
 * progress into GameData. Both data files start with a version line, followed by lines of key,
 * value and type split by the <===> marker.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

public class LoadGameData : MonoBehaviour
{
    public Transform m_tfAudio;
    public AudioSource m_asMscUI, m_asBtnEnter, m_asBtnReturn, m_asBtnDragUI;

    private StringReader m_srData;
    private string m_strData, m_strTemp;

    private void Awake()
    {
        // Keeps the audio object alive across the MainUI load below, so the sources stored in
        // GameData stay usable.
        DontDestroyOnLoad(m_tfAudio);
        GameData.g_asMscUI = m_asMscUI;
        GameData.g_asBtnEnter = m_asBtnEnter;
        GameData.g_asBtnReturn = m_asBtnReturn;
        GameData.g_asBtnDragUI = m_asBtnDragUI;
        // The FirstGame key records that defaults were written, so the init file is applied only
        // while that key is absent; later launches rely on the update file alone.
        if (!PlayerPrefs.HasKey("FirstGame"))
        {
            PlayerPrefs.SetInt("FirstGame", 1);
            LoadInitData();
        }
        LoadUpdateData();
        InitGameData();
        // Loaded last, so GameData is fully built before the menu scene starts.
        Application.LoadLevel("MainUI");
    }

    private void LoadInitData()
    {
        // The first line of the asset becomes the stored Version, which LoadUpdateData then
        // compares against.
        m_srData = new StringReader((Resources.Load("Data/GameInitData")).ToString());
        string strLine = m_srData.ReadLine();
        PlayerPrefs.SetString("Version", strLine);
        strLine = m_srData.ReadLine();
        while (strLine != null)
        {
            // Each line must split into at least three fields: key, value, and a type letter. For
            // the type, n is an int, f is a float parsed with the invariant culture, and b and s
            // are both kept as strings.
            string[] strFields = Regex.Split(strLine, "<===>");
            switch (strFields[2])
            {
            case "n":
                PlayerPrefs.SetInt(strFields[0], System.Convert.ToInt32(strFields[1]));
                break;
            case "f":
                PlayerPrefs.SetFloat(strFields[0], System.Convert.ToSingle(strFields[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            // Booleans are stored as text and parsed later by InitGameData with Convert.ToBoolean.
            case "b":
                PlayerPrefs.SetString(strFields[0], strFields[1]);
                break;
            case "s":
                PlayerPrefs.SetString(strFields[0], strFields[1]);
                break;
            }
            strLine = m_srData.ReadLine();
        }
        m_srData.Close();
    }

    private void LoadUpdateData()
    {
        m_srData = new StringReader((Resources.Load("Data/GameUpdateData")).ToString());
        string strLine = m_srData.ReadLine();
        // A matching version skips the whole file, so on a first launch an update file whose
        // version line equals the init file's changes nothing.
        if (PlayerPrefs.GetString("Version") == strLine)
        {
            return;
        }
        PlayerPrefs.SetString("Version", strLine);
        strLine = m_srData.ReadLine();
        while (strLine != null)
        {
            string[] strFields = Regex.Split(strLine, "<===>");
            // The type field is lower-cased and read as two letters: an action (a, u or d) and
            // then a value type (n, f, b or s). For example, aN adds an int only if the key is
            // absent, uF overwrites a float, and d deletes the key. Unknown letters are skipped.
            string strType = strFields[2].ToLower();
            string strValueType = "";
            switch (strType.Substring(0, 1))
            {
                case "a":
                    // Add-only, so values the player has already changed survive the update.
                    if (!PlayerPrefs.HasKey(strFields[0]))
                    {
                        strValueType = strType.Substring(1, 1);
                        switch (strValueType)
                        {
                            case "n":
                                PlayerPrefs.SetInt(strFields[0], System.Convert.ToInt32(strFields[1]));
                                break;
                            case "f":
                                PlayerPrefs.SetFloat(strFields[0], System.Convert.ToSingle(strFields[1], System.Globalization.CultureInfo.InvariantCulture));
                                break;
                            case "b":
                                PlayerPrefs.SetString(strFields[0], strFields[1]);
                                break;
                            case "s":
                                PlayerPrefs.SetString(strFields[0], strFields[1]);
                                break;
                        }
                    }
                    break;
                case "u":
                    strValueType = strType.Substring(1, 1);
                    switch (strValueType)
                    {
                        case "n":
                            PlayerPrefs.SetInt(strFields[0], System.Convert.ToInt32(strFields[1]));
                            break;
                        case "f":
                            PlayerPrefs.SetFloat(strFields[0], System.Convert.ToSingle(strFields[1], System.Globalization.CultureInfo.InvariantCulture));
                            break;
                        case "b":
                            PlayerPrefs.SetString(strFields[0], strFields[1]);
                            break;
                        case "s":
                            PlayerPrefs.SetString(strFields[0], strFields[1]);
                            break;
                    }
                    break;
                // Delete needs only the key; the value and the second type letter are not read.
                case "d":
                    if (PlayerPrefs.HasKey(strFields[0]))
                    {
                        PlayerPrefs.DeleteKey(strFields[0]);
                    }
                    break;
            }
            strLine = m_srData.ReadLine();
        }
        m_srData.Close();
    }

    private void InitGameData()
    {
        // Music, Sound and VirtualDPad must hold text that Convert.ToBoolean accepts, such as True
        // or False. The mute flags are set from them so the menu starts with the player's audio
        // choices.
        GameData.g_bMusic = System.Convert.ToBoolean(PlayerPrefs.GetString("Music"));
        GameData.g_asMscUI.mute = !GameData.g_bMusic;
        GameData.g_bSound = System.Convert.ToBoolean(PlayerPrefs.GetString("Sound"));
        GameData.g_asBtnEnter.mute = !GameData.g_bSound;
        GameData.g_asBtnReturn.mute = !GameData.g_bSound;
        GameData.g_asBtnDragUI.mute = !GameData.g_bSound;
        GameData.g_bVirtualDPad = System.Convert.ToBoolean(PlayerPrefs.GetString("VirtualDPad"));
        // MainCount sizes both level arrays. Keys use 1-based main numbers, so main index 0 reads
        // MainUnlock1, MainSubCount1 and MainScore1.
        int nMainCount = PlayerPrefs.GetInt("MainCount");
        GameData.g_nMainLevelCount = nMainCount;
        GameData.g_mldMain = new CMainLevelData[nMainCount];
        GameData.g_sldSub = new CSubLevelData[nMainCount][];
        for (int i = 0; i < nMainCount; i++)
        {
            GameData.g_mldMain[i] = new CMainLevelData();
            m_strTemp = "MainUnlock" + (i + 1).ToString();
            GameData.g_mldMain[i].m_bUnlock = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
            m_strTemp = "MainSubCount" + (i + 1).ToString();
            GameData.g_mldMain[i].m_nSubCount = PlayerPrefs.GetInt(m_strTemp);
            m_strTemp = "MainScore" + (i + 1).ToString();
            GameData.g_mldMain[i].m_nScore = PlayerPrefs.GetInt(m_strTemp);
            // n numbers only playable stages, starting at 1. Cutscene slots do not advance it, so
            // a stage's key suffix can be lower than its slot index.
            int n = 1;
            bool bHasCG, bHasEndCG;
            GameData.g_sldSub[i] =  new CSubLevelData[GameData.g_mldMain[i].m_nSubCount];
            for (int j = 0; j < GameData.g_mldMain[i].m_nSubCount; j++)
            {
                GameData.g_sldSub[i][j] = new CSubLevelData();
                // Both flags check only sub-slot 0 of this main level. SubCG{i}_0 marks the first
                // slot as an opening cutscene. SubEndCG{i}_0 marks the last slot as an ending
                // cutscene, whose unlock is read under the next playable-stage number n, as
                // ScoreUI writes it.
                m_strTemp = "SubCG" + (i + 1).ToString() + "_" + 0.ToString();
                bHasCG = PlayerPrefs.HasKey(m_strTemp);
                m_strTemp = "SubEndCG" + (i + 1).ToString() + "_" + 0.ToString();
                bHasEndCG = PlayerPrefs.HasKey(m_strTemp);
                // The opening check comes first, so with a single slot and both flags present,
                // that slot is treated as the opening cutscene.
                if (j == 0 && bHasCG != false)
                {
                    GameData.g_sldSub[i][0].m_bCG = true;
                    m_strTemp = "SubUnlock" + (i + 1).ToString() + "_" + 0.ToString();
                    GameData.g_sldSub[i][0].m_bUnlock = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                }
                else if (j == GameData.g_mldMain[i].m_nSubCount - 1 && bHasEndCG != false)
                {
                    // Worked example: with MainSubCount1 of 5 and both cutscene flags set, slot 0
                    // reads SubUnlock1_0 and slots 1 to 3 read stage keys _1 to _3. Slot 4 reaches
                    // here with n at 4 and reads SubUnlock1_4.
                    GameData.g_sldSub[i][j].m_bEndCG = true;
                    m_strTemp = "SubUnlock" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_bUnlock = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                }
                else
                {
                    // Unlock, limit time, left time, kill count, item count and score are always
                    // read; a missing int key yields 0 from PlayerPrefs.GetInt.
                    m_strTemp = "SubUnlock" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_bUnlock = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                    m_strTemp = "SubGoods1_" + (i + 1).ToString() + "_" + n.ToString();
                    // The goods, special goods and GP count keys are optional; when absent, the
                    // field keeps whatever the new CSubLevelData holds.
                    if (PlayerPrefs.HasKey(m_strTemp))
                    {
                        GameData.g_sldSub[i][j].m_bGoods1 = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                    }
                    m_strTemp = "SubGoods2_" + (i + 1).ToString() + "_" + n.ToString();
                    if (PlayerPrefs.HasKey(m_strTemp))
                    {
                        GameData.g_sldSub[i][j].m_bGoods2 = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                    }
                    m_strTemp = "SubGoods3_" + (i + 1).ToString() + "_" + n.ToString();
                    if (PlayerPrefs.HasKey(m_strTemp))
                    {
                        GameData.g_sldSub[i][j].m_bGoods3 = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                    }
                    m_strTemp = "SubSpeGoods" + (i + 1).ToString() + "_" + n.ToString();
                    if (PlayerPrefs.HasKey(m_strTemp))
                    {
                        GameData.g_sldSub[i][j].m_bSpecialGoods = System.Convert.ToBoolean(PlayerPrefs.GetString(m_strTemp));
                    }
                    m_strTemp = "SubLimitTime" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_nLimitTime = PlayerPrefs.GetInt(m_strTemp);
                    m_strTemp = "SubLeftTime" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_nLeftTime = PlayerPrefs.GetInt(m_strTemp);
                    m_strTemp = "SubGPCount" + (i + 1).ToString() + "_" + n.ToString();
                    if (PlayerPrefs.HasKey(m_strTemp))
                    {
                        GameData.g_sldSub[i][j].m_nGPCount = PlayerPrefs.GetInt(m_strTemp);
                    }
                    m_strTemp = "SubKillCount" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_nKillCount = PlayerPrefs.GetInt(m_strTemp);
                    m_strTemp = "SubItemCount" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_nItemCount = PlayerPrefs.GetInt(m_strTemp);
                    m_strTemp = "SubScore" + (i + 1).ToString() + "_" + n.ToString();
                    GameData.g_sldSub[i][j].m_nScore = PlayerPrefs.GetInt(m_strTemp);

                    // Advanced only here, after a playable stage, so the next stage or an ending
                    // cutscene reads the following number.
                    n++;
                }
            }
        }
    }

}
