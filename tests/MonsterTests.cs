using Host;
using UnityEngine;
using Xunit;

/// <summary>Monsters and tips on world 1's first stage, and the rules under them.</summary>
public class MonsterTests : Play
{
    public MonsterTests() { ToMainMenu(); }

    static Monster M(string name) { return Get(name).GetComponent<Monster>(); }
    static void At(float x) { Hero.position = new Vector3(x, 0.6f, 0); }
    static float X(string name) { return Get(name).transform.position.x; }
    /// <summary>Steps frames until the game's state says done, at most the given number.</summary>
    static void Until(System.Func<bool> done, int frames) { for (int i = 0; i < frames && !done(); i++) Driver.Wait(1); }

    // Screen points of the pad's buttons.
    const float RightX = 235, ActX = 725, JumpX = 875, PadY = 545;

    [Fact]
    public void Monsters_SleepPatrolChaseShoot_DashKillsDropsALife_FlowerSwallows_ClownPops()
    {
        StageTests.OpenStage();
        Monster walker = M("Walker"), tracker = M("Tracker");
        float w = X("Walker"), t = X("Tracker"), s = X("Shooter"), c = X("ClownBox");
        Assert.False(walker.enabled || tracker.enabled || M("Shooter").enabled);   // asleep, far from the hero

        At(w + 4f);                   // the walker wakes and walks left into the flower
        Until(() => walker.State == Monster.eMonsterState.EATEN, 300);
        Assert.Equal(Monster.eMonsterState.EATEN, walker.State);

        At(t - 6f);                   // the tracker chases him and hits him with its attack
        Until(() => GameUI.s_nLife < 6, 300);
        Assert.True(Get("AtkZone").activeSelf);
        Assert.Equal(5, GameUI.s_nLife);
        Until(() => State == Player.ePlayerState.STAND || State == Player.ePlayerState.IDLE, 120);
        Driver.Tap(ActX, PadY);       // a dash kills it (1 HP); it drops its item, which restores a life
        Until(() => GameUI.s_nKillCount > 0, 60);
        Assert.Equal(1, GameUI.s_nKillCount);
        Driver.Hold(RightX, PadY, 150);
        Assert.False(tracker.gameObject.activeSelf);
        Assert.Equal(6, GameUI.s_nLife);
        Assert.Equal(1, GameUI.s_nItemCount);

        Transform burst = Get("Bullet").transform.parent;   // the shooter's bullets burst on the wall before him
        Until(() => burst.position.x != 0, 300);
        Assert.Equal(s - 5.8f, burst.position.x, 1);
        At(s - 5f);                   // past the wall they hit him
        Until(() => GameUI.s_nLife < 6, 300);
        Assert.Equal(5, GameUI.s_nLife);

        Until(() => State == Player.ePlayerState.STAND || State == Player.ePlayerState.IDLE, 120);
        At(c - 1.4f);                 // beside the clown box: it pops and hits him
        Until(() => GameUI.s_nLife < 5, 200);
        Assert.Contains("sound ClownBox.m_asSpring", StandIn.Events);
        Assert.Equal(4, GameUI.s_nLife);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void Tips_SignGrowsNear_ArrowOnTheWeaponTillCarried_GloveSlides_SpiderDrops()
    {
        StageTests.OpenStage();
        Transform sign = Get("TeacherPad").transform, tip = sign.FindChild("Tip"), arrow = sign.FindChild("AniTip");
        sign.GetComponent<Teacher>().m_bChange = true;   // its board changes picture as it turns edge-on
        Assert.False(Get("TeacherTouch").activeSelf);     // the touch mode's sign hides while the pad is on
        float small = tip.localScale.x;
        At(X("WeaponPoint") - 0.5f);  // by the sign and the weapon point
        Driver.Wait(60);
        Assert.True(tip.localScale.x > 100 * small);
        Assert.True(arrow.gameObject.activeSelf);
        Assert.Equal(Get("Weapon1").transform.position.x, arrow.position.x);
        Driver.Wait(60);              // half a turn: the other picture
        Assert.Equal("m_texTip2", tip.GetComponent<Renderer>().material.mainTexture.name);
        Driver.Tap(JumpX, PadY);      // a jump attack frees the weapon; it falls on him and he carries it
        Driver.Wait(12);
        Driver.Tap(ActX, PadY);
        Driver.Wait(120);
        Assert.True(Player.s_bWeapon);
        Assert.False(arrow.gameObject.activeSelf);

        Transform glove = Get("Glove").transform, spider = Get("Spider").transform;
        float t = X("Tracker");
        At(t - 8f);                   // in the glove's zone, under the spider
        Driver.Wait(40);
        Assert.InRange(glove.position.x, t - 7f, t);      // from him toward the tracker
        Driver.Wait(40);
        Assert.True(spider.position.y < 5f);
        Driver.Wait(60);              // arrived: it waits at the point while he stays
        float point = Get("Point").transform.position.x;
        Assert.InRange(glove.position.x, point - 0.1f, point + 0.1f);
        At(t - 11f);                  // out of the zone: parked; back in, it slides again from him
        Driver.Wait(5);
        Assert.Equal(100f, glove.position.z);
        At(t - 8f);
        Driver.Wait(10);
        Assert.InRange(glove.position.x, t - 8f, t - 6f);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void Monster_KilledByAThrow_ItsItemsLifeCappedAtSix()
    {
        StageTests.OpenStage();
        Monster m = M("Tracker");
        m.m_nAddLife = 2;
        At(X("WeaponPoint") - 0.5f);  // fetch the weapon: a jump attack frees it
        Driver.Wait(60);
        Driver.Tap(JumpX, PadY);
        Driver.Wait(12);
        Driver.Tap(ActX, PadY);
        Until(() => Player.s_bWeapon, 200);
        At(m.transform.position.x - 6f);
        Driver.Wait(30);
        Driver.Swipe(300, 300, 700, 280, 4);   // thrown at it: its one HP off
        Until(() => GameUI.s_nKillCount > 0, 60);
        GameUI.s_nLife = 5;
        Until(() => m.State == Monster.eMonsterState.ITEM && m.rigidbody.velocity.y < 0, 120);   // knocked over the low wall
        Until(() => m.rigidbody.velocity.y == 0, 60);                                            // its item lands
        float landed = m.transform.position.x;
        Driver.Wait(60);
        Assert.InRange(m.transform.position.x, landed, landed + 1.5f);   // friction: it comes to rest
        At(m.transform.position.x - 1.5f);
        Driver.Hold(RightX, PadY, 30);
        Assert.Equal(1, GameUI.s_nKillCount);
        Assert.False(m.gameObject.activeSelf);
        Assert.Equal(6, GameUI.s_nLife);   // 5 + 2, capped
        Assert.Equal(1, GameUI.s_nItemCount);
    }
}
