using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddBossArena(Stage stage, int world) { BossArena.Build(stage, world); }
    }

    /// <summary>
    /// World M's boss arena (slot-2 stages): a span of ground closed by a wall on the right, the boss
    /// point near its left end (with its boss zone, where the camera settles, and its hidden wall),
    /// Boss M on the right with its children, effects, bullets and banner, and the weapon point
    /// where a boss hurt by thrown weapons needs one. The boss carries the stage's goal (Victory).
    /// </summary>
    public static class BossArena
    {
        /// <summary>The arena's width; the camera settles over it zoomed out to a third of it (orthographic size 8).</summary>
        public const float Width = 24f;
        /// <summary>From the arena's left end: the boss point, the boss's range (m_fStart, m_fEnd), where it starts at the right end.</summary>
        public const float PointX = 2f, StartX = 6f, EndX = 21f;
        const float GuiX = -1000f;

        /// <summary>Frame sizes (width, height) of each boss's sheets, by field name; every sheet holds four frames but the item.</summary>
        static readonly Dictionary<string, (int, int)>[] Frames =
        {
            Sizes(("Bellow", 120, 143), ("Idle", 140, 137), ("Attack", 132, 116), ("Hurt", 113, 136), ("Faint", 113, 108), ("Item", 103, 67)),
            Sizes(("Bellow", 130, 140), ("Idle", 120, 136), ("Attack", 128, 138), ("Hurt", 126, 134), ("Item", 90, 80)),
            Sizes(("Bellow", 129, 147), ("Idle", 125, 146), ("Move", 125, 147), ("Attack", 125, 148), ("Hurt", 138, 147), ("Item", 77, 130)),
            Sizes(("Bellow", 135, 153), ("Idle", 131, 140), ("Move", 136, 150), ("Attack", 136, 142), ("Hurt", 142, 141), ("Item", 107, 100)),
            Sizes(("Bellow", 120, 144), ("Idle", 108, 138), ("Rush", 110, 135), ("Attack", 112, 136), ("CoolDown", 112, 136), ("Hurt", 136, 143), ("Item", 141, 80)),
        };

        static Dictionary<string, (int, int)> Sizes(params (string, int, int)[] f)
        {
            Dictionary<string, (int, int)> d = new Dictionary<string, (int, int)>();
            foreach (var (n, w, h) in f) d["m_tex" + n] = (n == "Item" ? w : w * 4, h);
            return d;
        }

        public static void Build(Stage stage, int world)
        {
            stage.Goal = false;
            // Ground and wall reach back in z past where a dead boss's box lies (its Die() shifts it to z 0.9);
            // Boss5 lands only on its magic rock.
            float x0 = stage.Reserve(Width, false);
            Stage.Checkpoint("Checkpoint", x0 + 1f);
            stage.Ground(x0, x0 + Width, 0f, world == 5 ? "tag_MagicRock" : "tag_Land").Scale(Width, 2f, 3f);
            Make.Obj("ArenaWall", null, x0 + Width + 0.5f, 6f).Scale(1f, 14f, 3f).AddComponent<BoxCollider>();

            // The HUD goes under a root at the origin: the boss point pushes that root out of the GUI
            // camera's reach and the boss puts it back at (0,0,0).
            Transform gui = Make.Obj("GUI").transform;
            stage.Hud.parent = gui;

            GameObject zone = Make.Obj("BossZone", null, x0 + Width * 0.5f, 5.5f).Scale(Width, 1f);
            // The hidden wall stands just past the boss point, so the hero cannot pass it without entering; entering removes it.
            GameObject wall = Make.Obj("HiddenWall", null, x0 + PointX + 0.75f, 2f).Scale(0.5f, 4f);
            wall.AddComponent<BoxCollider>();
            GameObject pointGo = Make.Obj("BossPoint", null, x0 + PointX, 1.5f).Scale(1f, 3f);
            pointGo.AddComponent<BoxCollider>().isTrigger = true;
            BossPoint point = pointGo.AddComponent<BossPoint>();
            point.m_tfBossZone = zone.transform;
            point.m_tfHiddenWall = wall.transform;
            point.m_tfGUI = gui;

            Transform boss = Boss(stage, world, x0, gui);
            stage.Follow.m_tfBoss = boss;
        }

        /// <summary>Boss N standing on the ground with the children its Awake looks up, and its script wired.</summary>
        static Transform Boss(Stage stage, int n, float x0, Transform gui)
        {
            var idle = Frames[n - 1]["m_texIdle"];
            float w = idle.Item1 / 64f, h = idle.Item2 / 64f;
            GameObject go = Make.Obj("Boss" + n, null, x0 + EndX, h * 0.5f, 0, "tag_Boss" + n, LayerMask.NameToLayer("Touch")).Scale(w, h);
            // Heavy, so the pushes its script gives it (faint, death) move it little.
            go.AddComponent<Rigidbody>().mass = 1000f;
            // Its box reaches from z -0.5 (where thrown weapons fly) to 0.28: once its death shifts the box back
            // (center z 0.9), it clears the hero's depth (-0.5 to 0.5) and he walks into the item.
            BoxCollider body = go.AddComponent<BoxCollider>();
            body.center = new Vector3(0, 0, -0.11f);
            body.size = new Vector3(1f, 1f, 0.78f);
            Transform t = go.transform;

            Make.Obj("Animation", t, 0, 0, -0.01f).AddComponent<Renderer>().material.SetColor("_EmisColor", Color.white);
            Trigger("Item", t, "tag_BossItem" + n, 1f, 1f);
            GameObject victory = Trigger("Victory", t, "tag_Victory", 1f, 1f);
            GameObject win = Make.Obj("WinEffect", victory.transform, 0, 1f);
            win.AddComponent<TextMesh>().text = "WIN";
            victory.AddComponent<Victory>().m_tfEffect = win.transform;
            if (n != 2) Make.Obj("Tail", t).AddComponent<ParticleEmitter>();   // Boss2 has none; its bullets do

            Transform smoke = Make.Obj("ItemDropSmoke" + n).transform;
            smoke.gameObject.AddComponent<ParticleEmitter>();
            GameObject banner = Make.Obj("Banner" + n, null, GuiX, 1.5f, -1085f).Scale(10f, 2f);
            banner.AddComponent<Renderer>();
            float start = x0 + StartX, end = x0 + EndX;
            Func<string, (int, int)?> size = f => Frames[n - 1].TryGetValue(f, out var s) ? s : ((int, int)?)null;

            switch (n)
            {
                case 1:
                    Shield<BossAtk1>(t);
                    GameObject shadow = Make.Obj("Shadow", t);
                    shadow.AddComponent<ParticleSystem>();
                    shadow.AddComponent<Renderer>();
                    Boss1 b1 = go.AddComponent<Boss1>();
                    b1.m_tfPlayer = stage.Hero; b1.m_tfItemDropSmoke = smoke; b1.m_tfBanner = banner.transform; b1.m_tfGUI = gui;
                    b1.m_fStart = start; b1.m_fEnd = end;
                    GameObject faint = Make.Obj("FaintAnimation");
                    faint.AddComponent<Renderer>();
                    b1.m_tfFaintAnimation = faint.transform;
                    Make.Fill(b1, size);
                    break;
                case 2:
                    Shield<BossAtk2>(t);
                    WeaponPoint wp2 = Point(stage, x0);
                    Boss2 b2 = go.AddComponent<Boss2>();
                    b2.m_tfPlayer = stage.Hero; b2.m_tfItemDropSmoke = smoke; b2.m_tfBanner = banner.transform; b2.m_tfGUI = gui;
                    b2.m_goBullet = Bullets<BossBullet2>(n, 3, (b, i) =>
                    {
                        b.m_tfPlayer = stage.Hero; b.m_tfWeaponPoint = wp2.transform; b.m_tfWeapon = wp2.m_tfWeapon1;
                        Make.Obj("Tail", b.transform).AddComponent<ParticleEmitter>();
                    });
                    Make.Fill(b2, size);
                    break;
                case 3:
                    Shield<BossAtk3>(t);
                    WeaponPoint wp3 = Point(stage, x0);
                    Boss3 b3 = go.AddComponent<Boss3>();
                    b3.m_tfPlayer = stage.Hero; b3.m_tfItemDropSmoke = smoke; b3.m_tfBanner = banner.transform; b3.m_tfGUI = gui;
                    b3.m_fStart = start; b3.m_fEnd = end;
                    b3.m_tfWeapon = wp3.m_tfWeapon1;   // the one weapon that hurts it; its bullets drop it too (AsWeapon)
                    b3.m_goBullet = Bullets<BossBullet3>(n, 3, (b, i) =>
                    {
                        b.m_tfPlayer = stage.Hero; b.m_tfWeapon = wp3.m_tfWeapon1;
                        GameObject fx = Make.Obj("Boss3BulletSmoke" + i);
                        fx.AddComponent<Renderer>();
                        fx.AddComponent<FrameAnimation>();
                        b.m_tfAnimation = fx.transform;
                    });
                    Make.Fill(b3, size);
                    break;
                case 4:
                    Shield<BossAtk4>(t);
                    Boss4 b4 = go.AddComponent<Boss4>();
                    b4.m_tfPlayer = stage.Hero; b4.m_tfItemDropSmoke = smoke; b4.m_tfBanner = banner.transform; b4.m_tfGUI = gui;
                    b4.m_fStart = start; b4.m_fEnd = end;
                    b4.m_tfBullet = Jets(start, end);
                    Make.Fill(b4, size);
                    break;
                case 5:
                    // The swipe in front of it (it faces left until it turns), reaching the hero its rush stops short of.
                    GameObject atk = Trigger("Attack", t, "tag_Shield", 1.3f, 0.9f);
                    atk.transform.localPosition = new Vector3(-1f, 0, 0);
                    atk.AddComponent<BossAtk5>();
                    atk.AddComponent<Renderer>();
                    atk.AddComponent<FrameAnimation>();
                    Make.Obj("JumpDown", t).AddComponent<ParticleEmitter>();
                    foreach (string s in new[] { "JumpShadow", "RushShadow" })
                    {
                        GameObject sh = Make.Obj(s, t);
                        sh.AddComponent<ParticleSystem>();
                        sh.AddComponent<Renderer>();
                    }
                    Boss5 b5 = go.AddComponent<Boss5>();
                    b5.m_tfPlayer = stage.Hero; b5.m_tfItemDropSmoke = smoke; b5.m_tfBanner = banner.transform; b5.m_tfGUI = gui;
                    b5.m_tfBossWallLeft = BossWall("BossWallLeft", x0 + StartX - 2f);
                    b5.m_tfBossWallRight = BossWall("BossWallRight", x0 + EndX + 2f);
                    Make.Fill(b5, size);
                    break;
            }
            return t;
        }

        /// <summary>
        /// The weapon point on the hero's side of the arena. It also gets a trigger of its own, from the
        /// ground up to the point (4 up), which the boss's bullets (BossBullet2) fly into to free its parked weapon.
        /// </summary>
        static WeaponPoint Point(Stage stage, float x0)
        {
            WeaponPoint wp = LevelObjects.WeaponPoint(stage, x0 + StartX);
            BoxCollider box = wp.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0, -1.75f, 0);
            box.size = new Vector3(1f, 4.5f, 1f);
            return wp;
        }

        /// <summary>
        /// A boss's bullets, hidden, in a container outside the boss that holds their "DieEffect":
        /// each a rigidbody without gravity with a solid box and a wider trigger (so it meets the hero
        /// before it bumps into him) and a renderer; tagged tag_BossBullet{N}.
        /// </summary>
        static GameObject[] Bullets<T>(int n, int count, Action<T, int> wire) where T : MonoBehaviour, new()
        {
            Transform box = Make.Obj("Boss" + n + "Bullets").transform;
            Make.Obj("DieEffect", box).AddComponent<ParticleEmitter>().emit = false;
            GameObject[] bullets = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                GameObject go = Make.Obj("Boss" + n + "Bullet" + i, box, 0, 0, 0, "tag_BossBullet" + n).Scale(0.5f, 0.5f);
                go.AddComponent<Rigidbody>().useGravity = false;
                go.AddComponent<BoxCollider>();
                BoxCollider trigger = go.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.size = new Vector3(1.6f, 1.6f, 1f);
                go.AddComponent<Renderer>();
                T b = go.AddComponent<T>();
                wire(b, i);
                Make.Fill(b);
                go.SetActive(false);
                bullets[i] = go;
            }
            return bullets;
        }

        /// <summary>A trigger child covering the given share of its parent.</summary>
        static GameObject Trigger(string name, Transform parent, string tag, float w, float h)
        {
            GameObject go = Make.Obj(name, parent, 0, 0, 0, tag).Scale(w, h);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go;
        }

        /// <summary>The boss's "Shield": a trigger a little wider than its body that hurts the hero (tag_Shield).</summary>
        static void Shield<T>(Transform boss) where T : MonoBehaviour, new()
        {
            Make.Fill(Trigger("Shield", boss, "tag_Shield", 1.3f, 0.9f).AddComponent<T>());
        }

        /// <summary>Boss5's walls: triggers at the ends of its rush (tag_BossWall).</summary>
        static Transform BossWall(string name, float x)
        {
            GameObject go = Make.Obj(name, null, x, 2f, 0, "tag_BossWall").Scale(0.5f, 4f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.transform;
        }

        /// <summary>Boss4's BossBullet4 and its row of jets along the boss's range: tag_Jet triggers that play once and hide.</summary>
        static Transform Jets(float start, float end)
        {
            const int count = 6;
            GameObject row = Make.Obj("BossBullet4");
            BossBullet4 bb = row.AddComponent<BossBullet4>();
            bb.m_tfJet = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                GameObject jet = Make.Obj("Jet" + i, row.transform, start + (end - start) * i / (count - 1), 1.5f, 0, "tag_Jet").Scale(1f, 3f);
                jet.AddComponent<BoxCollider>().isTrigger = true;
                jet.AddComponent<Renderer>();
                jet.AddComponent<FrameAnimation>();
                bb.m_tfJet[i] = jet.transform;
            }
            Make.Fill(bb);
            return row.transform;
        }
    }
}
