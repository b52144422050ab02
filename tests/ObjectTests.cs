using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The level objects of a slot-1 stage, and the rules under them.</summary>
public class ObjectTests : Play
{
    public ObjectTests() { ToMainMenu(); StageTests.OpenStage(); }

    static T Get<T>(string name) where T : Component { return Get(name).GetComponent<T>(); }

    // Screen points (960x640, top-left origin) of the pad's buttons.
    const float LeftX = 85, RightX = 235, PadY = 545, ActX = 725, JumpX = 875;

    // Where the stage's objects stand (StageObjects.cs lays them out from x = 24).
    const float WeaponX = 28, BoxX = 34, PeasX = 52, SpringX = 69, FlowerX = 81, MudX = 91, Jet1X = 100,
        GravityX = 136, SeesawX = 144, RottenX = 152, WaterX = 161, DecorX = 176;

    /// <summary>Puts the hero at x (on the ground unless told) and lets him settle.</summary>
    static void At(float x, float y = 0.5f) { Hero.position = new Vector3(x, y, 0); Driver.Wait(3); }

    /// <summary>Where a world point shows on the screen (top-left origin).</summary>
    static Vector2 OnScreen(Vector3 p)
    {
        Camera cam = Camera.mainCamera;
        float px = 320f / cam.orthographicSize;
        return new Vector2(480f + (p.x - cam.transform.position.x) * px, 320f - (p.y - cam.transform.position.y) * px);
    }

    static void Tap(Vector3 p) { Vector2 s = OnScreen(p); Driver.Tap(s.x, s.y); }

    /// <summary>A jump attack landing beside the weapon point frees its parked weapon.</summary>
    static Weapon FreeWeapon()
    {
        At(WeaponX + 1.5f);
        Driver.Wait(30);
        Driver.Tap(JumpX, PadY);
        Driver.Wait(20);
        Driver.Tap(ActX, PadY);
        Driver.Wait(40);
        return Get<Weapon>("Weapon1");
    }

    /// <summary>Frees the weapon, walks into it and carries it to x.</summary>
    static Weapon Carry(float x)
    {
        Weapon w = FreeWeapon();
        Driver.Hold(LeftX, PadY, 12);
        Driver.Wait(60);
        Assert.Equal(Player.ePlayerState.CARRY, State);
        At(x);
        return w;
    }

    /// <summary>A swipe right (and down by dy pixels) fast enough to throw.</summary>
    static void Throw(float dy = 0) { Driver.Swipe(300, 300, 700, 300 + dy, 4); }

    [Fact]
    public void DashBreaksABox_JumpAttackInTheZoneFreesTheWeapon()
    {
        At(BoxX - 3f);
        Driver.Hold(RightX, PadY, 6);   // facing the box
        Driver.Wait(20);
        Driver.Tap(ActX, PadY);
        Driver.Wait(20);
        Assert.False(Get("Box").activeSelf);
        Assert.Equal(Player.ePlayerState.RENEW, State);

        At(WeaponX + 1.5f);
        Driver.Wait(30);
        Weapon w = Get<Weapon>("Weapon1");
        Assert.Equal(Weapon.eWeaponState.WS_IDLE, w.WeaponState);
        Driver.Tap(JumpX, PadY);        // a plain jump lands in the zone: the weapon stays parked
        Driver.Wait(60);
        Assert.Equal(Weapon.eWeaponState.WS_IDLE, w.WeaponState);
        FreeWeapon();
        Assert.Equal(Weapon.eWeaponState.WS_STAND, w.WeaponState);
        Driver.Wait(60);
        Assert.Equal(0.35f, w.transform.position.y, 2);   // fallen to the ground
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void WeaponCarriedAndThrown_BreaksBoxAndCrush_SinksInMud_FlowerEatsIt_TapThrows()
    {
        Weapon w = FreeWeapon();
        Driver.Hold(LeftX, PadY, 12);   // walk into it: picked up
        Driver.Wait(60);
        Assert.Equal(Weapon.eWeaponState.WS_MOVE, w.WeaponState);
        Driver.Hold(RightX, PadY, 20);
        Assert.Equal(Player.ePlayerState.CARRYWALK, State);
        Assert.Equal(Hero.position.x - 0.4f, w.transform.position.x, 2);
        Driver.Wait(30);
        Throw();
        Driver.Wait(15);
        Assert.False(Get("Box").activeSelf);
        Assert.Equal(Weapon.eWeaponState.WS_DIE, w.WeaponState);

        w = Get<Weapon>("Weapon2");      // the point's other weapon, parked 1.5 s later
        Assert.Equal(Weapon.eWeaponState.WS_IDLE, w.WeaponState);
        Carry(WeaponX + 3f);
        Throw();
        Driver.Wait(15);
        Assert.False(Get("Crush").activeSelf);

        StageTests.OpenStage();
        w = Carry(MudX - 2.5f);
        Throw(100);                      // down into the mud
        Driver.Wait(60);
        float y = w.transform.position.y;
        Assert.True(w.rigidbody.isKinematic && w.WeaponState == Weapon.eWeaponState.WS_STAND);
        Driver.Wait(60);
        Assert.True(w.transform.position.y < y - 0.05f);

        StageTests.OpenStage();
        w = Carry(FlowerX - 4f);
        Throw(100);                      // onto the flower's ground, sliding into its mouth
        Driver.Wait(20);
        Assert.Contains("sound EdibleFlower.m_asEat", StandIn.Events);
        Assert.Equal(Weapon.eWeaponState.WS_EATEN, w.WeaponState);
        Assert.Equal(EdibleFlower.eEFState.ES_EAT, Get<EdibleFlower>("EdibleFlower").State);
        Driver.Wait(170);                // spat out after 2.8 s, broken
        Assert.Equal(Weapon.eWeaponState.WS_DIE, w.WeaponState);
        Assert.InRange(w.transform.position.x, FlowerX - 1.9f, FlowerX - 1.3f);   // beside the flower

        StageTests.OpenStage(pad: false);   // touch mode: taps on the weapon fetch it, a tap on the one parked above throws up at it
        At(WeaponX + 3f);
        Driver.Wait(30);
        w = Get<Weapon>("Weapon1");
        Tap(w.transform.position);
        Driver.Wait(90);
        Assert.Equal(Weapon.eWeaponState.WS_STAND, w.WeaponState);
        Tap(w.transform.position);
        Driver.Wait(60);
        Assert.Equal(Weapon.eWeaponState.WS_MOVE, w.WeaponState);
        Driver.Hold(160, 530, 25);       // the left walk zone: out from under the point
        Tap(Get("Weapon2").transform.position);
        Driver.Wait(1);
        Assert.True(w.rigidbody.velocity.y > 0);
        Driver.Wait(15);
        Assert.Equal(Weapon.eWeaponState.WS_DIE, w.WeaponState);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void PeasAndGoods_CountOnTheHud_ReachTheScoreScreen()
    {
        Transform group = Get("GoldPeaManager").transform;
        float y = group.position.y;
        At(PeasX);
        Driver.Hold(RightX, PadY, 150);  // through five peas, goods 1-3 and the special goods
        Assert.Equal(5, GameUI.s_nGPCount);
        Assert.Equal(":5", Get<TextMesh>("GPCount").text);
        Assert.NotEqual(y, group.position.y);   // the group bobs
        Assert.True(GameUI.s_bGoods1 && GameUI.s_bGoods2 && GameUI.s_bGoods3 && GameUI.s_bSpeGoods);
        for (int i = 1; i <= 3; i++)
            Assert.Contains("material m_matGoods", Driver.Find("Goods" + i));   // the HUD's icon, as `find` shows it

        At(Get("Goal").transform.position.x - 3f);
        Driver.Hold(RightX, PadY, 60);
        Driver.Wait(130);
        Assert.Equal("ScoreUI", StandIn.LoadedLevel);
        Assert.Equal(5, PlayerPrefs.GetInt("SubGPCount1_1"));
        Assert.True(GameData.g_sldSub[0][1].m_bGoods1 && GameData.g_sldSub[0][1].m_bGoods2 && GameData.g_sldSub[0][1].m_bGoods3);
        Assert.Equal("True", PlayerPrefs.GetString("SubSpeGoods1_1"));
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void MudSinksTheHero_JetHurts_FlowerSwallowsAndSpits_LightningStrikes()
    {
        At(MudX);
        Driver.Wait(240);
        Assert.True(Hero.position.y < -0.5f);   // sinking
        Driver.Wait(200);
        Assert.Equal(5, GameUI.s_nLife);
        Assert.Equal(0f, Hero.position.x, 2);  // back at the start

        At(Jet1X - 0.7f);                     // beside the jet's foot: it rises into him
        Driver.Wait(30);
        Assert.Equal(4, GameUI.s_nLife);
        Assert.Equal(Player.ePlayerState.HURT, State);

        EdibleFlower flower = Get<EdibleFlower>("EdibleFlower");
        At(FlowerX - 3f);
        Driver.Hold(RightX, PadY, 40);
        Assert.True(State == Player.ePlayerState.EATEN && Player.s_bEaten);
        Assert.Equal(EdibleFlower.eEFState.ES_EAT, flower.State);
        Driver.Wait(100);                      // three eat loops, then it spits
        Assert.Equal(EdibleFlower.eEFState.ES_SPIT, flower.State);
        Assert.False(Player.s_bEaten);
        Driver.Wait(80);
        Assert.Equal(3, GameUI.s_nLife);
        Assert.Equal(0f, Hero.position.z);     // back on the playing plane, beside the flower
        Assert.InRange(Hero.position.x, FlowerX - 2.5f, FlowerX - 1.5f);

        Transform[] strikes = Get<ElectricalManager>("ElectricalManager").m_tfElectrical;
        bool shown = false, hidden = false;
        for (int i = 0; i < 600 && !hidden; i++)
        {
            bool any = strikes.Any(t => t.gameObject.activeSelf);
            shown |= any;
            hidden |= shown && !any;
            Driver.Wait(1);
        }
        Assert.True(shown && hidden);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void SpringBounces_BarsCarrySinkAndTilt_RottenBarCrumbles_WaterMovesAndWaits()
    {
        At(SpringX - 1.5f);
        Driver.Tap(JumpX, PadY);           // up onto the pad
        Driver.Hold(RightX, PadY, 20);
        float top = 0;
        for (int i = 0; i < 30; i++) { top = Mathf.Max(top, Hero.position.y); Driver.Wait(1); }
        Assert.True(top > 5f);               // far above a jump's reach
        Spring spring = Get<Spring>("Spring");
        Assert.True(Hero.GetComponent<Player>().BounceX == spring.m_fForceX && Hero.GetComponent<Player>().BounceY == spring.m_fForceY);

        Transform bar = Get("MoveBar").transform;
        At(bar.position.x, 2.5f);
        Driver.Wait(10);
        float x = bar.position.x, on = Hero.position.x - x;
        Driver.Wait(30);
        Assert.NotEqual(x, bar.position.x, 1);
        Assert.Equal(on, Hero.position.x - bar.position.x, 1);   // riding it
        Assert.Equal(2.25f, Hero.position.y, 2);

        Transform gravity = Get("GravityBar").transform;
        At(GravityX, 3.5f);
        Driver.Wait(30);
        Assert.True(gravity.position.y < 1f && Hero.position.y < 2f);   // sinking under him
        Driver.Hold(RightX, PadY, 30);     // off it: it comes back
        Driver.Wait(150);
        Assert.Equal(2f, gravity.position.y, 2);

        Transform seesaw = Get("SeesawBar").transform;
        At(SeesawX - 1f);
        Driver.Wait(30);
        Assert.InRange(seesaw.localEulerAngles.z, 1f, 60f);       // down on his (left) side
        Driver.Hold(RightX, PadY, 30);
        Driver.Wait(40);
        Assert.InRange(seesaw.localEulerAngles.z, 300f, 359f);    // and over to the right

        Transform rotten = StandIn.Objects.Last(go => go.name == "RottenBar").transform, plank = rotten.FindChild("Plane");
        At(RottenX, 2.5f);
        Driver.Wait(10);
        float y = plank.position.y;
        Driver.Wait(10);
        Assert.NotEqual(y, plank.position.y);                     // shaking
        Driver.Wait(180);
        Assert.Equal(100f, rotten.position.z);                    // crumbled: he falls to the ground
        Driver.Wait(30);
        Assert.Equal(0.5f, Hero.position.y, 2);

        Transform water = Get("WaterManager").transform;
        At(WaterX - 4f);
        float min = WaterX, max = WaterX, last = WaterX;
        int still = 0, wait = 0;
        for (int i = 0; i < 360; i++)
        {
            float at = water.position.x;
            still = at == last ? still + 1 : 0;
            wait = Mathf.Max(wait, still);
            min = Mathf.Min(min, at); max = Mathf.Max(max, at); last = at;
            Driver.Wait(1);
        }
        Assert.True(min < WaterX - 2f && min > WaterX - 2.1f && max > WaterX + 2f && max < WaterX + 2.1f);   // 2 units either side
        Assert.InRange(wait, 55, 65);                                                                      // a second's wait at the ends
        Assert.Empty(StandIn.Errors);
    }

    /// <summary>What the decor's scripts have changed so far: frame, position, turn, tint.</summary>
    static string Decor()
    {
        return string.Join(" ", Get<FrameAnimation>("FrameDecor").CurFrame, Get("MoveDecor").transform.position.x,
            Get("RotateDecor").transform.localEulerAngles.z, Get("MoveObjectDecor").transform.position.y,
            Get<Renderer>("ColorDecor").material.GetColor("_TintColor").a, Get("Terrain1").transform.GetChild(0).renderer.material.GetColor("_TintColor").a);
    }

    [Fact]
    public void DecorChangesOnlyInView_BackgroundDraws_PickupsFlyOffAndHide()
    {
        string before = Decor();
        Driver.Wait(30);
        Assert.Equal(before, Decor());                  // out of view: still
        Assert.DoesNotContain(StandIn.Draws, d => d.texture == "m_texBG");   // the background is the main menu's

        At(DecorX);
        Driver.Wait(30);
        string seen = Decor();
        string[] a = before.Split(' '), b = seen.Split(' ');
        for (int i = 0; i < a.Length; i++) Assert.NotEqual(a[i], b[i]);   // each one changed
        Driver.Wait(150);
        Assert.InRange(Get("MoveObjectDecor").transform.position.y, 1.95f, 4.05f);   // the up/down mover swings about its start
        At(DecorX - 40f);
        Driver.Wait(5);
        string left = Decor();
        Driver.Wait(30);
        Assert.Equal(left, Decor());                    // out of view again: still

        Transform pea = Get("GoldPea1").transform, plane = pea.FindChild("Plane");
        At(PeasX);
        Driver.Hold(RightX, PadY, 30);
        Assert.True(plane.GetComponent<PlaneScaleAndTrace>().enabled);
        Assert.NotEqual(pea.position, plane.position);   // flies off toward the hero
        Driver.Wait(60);
        Assert.False(pea.gameObject.activeSelf);
        Assert.Empty(StandIn.Errors);

        StandIn.LoadLevel("MainUI");
        Driver.Wait(1);
        Assert.Contains(StandIn.Draws, d => d.texture == "m_texBG" && d.depth == 32 && d.rect.width == 960 && d.rect.height == 640);
    }

    [Fact]
    public void SlowWeapon_DoesNotBreakABox()
    {
        Weapon w = FreeWeapon();
        w.transform.position = Get("Box").transform.position + new Vector3(0, 0.95f, 0);  // let down onto the box
        Driver.Wait(30);
        Assert.True(Get("Box").activeSelf);
        Assert.Equal(Weapon.eWeaponState.WS_STAND, w.WeaponState);
        w.transform.position += new Vector3(0, 2f, 0);                                   // from higher up it lands hard
        Driver.Wait(40);
        Assert.False(Get("Box").activeSelf);
    }

    [Fact]
    public void BridgeSection_BreaksWhole()
    {
        BrokenBridgeMNG bridge = Get<BrokenBridgeMNG>("BrokenBridgeMNG");
        Carry(bridge.m_BoxSection[0].transform.position.x - 1.5f);
        Throw(100);                                           // down onto the bridge's box piece
        Driver.Wait(20);
        Assert.False(bridge.m_BoxSection[0].gameObject.activeSelf);
        Assert.False(bridge.m_CrushSection[0].gameObject.activeSelf);
        Assert.Equal(100f, bridge.m_RottenSection[0].transform.position.z);
    }

    [Fact]
    public void SpentRottenBar_Rebuilds_AndCrumblesAgain()
    {
        BrokenBridgeMNG bridge = Get<BrokenBridgeMNG>("BrokenBridgeMNG");
        RottenBar plank = bridge.m_RottenSection[0];
        At(plank.transform.position.x);
        Driver.Wait(200);                                     // shakes, breaks its section: he falls
        Assert.Equal(100f, plank.transform.position.z);
        Assert.False(bridge.m_BoxSection[0].gameObject.activeSelf);
        Driver.Wait(200);                                     // 3 s later the plank alone is back, waiting
        Assert.Equal(0f, plank.transform.position.z);
        Assert.False(plank.enabled || bridge.m_CrushSection[0].gameObject.activeSelf);
        At(plank.transform.position.x, 1.5f);                 // stood on again, it goes again
        Driver.Wait(200);
        Assert.Equal(100f, plank.transform.position.z);
    }
}
