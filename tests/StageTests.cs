using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A stage's HUD, rules, pause, settings and hero movement, and the rules under them.</summary>
public class StageTests : Play
{
    /// <summary>
    /// Every test begins at the main menu, so the base boot and ToMainMenu run before each one.
    /// </summary>
    public StageTests() { ToMainMenu(); }

    /// <summary>Starts world 1's first stage as stage select does (pad on unless told otherwise).</summary>
    internal static void OpenStage(bool pad = true)
    {
        // The tests use the pad buttons at PadY when this is on, and the screen walk and jump
        // zones when it is off.
        GameData.g_bVirtualDPad = pad;
        // Main level 0 with sub-level 1 is the stage loaded as Level1_1UI, whose results later
        // appear under the 1_1 keys.
        GameData.g_nCurMainLevel = 0; GameData.g_nCurSubLevel = 1;
        StandIn.LoadLevel("Level1_1UI");
        // Thirty frames pass before any test reads the HUD or the hero.
        Driver.Wait(30);
    }

    /// <summary>
    /// First throws when no object has the name, so a renamed HUD object fails here rather than at
    /// an assert.
    /// </summary>
    static string Text(string name) { return Get(name).GetComponent<TextMesh>().text; }

    /// <summary>One finger's touch at a screen point (top-left origin).</summary>
    static Touch Finger(int id, float x, float y, TouchPhase phase) { return Driver.TouchAt(Driver.ToUnity(x, y), new Vector2(0, 0), phase, id); }
    /// <summary>
    /// activeInHierarchy is false under an inactive parent, so a panel hidden by its parent counts
    /// as inactive.
    /// </summary>
    static bool Active(string name) { return Get(name).activeInHierarchy; }

    // Screen points (960x640, top-left origin) of the stage's buttons.
    const float LeftX = 85, RightX = 235, PadY = 545, JumpX = 875, PauseX = 912, PauseY = 48, MidX = 480;

    /// <summary>
    /// One run covers three phases: a fall with lives to spare (6 to 5, hero back at 0, 0.5), a
    /// fall on the last life that ends the game, and a walk to the goal after the restart tap has
    /// reset lives to 6.
    /// </summary>
    [Fact]
    public void Hud_DeathLineCostsALife_GameOverTapRestarts_GoalWins()
    {
        OpenStage();
        Assert.Equal(":0", Text("GPCount"));
        Assert.Equal(":360", Text("LeftTime"));
        Driver.Hold(LeftX, PadY, 90);   // off the left edge, into the death line
        Driver.Wait(100);
        Assert.Equal(5, GameUI.s_nLife);
        Assert.Equal(-1085f, Get("Life6").transform.position.z);
        Assert.Equal(0f, Hero.position.x, 2);
        Assert.Equal(0.5f, Hero.position.y, 1);

        // This skips four falls: the next death takes the last life.
        GameUI.s_nLife = 1;
        Driver.Hold(LeftX, PadY, 90);
        Driver.Wait(100);
        Assert.True(GameUI.s_bGameOver);
        Assert.Equal(Player.ePlayerState.DIE, State);
        Assert.Equal(0f, Get("GameOver").GetComponent<TextMesh>().offsetZ);
        Driver.Tap(MidX, 320);
        Driver.Wait(3);
        Assert.Equal("Level1_1UI", StandIn.LoadedLevel);
        Assert.True(GameUI.s_nLife == 6 && !GameUI.s_bGameOver);

        Hero.position = Get("Goal").transform.position - new Vector3(3f, 1f, 0);   // past the level objects
        // Sixty frames of walking right cover the three units to the goal. WIN is checked before
        // the 130-frame wait that hands off to ScoreUI.
        Driver.Hold(RightX, PadY, 60);
        Assert.Equal(Player.ePlayerState.WIN, State);
        Assert.Equal("WIN", Text("WinEffect"));
        Assert.True(Active("WinEffect"));
        Driver.Wait(130);
        Assert.Equal("ScoreUI", StandIn.LoadedLevel);
        Assert.True(PlayerPrefs.GetInt("SubLeftTime1_1") > 350);   // the score screen saved this run's results
        Assert.Empty(StandIn.Errors);
    }

    /// <summary>
    /// The hero crosses the checkpoint and is then moved near the start before falling. The respawn
    /// x must match the checkpoint rather than the start.
    /// </summary>
    [Fact]
    public void Respawn_IsAtTheLastCheckpointTouched()
    {
        OpenStage();
        float x = Get("Checkpoint").transform.position.x;
        Hero.position = new Vector3(x - 2f, 0.5f, 0);
        Driver.Hold(RightX, PadY, 40);   // through the checkpoint
        Hero.position = new Vector3(-4f, 0.5f, 0);
        Driver.Hold(LeftX, PadY, 90);    // off the start's left edge
        Driver.Wait(100);
        Assert.Equal(x, Hero.position.x, 2);
        Assert.Equal(Player.ePlayerState.STAND, State);
    }

    [Fact]
    public void TimeOut_IsGameOver_ThenATapRestarts()
    {
        OpenStage();
        // Two seconds left lets the 130-frame wait run the clock out. The restart tap must bring
        // it back to 360, the value the HUD showed at the start.
        GameUI.s_nLeftTime = 2;
        Driver.Wait(130);
        Assert.Equal(":0", Text("LeftTime"));
        Assert.True(GameUI.s_bGameOver);
        Assert.Equal(Player.ePlayerState.DIE, State);
        Driver.Tap(MidX, 320);
        Driver.Wait(3);
        Assert.Equal(360, GameUI.s_nLeftTime);
        Assert.False(GameUI.s_bGameOver);
    }

    [Fact]
    public void Pause_ResumeRetrySettingsMainMenu_TouchMode()
    {
        OpenStage(pad: false);
        Driver.Tap(PauseX, PauseY);
        Driver.Wait(40);
        // Pausing must zero both timeScale and fixedDeltaTime, so neither Update-time nor physics
        // steps move anything.
        Assert.True(GameUI.s_bPause && Time.timeScale == 0 && Time.fixedDeltaTime == 0);
        Assert.True(Active("PauseUI") && !Active("GameUI"));
        Vector3 at = Hero.position;
        Driver.Hold(800, 530, 30);   // the walk zone is hidden with the HUD; nothing moves
        Assert.Equal(at, Hero.position);
        GUIBtnManager buttons = Get("PauseButtons").GetComponent<GUIBtnManager>();
        // Finger 0 holds Resume across frames while finger 1 presses and lifts elsewhere. The
        // pause must hold until finger 0 itself ends.
        buttons.m_eBSStyle = GUIBtnManager.eButtonStyle.UP;   // buttons that click on release
        StandIn.SetTouches(Finger(0, MidX, 186, TouchPhase.Began)); StandIn.Step();   // Resume held, a second finger down elsewhere and up first
        StandIn.SetTouches(Finger(0, MidX, 186, TouchPhase.Stationary), Finger(1, 100, 600, TouchPhase.Began)); StandIn.Step();
        StandIn.SetTouches(Finger(0, MidX, 186, TouchPhase.Stationary), Finger(1, 100, 600, TouchPhase.Ended)); StandIn.Step();
        Assert.True(GameUI.s_bPause);
        StandIn.SetTouches(Finger(0, MidX, 186, TouchPhase.Ended)); StandIn.Step();   // Resume's own finger lifts: it clicks
        StandIn.SetTouches(); StandIn.Step();
        Assert.True(!GameUI.s_bPause && Time.timeScale == 1 && Active("GameUI") && !Active("PauseUI"));
        // The style is set back before the remaining taps in this test.
        buttons.m_eBSStyle = GUIBtnManager.eButtonStyle.DOWN;

        // The keys act without waits: Menu pauses and Escape resumes at once.
        Driver.Key(KeyCode.Menu);
        Assert.True(GameUI.s_bPause);
        Driver.Key(KeyCode.Escape);
        Assert.False(GameUI.s_bPause);

        Driver.Key(KeyCode.Menu);
        Driver.Wait(40);
        Driver.Tap(MidX, 366);        // Settings
        Assert.True(Active("GameSettingUI") && !Active("PauseUI"));
        Driver.Key(KeyCode.Escape);
        Driver.Tap(MidX, 276);        // Retry
        Driver.Wait(3);
        // Two loads: one from OpenStage and one from Retry.
        Assert.Equal(2, StandIn.Events.Count(e => e == "load Level1_1UI"));
        Assert.True(!GameUI.s_bPause && Time.timeScale == 1);

        Driver.Tap(PauseX, PauseY);
        Driver.Wait(40);
        Driver.Tap(MidX, 456);        // Main menu
        Driver.Wait(3);
        Assert.Equal("MainUI", StandIn.LoadedLevel);
        // Leaving for the main menu from pause must not leave time frozen.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StageSettings_SwitchesSaveAndMute_BackReturnsToPause()
    {
        OpenStage();
        Driver.Key(KeyCode.Menu);
        // With empty prefs both switches start on. One tap each turns them off, saved as "False",
        // and mutes all three audio sources.
        Driver.Key(KeyCode.Menu);     // pause, then its settings
        Assert.True(Active("GameSettingUI"));
        Driver.Tap(MidX, 216);        // Music
        Driver.Tap(MidX, 316);        // Sound
        Assert.Equal("False", PlayerPrefs.GetString("Music"));
        Assert.Equal("False", PlayerPrefs.GetString("Sound"));
        Assert.True(GameUI.s_asBGM.mute && GameData.g_asMscUI.mute && GameData.g_asBtnEnter.mute);
        Assert.Equal("m_matSwitchOff", Get("MusicGraphic").GetComponent<Renderer>().material.name);
        Driver.Tap(MidX, 456);        // Back
        Assert.True(Active("PauseUI") && !Active("GameSettingUI"));
        // Back returns to pause. Two more Menu presses must still leave the pause panel up, not
        // settings.
        Driver.Key(KeyCode.Menu);
        Driver.Key(KeyCode.Menu);
        Assert.True(Active("PauseUI") && !Active("GameSettingUI"));
    }

    [Fact]
    public void HeroWalksJumpsLands_CameraFollowsAndZooms_PadAndTouchZones()
    {
        OpenStage();
        Assert.Equal(Player.ePlayerState.STAND, State);
        Driver.Hold(RightX, PadY, 20);
        Assert.True(Hero.position.x > 1f && State == Player.ePlayerState.WALK);
        Camera cam = Camera.mainCamera;
        Assert.Equal(Hero.position.x, cam.transform.position.x, 2);
        Driver.Wait(30);
        float x0 = Hero.position.x;
        // The extra point is a second finger held on Jump during the same frames as the walk.
        Driver.Hold(RightX, PadY, 20, new Vector2(JumpX, PadY));   // Right held, Jump with a second finger
        Assert.True(Hero.position.y > 2f && Hero.position.x > x0 + 1f && State == Player.ePlayerState.JUMP);
        Driver.Wait(60);
        Assert.Equal(0.5f, Hero.position.y, 2);
        Assert.Equal(Player.ePlayerState.STAND, State);
        Driver.Hold(RightX, PadY, 60);   // into the camera zone: it zooms out to a third of its width
        Driver.Wait(30);
        Assert.Equal(SmoothFollow.eSFType.ST_ZOOMIN, SmoothFollow.s_eSTMoveType);
        // The zoom-out is checked through the camera's move type and an orthographic size of 6.
        Assert.Equal(6f, cam.orthographicSize, 2);

        // Opening the stage again reloads it, so the touch-zone phase starts from a fresh hero.
        OpenStage(pad: false);
        Driver.Hold(800, 530, 40);       // the right walk zone
        Assert.True(Hero.position.x > 1f);
        Driver.Wait(40);
        float x = Hero.position.x;
        Driver.Tap(100, 250);            // the left jump zone: a jump to the left
        Driver.Wait(20);
        Assert.True(Hero.position.y > 2f && Hero.position.x < x);
        Driver.Wait(60);
        Assert.Equal(0.5f, Hero.position.y, 2);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void CameraZone_PinnedOnX_HoldsTheCameraUntilTheHeroLeaves()
    {
        OpenStage();
        float left = Get("CameraPinZone").transform.position.x - 2f;   // the zone's left edge
        // The hero starts two units left of the zone's edge and settles for 90 frames before
        // walking in.
        Hero.position = new Vector3(left - 2f, 0.5f, 0);
        Driver.Wait(90);
        Driver.Hold(RightX, PadY, 40);
        Assert.Equal(SmoothFollow.eSFType.ST_STOPX, SmoothFollow.s_eSTMoveType);
        Driver.Hold(RightX, PadY, 15);
        Assert.True(Hero.position.x > left + 1.5f);
        // The hero is past the edge by 1.5 units, yet the camera's x stays at the edge.
        Assert.Equal(left, Camera.mainCamera.transform.position.x, 1);
        Driver.Hold(LeftX, PadY, 90);   // back out of the zone: back to following
        Driver.Wait(90);
        Assert.Equal(SmoothFollow.eSFType.ST_FOLLOW, SmoothFollow.s_eSTMoveType);
        Assert.Equal(Hero.position.x, Camera.mainCamera.transform.position.x, 2);

        Get("CameraPinZone").GetComponent<CameraControl>().m_bY = true;   // a both-axes box, entered while another one pins both
        // Forcing ST_STOP stands for another box already pinning both axes. Entering this box must
        // leave that mode unchanged.
        SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_STOP;
        Hero.position = new Vector3(left - 1f, 0.5f, 0);
        Driver.Hold(RightX, PadY, 40);
        Assert.True(Hero.position.x > left + 0.5f);
        Assert.Equal(SmoothFollow.eSFType.ST_STOP, SmoothFollow.s_eSTMoveType);
    }
}
