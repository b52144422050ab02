using System;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

/// <summary>The five boss arenas, each from its boss point to the win, and Boss2's own rules.</summary>
public class BossTests : Play
{
    public BossTests() { ToMainMenu(); }

    // Screen points (960x640, top-left origin) of the virtual pad.
    const float RightX = 235, PadY = 545, ActX = 725, JumpX = 875;
    /// <summary>The arena's left end (the first span the stage reserves).</summary>
    const float X0 = Stage.StartEnd;

    static string BossState(MonoBehaviour boss)
    {
        return boss.GetType().GetField("m_eBSState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss).ToString();
    }

    /// <summary>Steps frames until the condition holds, at most max of them, and asserts it does.</summary>
    static void Until(Func<bool> done, int max = 900)
    {
        for (int i = 0; i < max && !done(); i++) Driver.Wait(1);
        Assert.True(done());
    }

    /// <summary>
    /// Opens the world's boss arena as stage select does and walks the hero into its boss point: control
    /// and HUD go while the camera pans to the boss and zooms in and the boss roars under its banner, then
    /// they come back and the camera settles over the arena.
    /// </summary>
    static T OpenArena<T>(int world) where T : MonoBehaviour
    {
        GameData.g_bVirtualDPad = true;
        GameData.g_nCurMainLevel = world - 1; GameData.g_nCurSubLevel = 2;
        StandIn.LoadLevel("Level" + world + "_2UI");
        T boss = GameObject.FindGameObjectWithTag("tag_Boss" + world).GetComponent<T>();
        Transform gui = Get("GUI").transform, banner = Get("Banner" + world).transform;
        Hero.position = new Vector3(X0, 0.5f, 0);
        Driver.Hold(RightX, PadY, 30);
        Assert.True(Player.s_bBossPoint && gui.position.z == 1000f && !Get("HiddenWall").activeSelf);
        Assert.DoesNotContain("button", Driver.DescribeScreen());   // the pad is out of the GUI camera's view
        Assert.Equal(SmoothFollow.eSFType.ST_AUTOMOVE, SmoothFollow.s_eSTMoveType);
        Until(() => BossState(boss) == "BELLOW");
        Assert.True(banner.position.z == -985f && Camera.mainCamera.orthographicSize == 2.5f);
        Assert.Contains("sound Boss" + world + ".m_asBellow", StandIn.Events);
        Until(() => !Player.s_bBossPoint);
        Assert.True(gui.position == Vector3.zero && banner.position.z == -1085f);
        Assert.Contains("button Right", Driver.DescribeScreen());
        Until(() => SmoothFollow.s_eSTMoveType == SmoothFollow.eSFType.ST_ABSOLUTELYSTOP);
        Assert.Equal(X0 + BossArena.Width * 0.5f, Camera.mainCamera.transform.position.x, 2);
        Assert.Equal(BossArena.Width / 3f, Camera.mainCamera.orthographicSize, 2);
        return boss;
    }

    /// <summary>Puts the hero on the boss's head and jump-attacks it there, then puts him at x, out of its way.</summary>
    static void Stomp(Transform boss, float x)
    {
        Hero.position = boss.position + new Vector3(0, boss.localScale.y * 0.5f + 0.6f, 0);
        Driver.Wait(2);
        Driver.Tap(JumpX, PadY);
        Driver.Tap(ActX, PadY);
        Until(() => State != Player.ePlayerState.JUMPATK, 120);
        Hero.position = new Vector3(x, 0.5f, 0);
    }

    /// <summary>Frees the arena's first weapon at the hero, as its weapon point does; he picks it up.</summary>
    static GameObject Arm()
    {
        GameObject weapon = Get("Weapon1");
        weapon.SetActive(true);
        weapon.GetComponent<Weapon>().WeaponState = Weapon.eWeaponState.WS_STAND;
        weapon.transform.position = Hero.position - new Vector3(0, 0, 0.5f);
        Until(() => State == Player.ePlayerState.CARRY, 60);
        return weapon;
    }

    /// <summary>Throws the weapon the hero carries at the boss from 4.5 units, with a quick swipe right and a little up.</summary>
    static void Throw(Transform boss, GameObject weapon)
    {
        Hero.position = new Vector3(boss.position.x - 4.5f, 0.5f, 0);
        Driver.Wait(2);
        Driver.Swipe(400, 300, 700, 225, 3);
        Until(() => !weapon.activeSelf, 60);
    }

    static void Throw(Transform boss) { Throw(boss, Arm()); }

    /// <summary>Once the boss's slow motion is over, the hero walks into its item; or he is put on it while it lasts, and it ends.</summary>
    static void WalkIntoItem(MonoBehaviour boss, bool inSlowMotion = false)
    {
        if (inSlowMotion)
        {
            Assert.True(Time.timeScale < 1f);
            Hero.position = boss.transform.FindChild("Item").position;
            Driver.Wait(3);
            Assert.True(Time.timeScale == 1f && Time.fixedDeltaTime == GameData.g_fDeltaTime);
        }
        Until(() => Time.timeScale == 1f, 120);
        Hero.position = new Vector3(boss.transform.position.x - 2.5f, 0.5f, 0);
        Driver.Hold(RightX, PadY, 60);
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal(Player.ePlayerState.WIN, State);
    }

    /// <summary>
    /// The boss lies dead (one kill counted) with its item out; the hero walks into the item: Die() gives a
    /// life and the special goods, the boss goes and the hero wins; the score screen follows and saves the goods.
    /// </summary>
    static void EatItemAndWin(MonoBehaviour boss, int world, bool inSlowMotion = false)
    {
        Assert.Equal("ITEM", BossState(boss));
        Assert.True(GameUI.s_nKillCount == 1 && boss.transform.FindChild("Item").gameObject.activeSelf);
        GameUI.s_nLife = 4;
        WalkIntoItem(boss, inSlowMotion);
        Assert.True(GameUI.s_nLife == 5 && GameUI.s_nItemCount == 1 && GameUI.s_bSpeGoods);
        Driver.Wait(130);
        Assert.Equal("ScoreUI", StandIn.LoadedLevel);
        Assert.Equal("True", PlayerPrefs.GetString("SubSpeGoods" + world + "_2"));
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void Boss1_ChargesAndFaintsAtTheWall_StompedWhileFaint_DiesDropsItem_Win()
    {
        Boss1 boss = OpenArena<Boss1>(1);
        Hero.position = new Vector3(X0 + 10f, 0.5f, 0);   // in its way: its charge hurts him and it roars
        Until(() => GameUI.s_nLife == 5 && BossState(boss) == "BELLOW");
        Hero.position = new Vector3(X0 + BossArena.StartX - 2.5f, 0.5f, 0);   // then just past its charge's end
        while (boss.m_nHP > 0)
        {
            Until(() => BossState(boss) == "FAINT");
            Stomp(boss.transform, X0 + BossArena.StartX - 2.5f);
        }
        EatItemAndWin(boss, 1);
    }

    [Fact]
    public void Boss2_ShootsTheHero_ThrownWeaponsKillIt_DropsItem_Win()
    {
        Boss2 boss = OpenArena<Boss2>(2);
        Hero.position = new Vector3(X0 + 4f, 0.5f, 0);
        Until(() => GameUI.s_nLife == 5);   // a shot hits him, past the weapon point: it frees a weapon
        Assert.Contains("sound Boss2.m_asShot", StandIn.Events);
        Assert.Equal(Weapon.eWeaponState.WS_STAND, Get("Weapon1").GetComponent<Weapon>().WeaponState);
        while (boss.m_nHP > 0)
        {
            Until(() => BossState(boss) == "IDLE");
            Throw(boss.transform);
        }
        EatItemAndWin(boss, 2);
    }

    [Fact]
    public void Boss2_ThrownWeapon_NoHarmWhileItShoots_AngryAtOne()
    {
        Boss2 boss = OpenArena<Boss2>(2);
        boss.m_fFrameTimeAttack = 0.5f;   // a longer pose after each shot, to throw into it
        GameObject weapon = Arm();
        Until(() => BossState(boss) == "ATTACK");
        Driver.Wait(30);   // its shot, aimed at the hero far away, is past where he throws from
        StandIn.Events.Clear();
        Throw(boss.transform, weapon);
        Assert.Contains("sound Weapon1.m_asOnWood", StandIn.Events);   // it hit the boss
        Assert.Equal(3, boss.m_nHP);
        boss.m_nHP = 2;
        Until(() => BossState(boss) == "IDLE");
        Throw(boss.transform);
        Assert.True(boss.m_nHP == 1 && boss.m_fAtkSpeed == 12f);   // angry: faster shots
    }

    [Fact]
    public void Boss2_ItemTouched_DieAtFullLife_GivesNoLifeButTheGoods_AndTheWin()
    {
        Boss2 boss = OpenArena<Boss2>(2);
        boss.m_nHP = 1;
        Until(() => BossState(boss) == "IDLE");
        Throw(boss.transform);
        GameUI.s_nLife = 6;
        WalkIntoItem(boss);
        Assert.True(GameUI.s_nLife == 6 && GameUI.s_nItemCount == 0 && GameUI.s_bSpeGoods);
        Assert.True(Get("WinEffect").activeSelf);
    }

    [Fact]
    public void Boss3_VolleysFromAboveHitTheHero_ItsWeaponThrownKillsIt_DropsItem_Win()
    {
        Boss3 boss = OpenArena<Boss3>(3);
        Hero.position = new Vector3(X0 + 12f, 0.5f, 0);   // under the camera, where the volley's middle shot aims
        Until(() => GameUI.s_nLife == 5);
        Hero.position = new Vector3(X0 + 1.5f, 0.5f, 0);   // out of its way to the left end
        while (boss.m_nHP > 0)
        {
            Until(() => BossState(boss) == "IDLE");
            Throw(boss.transform);
        }
        EatItemAndWin(boss, 3, inSlowMotion: true);   // picked up within its second of slow motion
    }

    [Fact]
    public void Boss4_JetsHurtTheHero_StompedWhileResting_DiesDropsItem_Win()
    {
        Boss4 boss = OpenArena<Boss4>(4);
        Hero.position = new Vector3(X0 + 9f, 0.5f, 0);   // over one of its jets
        Until(() => GameUI.s_nLife == 5);
        Hero.position = new Vector3(X0 + 3f, 0.5f, 0);   // left of the jets' row
        while (boss.m_nHP > 0)
        {
            Until(() => BossState(boss) == "REST");
            Stomp(boss.transform, X0 + 3f);
        }
        EatItemAndWin(boss, 4);
    }

    [Fact]
    public void Boss5_JumpsRushesAndSwipesTheHero_DashedWhileCoolingDown_DiesDropsItem_Win()
    {
        Boss5 boss = OpenArena<Boss5>(5);
        Hero.position = new Vector3(X0 + 10f, 0.5f, 0);   // between its walls
        Until(() => GameUI.s_nLife == 5);   // its rush ends in a swipe at him
        while (boss.m_nHP > 0)
        {
            Until(() => BossState(boss) == "COOLDOWN");
            Hero.position = boss.transform.position - new Vector3(1.7f, boss.transform.position.y - 0.5f, 0);
            Driver.Tap(ActX, PadY);   // a dash into it
            Driver.Wait(20);
        }
        EatItemAndWin(boss, 5);
    }
}
