/*
 * Tests drive world select, stage select, cutscenes and the score screen with the Driver's taps,
 * swipes, key presses and frame waits, then check the loaded scene, the GameData and GameUI
 * statics and PlayerPrefs. GameData arrays are indexed from 0, while pref keys and scene names use
 * the world number m+1 with the slot k, so world index 0, slot 1 maps to keys ending "1_1" and
 * scene Level1_1UI. Finish fakes a won stage by setting the statics the score screen reads before
 * loading it.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>World select, stage select, cutscenes and the score screen, and the unlock and save rules under them.</summary>
public class SelectTests : Play
{
    /// <summary>
    /// The base constructor boots first, so every test here starts on MainUI with empty prefs.
    /// </summary>
    public SelectTests() { ToMainMenu(); }

    /// <summary>A stage of world m, slot k, is won with these results and the score screen counts them up.</summary>
    static void Finish(int m, int k, int leftTime = 0, int peas = 0, bool goods = false)
    {
        GameData.g_nCurMainLevel = m; GameData.g_nCurSubLevel = k;
        // Kill and item counts are zeroed so the expected scores depend only on left time and
        // peas.
        GameUI.s_nLeftTime = leftTime; GameUI.s_nGPCount = peas; GameUI.s_nKillCount = 0; GameUI.s_nItemCount = 0;
        GameUI.s_bGoods1 = goods; GameUI.s_bGoods2 = GameUI.s_bGoods3 = GameUI.s_bSpeGoods = false;
        StandIn.LoadLevel("ScoreUI");
        // After 90 frames the results are already in PlayerPrefs, as the score test checks
        // straight after calling Finish.
        Driver.Wait(90);
    }

    [Fact]
    public void WorldSelect_DragSnaps_LockedIgnored_FirstTapStartsTheOpening()
    {
        StandIn.LoadLevel("SelectMainLevelUI");
        // A 300 px drag to the left; the 60-frame wait lets the snap settle before the position is
        // read.
        Driver.Swipe(700, 300, 400, 300, 10);
        Driver.Wait(60);
        Assert.Equal(-225f, GameData.g_mldMain[0].m_fPosX);   // world 2 snapped into the middle
        Driver.Tap(480, 300);                                  // world 2 is locked
        Assert.Equal("SelectMainLevelUI", StandIn.LoadedLevel);
        Driver.Swipe(400, 300, 700, 300, 10);
        Driver.Wait(60);
        // Dragging back recenters world 1, and the tap unlocks its slot 0 and plays the opening
        // cutscene.
        Driver.Tap(480, 300);
        Assert.Equal("True", PlayerPrefs.GetString("SubUnlock1_0"));
        Assert.Equal("Level1_0UI", StandIn.LoadedLevel);

        StandIn.LoadLevel("SelectMainLevelUI");
        // With SubUnlock1_0 now set, the same tap goes to stage select instead of the opening.
        Driver.Tap(480, 300);
        Assert.Equal("SelectSubLevelUI", StandIn.LoadedLevel);
        StandIn.LoadLevel("SelectMainLevelUI");
        // A tap low on the screen, at y 600, leads back to MainUI just as Escape does.
        Driver.Tap(480, 600);
        Assert.Equal("MainUI", StandIn.LoadedLevel);
        StandIn.LoadLevel("SelectMainLevelUI");
        Driver.Key(KeyCode.Escape);
        Assert.Equal("MainUI", StandIn.LoadedLevel);
    }

    [Fact]
    public void StageSelect_ShowsScoresAndGoods_StartsOnlyUnlockedStages()
    {
        GameData.g_sldSub[0][0].m_bUnlock = GameData.g_sldSub[0][1].m_bUnlock = true;
        GameData.g_sldSub[0][1].m_nScore = 760;
        GameData.g_sldSub[0][1].m_bGoods2 = true;
        StandIn.LoadLevel("SelectSubLevelUI");
        // One frame lets the screen draw before StandIn.Draws is searched.
        Driver.Wait(1);
        Assert.Contains(StandIn.Draws, d => d.text == "Score:  760");
        Assert.True(Drew("m_texGoods[0]") && Drew("m_texGoodsGray[0]"));
        Driver.Swipe(700, 300, 220, 300, 10);
        Driver.Wait(60);                      // stage 1 in the middle, stage 2 (locked) to its right
        // The tap lands on the locked stage 2 to the right of center, so the scene stays.
        Driver.Tap(850, 300);
        Assert.Equal("SelectSubLevelUI", StandIn.LoadedLevel);
        Driver.Tap(480, 300);
        // Loaded searches the event log, so it holds even if the stage has since moved on.
        Assert.True(Loaded("Level1_1UI"));
        Assert.Equal(1, GameData.g_nCurSubLevel);

        StandIn.LoadLevel("SelectSubLevelUI");
        Driver.Key(KeyCode.Escape);
        Assert.Equal("SelectMainLevelUI", StandIn.LoadedLevel);
    }

    [Fact]
    public void Cutscenes_OpeningUnlocksStage1_LastWorldsEndingReturnsToStageSelect()
    {
        StandIn.LoadLevel("Level1_0UI");
        // Frame 150 is still inside the opening; by frame 330 it has unlocked slot 1 and loaded
        // that stage.
        Driver.Wait(150);
        Assert.Equal("Level1_0UI", StandIn.LoadedLevel);    // the picture still slides by
        Driver.Wait(180);
        Assert.Equal("True", PlayerPrefs.GetString("SubUnlock1_1"));
        Assert.True(Loaded("Level1_1UI"));

        GameData.g_nCurMainLevel = 4; GameData.g_nCurSubLevel = 3;
        StandIn.LoadLevel("Level5_3UI");
        Driver.Tap(480, 320);                                // a tap skips
        Assert.Equal("SelectSubLevelUI", StandIn.LoadedLevel);

        GameData.g_sldSub[2][2].m_bEndCG = true;             // a world 3 ending on a cutscene: its last picture ends as a touch begins
        GameData.g_nCurMainLevel = 2; GameData.g_nCurSubLevel = 2;
        StandIn.LoadLevel("Level3_2UI");
        Material last = Get("Picture2").GetComponent<Renderer>().material;
        // Waits at most 600 frames for the last picture, then stops the animation so the tap lands
        // while that picture shows.
        for (int i = 0; i < 600 && (last.mainTexture == null || last.mainTexture.name != "m_texCG[2]"); i++) Driver.Wait(1);
        Get("CG").GetComponent<Animation>().Stop();
        Driver.Tap(480, 320);
        Assert.Equal((3, 0), (GameData.g_nCurMainLevel, GameData.g_nCurSubLevel));   // the level changes once
        // A "False" unlock for slot 1 of world 4 shows the move from (2, 2) went only as far as
        // slot 0.
        Assert.Equal("False", PlayerPrefs.GetString("SubUnlock4_1"));
        Assert.Equal("Level4_0UI", StandIn.LoadedLevel);
    }

    [Fact]
    public void ScoreScreen_CountsUp_SavesResultsAndRecord_ThenUnlocksTheNextStage()
    {
        Finish(0, 1, leftTime: 3, peas: 2, goods: true);
        Assert.Equal(3, PlayerPrefs.GetInt("SubLeftTime1_1"));
        Assert.Equal(2, PlayerPrefs.GetInt("SubGPCount1_1"));
        Assert.Equal("True", PlayerPrefs.GetString("SubGoods1_1_1"));
        // Worked score: 3 left time × 5 = 15, 2 peas × 20 = 40, plus 100, gives 155; world 1's
        // total equals it because no other stage holds a score.
        Assert.Equal(3 * 5 + 2 * 20 + 100, PlayerPrefs.GetInt("SubScore1_1"));
        Assert.Equal(155, PlayerPrefs.GetInt("MainScore1"));
        // Sixty more frames pass before the new-record sound is checked.
        Driver.Wait(60);
        Assert.Contains("sound ScoreUI.m_asNew", StandIn.Events);   // the new-record marker shrank in
        Driver.Tap(480, 320);
        Assert.Equal("True", PlayerPrefs.GetString("SubUnlock1_2"));
        Assert.True(Loaded("Level1_2UI"));
    }

    [Fact]
    public void AWorldsLastStageOrEndingOpensTheNextWorld_ElseStageSelectOrAbout()
    {
        Finish(0, 2);                                        // the boss stage, last of world 1
        Driver.Tap(480, 320);
        Assert.Equal("True", PlayerPrefs.GetString("MainUnlock2"));
        Assert.Equal("True", PlayerPrefs.GetString("SubUnlock2_0"));
        Assert.Equal("Level2_0UI", StandIn.LoadedLevel);     // its opening cutscene
        // With world 2 already unlocked, winning the same boss stage again leads only to stage
        // select.
        Finish(0, 2);
        Driver.Tap(480, 320);
        Assert.Equal("SelectSubLevelUI", StandIn.LoadedLevel);

        GameData.g_sldSub[1][2].m_bEndCG = true;             // a world 2 that ended on a cutscene
        GameData.g_nCurMainLevel = 1; GameData.g_nCurSubLevel = 2;
        StandIn.LoadLevel("Level2_2UI");
        Driver.Tap(480, 320);
        Assert.Equal("True", PlayerPrefs.GetString("MainUnlock3"));
        Assert.Equal("Level3_0UI", StandIn.LoadedLevel);

        Finish(4, 2);                                        // last stage of the last world: its ending
        Driver.Tap(480, 320);
        Assert.Equal("True", PlayerPrefs.GetString("SubUnlock5_3"));
        Assert.Equal("Level5_3UI", StandIn.LoadedLevel);
        // Slot 3 of world index 4 otherwise ends on a cutscene; cleared here, finishing it goes to
        // AboutUI.
        GameData.g_sldSub[4][3].m_bEndCG = false;            // a last world ending on a stage
        Finish(4, 3);
        Driver.Tap(480, 320);
        Assert.Equal("AboutUI", StandIn.LoadedLevel);
    }

    [Fact]
    public void SavedResultsAndUnlocksAreReadBackAfterARestart()
    {
        // The prefs file is deleted first so the boot starts empty, and it is deleted again at the
        // end.
        string file = Path.Combine(Path.GetTempPath(), "select-tests.prefs");
        File.Delete(file);
        Driver.Boot(file);
        ToMainMenu();
        // A world 5 without an opening cutscene: stages are numbered from slot 0, so the ending (slot 3) is number 4.
        PlayerPrefs.DeleteKey("SubCG5_0");
        // Setting this key to "False" means a true unlock read back after the restart can only
        // come from this run.
        PlayerPrefs.SetString("SubUnlock5_4", "False");
        StandIn.LoadLevel("LoadGameData");
        // Expected score: 10 × 5 + 3 × 20 + 100 = 210.
        Finish(4, 2, leftTime: 10, peas: 3, goods: true);
        Driver.Tap(480, 320);
        // Writes the prefs to the file so the next Boot reads them back into GameData.
        Driver.SavePrefs();

        Driver.Boot(file);
        ToMainMenu();
        CSubLevelData stage = GameData.g_sldSub[4][2];
        Assert.Equal((10, 3, true, 210), (stage.m_nLeftTime, stage.m_nGPCount, stage.m_bGoods1, stage.m_nScore));
        Assert.Equal(210, GameData.g_mldMain[4].m_nScore);
        Assert.True(GameData.g_sldSub[4][3].m_bUnlock);
        File.Delete(file);
    }
}
