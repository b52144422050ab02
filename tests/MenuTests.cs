/*
 * Drives the game from boot through the menus with the host's Driver and checks what StandIn
 * records: draws, loaded levels, url events, quit requests and errors. Buttons are found by the
 * texture drawn for them in the current frame, then tapped at their middle, and the results are
 * read back from PlayerPrefs and GameData. The settings and data-file tests point the host at a
 * temporary prefs file or resources folder and remove it in a finally block, restoring the old
 * resources path.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The start and the menus, and the data-file rules the boot scene rests on.</summary>
public class MenuTests : Play
{
    /// <summary>Taps the middle of a texture drawn this frame.</summary>
    static void TapOn(string texture)
    {
        // Last picks the newest draw when a texture shows more than once; if the texture is not
        // drawn at all, LINQ's Last throws and the test fails.
        Rect r = StandIn.Draws.Last(d => d.texture == texture).rect;
        Driver.Tap(r.x + r.width / 2, r.y + r.height / 2);
        // Steps one frame so the menu can react before the caller checks or taps again.
        Driver.Wait(1);
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Active(string name) { return StandIn.Objects.Any(go => go.name == name && go.activeInHierarchy); }

    [Fact]
    public void Start_SplashFadesThenBootSeedsPrefsAndFillsGameData()
    {
        // Single fails the test unless exactly one object named Splash exists.
        FadeInAndFadeOut fade = StandIn.Objects.Single(go => go.name == "Splash").GetComponent<FadeInAndFadeOut>();
        Driver.Wait(60);
        // At 60 frames the first splash image (index 0) is partly faded in; by 200 frames index 1
        // is showing while the Splash level is still loaded.
        Assert.True(fade.m_fA > 0.3f && fade.m_nIndex == 0);
        Driver.Wait(140);
        Assert.Equal(1, fade.m_nIndex);
        Assert.Equal("Splash", StandIn.LoadedLevel);
        ToMainMenu();

        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
        Assert.Equal("1.1", PlayerPrefs.GetString("Version"));
        Assert.Equal(5, GameData.g_nMainLevelCount);
        Assert.True(GameData.g_mldMain[0].m_bUnlock && !GameData.g_mldMain[1].m_bUnlock);
        Assert.True(GameData.g_sldSub[0][0].m_bCG && GameData.g_sldSub[4][3].m_bEndCG);
        Assert.Equal(360, GameData.g_sldSub[0][1].m_nLimitTime);
        Assert.True(GameData.g_bMusic && GameData.g_bSound && GameData.g_bVirtualDPad);
        Assert.True(GameData.g_asMscUI.isPlaying && !GameData.g_asMscUI.mute);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void MainMenu_PlayLinksAndQuit()
    {
        ToMainMenu();
        foreach (string b in new[] { "m_texBtnMore", "m_texBtnTwitter", "m_texBtnFacebook", "m_texBtnSina" }) TapOn(b);
        // Each of the four link buttons tapped above must log exactly one url event.
        Assert.Equal(4, StandIn.Events.Count(e => e.StartsWith("url http://")));
        TapOn("m_texBtnExit");
        Assert.True(StandIn.QuitRequested);

        // Each way of quitting is checked from a fresh boot before the next path is tried.
        Driver.Boot();
        ToMainMenu();
        Driver.Key(KeyCode.Escape);
        Assert.True(StandIn.QuitRequested);

        Driver.Boot();
        ToMainMenu();
        TapOn("m_texBtnPlay");
        Assert.True(Loaded("SelectMainLevelUI"));
    }

    [Fact]
    public void Settings_SwitchesSavedAppliedAndKeptOverARestart()
    {
        string prefs = Path.GetTempFileName();
        try
        {
            Driver.Boot(prefs);
            ToMainMenu();
            TapOn("m_texBtnSetting");
            Assert.True(Active("SettingUI") && !Active("MainUI"));
            Driver.Wait(1);
            // Taps the three switches, whose rows are 83 pixels apart, 10 pixels below each listed
            // y, turning each one off.
            foreach (int y in new[] { 190, 273, 356 }) { Driver.Tap(560, y + 10); }
            Assert.Equal("False", PlayerPrefs.GetString("Music"));
            Assert.Equal("False", PlayerPrefs.GetString("Sound"));
            Assert.Equal("False", PlayerPrefs.GetString("VirtualDPad"));
            Assert.True(GameData.g_asMscUI.mute && GameData.g_asBtnEnter.mute && !GameData.g_bVirtualDPad);
            TapOn("m_texBtnBack");
            Assert.True(Active("MainUI") && !Active("SettingUI"));

            Driver.Key(KeyCode.Menu);
            Assert.True(Active("SettingUI"));
            Driver.Key(KeyCode.Escape);
            Assert.True(Active("MainUI"));
            // One Menu press opens the settings and a second closes them again.
            Driver.Key(KeyCode.Menu);
            Driver.Key(KeyCode.Menu);
            Assert.True(Active("MainUI") && !Active("SettingUI"));

            // Writes the prefs to the file so the next boot reads the switches back from it.
            Driver.SavePrefs();
            Driver.Boot(prefs);
            ToMainMenu();
            Assert.True(!GameData.g_bMusic && GameData.g_asMscUI.mute && !GameData.g_bSound && !GameData.g_bVirtualDPad);
            Assert.Empty(StandIn.Errors);
        }
        finally { File.Delete(prefs); }
    }

    [Fact]
    public void About_CreditsScrollLogosOpenAddressesBackReturns()
    {
        ToMainMenu();
        TapOn("m_texBtnAbout");
        Assert.Equal("AboutUI", StandIn.LoadedLevel);
        Driver.Wait(1);
        float x0 = StandIn.Draws.Single(d => d.texture == "m_texTangoLogo").rect.x;
        Driver.Wait(60);
        float x1 = StandIn.Draws.Single(d => d.texture == "m_texTangoLogo").rect.x;
        // Over 60 frames the credits scroll left by about 80 pixels.
        Assert.InRange(x0 - x1, 79f, 81f);
        Driver.Swipe(900, 150, 100, 150, 10);
        // An 800-pixel swipe to the left moves them more than 600 pixels further.
        Assert.True(StandIn.Draws.Single(d => d.texture == "m_texTangoLogo").rect.x < x1 - 600);

        TapOn("m_texTangoLogo");
        TapOn("m_texLoadingLogo");
        Assert.Equal(2, StandIn.Events.Count(e => e.StartsWith("url http://")));
        TapOn("m_texBtnBack");
        Assert.Equal("MainUI", StandIn.LoadedLevel);
        TapOn("m_texBtnAbout");
        Driver.Key(KeyCode.Escape);
        Assert.Equal("MainUI", StandIn.LoadedLevel);
        Assert.Empty(StandIn.Errors);
    }

    /// <summary>
    /// The boot scene with data files of the test's own: the init file only on the first start, the
    /// update file once per new version; its lines add (only when missing), update and delete.
    /// </summary>
    [Fact]
    public void LoadGameData_InitOnceUpdateOncePerVersionAddUpdateDelete()
    {
        // A Guid in the folder name keeps each run's data files apart.
        string keep = StandIn.ResourcesPath, dir = Path.Combine(Path.GetTempPath(), "menudata" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        // The data files separate fields with "<===>"; the test writes "|" and swaps it in.
        System.Action<string, string> write = (file, text) => File.WriteAllText(Path.Combine(dir, "Data", file + ".txt"), text.Replace("|", "<===>"));
        try
        {
            StandIn.ResourcesPath = dir;
            write("GameInitData", "1.0\nMusic|True|b\nSound|False|b\nVirtualDPad|True|b\nMainCount|1|n\nMainUnlock1|True|b\n" +
                "MainSubCount1|1|n\nSubUnlock1_1|True|b\nSubLimitTime1_1|100|n\nGone|x|s\n");
            // At version 2.0 the "an" line adds only when the key is missing, so SubLimitTime1_1
            // keeps the init file's 100; Added is new and becomes 7; "ub" sets Sound to True; "d"
            // deletes Gone.
            write("GameUpdateData", "2.0\nSubLimitTime1_1|999|an\nAdded|7|AN\nSound|True|ub\nGone||d\n");
            StandIn.LoadLevel("LoadGameData");
            Assert.Equal("MainUI", StandIn.LoadedLevel);
            Assert.Equal("2.0", PlayerPrefs.GetString("Version"));
            Assert.Equal(100, GameData.g_sldSub[0][0].m_nLimitTime);
            Assert.Equal(7, PlayerPrefs.GetInt("Added"));
            Assert.True(GameData.g_bSound && !PlayerPrefs.HasKey("Gone"));

            // Same version again: neither file is read into the prefs.
            PlayerPrefs.SetInt("SubLimitTime1_1", 50);
            PlayerPrefs.SetString("Sound", "False");
            StandIn.LoadLevel("LoadGameData");
            // GameData reads the prefs on each load, so 50 shows up, which means neither file was
            // applied again at the same version.
            Assert.Equal(50, GameData.g_sldSub[0][0].m_nLimitTime);
            Assert.False(GameData.g_bSound);

            // A new version, 3.0, runs the update file once more, and its "un" line overwrites 50
            // with 80.
            write("GameUpdateData", "3.0\nSubLimitTime1_1|80|un\n");
            StandIn.LoadLevel("LoadGameData");
            Assert.Equal(80, GameData.g_sldSub[0][0].m_nLimitTime);
        }
        finally { StandIn.ResourcesPath = keep; Directory.Delete(dir, true); }
    }
}
