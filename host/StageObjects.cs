using UnityEngine;

namespace Host
{
    /// <summary>
    /// The level objects of a stage, one builder each; the monster and boss builders use some of
    /// them (the weapon point and its weapons, the flower). Objects are unit boxes sized by
    /// localScale, standing on the ground whose top is at y = 0.
    /// </summary>
    public static class LevelObjects
    {
        static int Touch { get { return LayerMask.NameToLayer("Touch"); } }

        /// <summary>
        /// A weapon point 4 units up at x (out of the hero's jump), its weapon zone on the ground
        /// under it and its two weapons, which start dead (WS_DIE) until the point spawns them.
        /// </summary>
        public static WeaponPoint WeaponPoint(Stage stage, float x)
        {
            GameObject go = Make.Obj("WeaponPoint", null, x, 4f);
            go.AddComponent<Renderer>();
            WeaponPoint wp = go.AddComponent<WeaponPoint>();

            // Thin and at ground level: only a landing enters it, after the landing has set the jump attack's flag.
            GameObject zone = Make.Obj("WeaponZone", null, x, -0.25f).Scale(3f, 0.51f);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            wp.m_weaponZone = zone.AddComponent<WeaponZone>();

            wp.m_tfWeapon1 = Weapon(stage, "Weapon1", x).transform;
            wp.m_tfWeapon2 = Weapon(stage, "Weapon2", x).transform;
            return wp;
        }

        /// <summary>
        /// A weapon at its point (x, 4 up), thin on z so that carried (at z 0.7) it no longer meets
        /// the hero; its trigger reaches a throw's step (0.4) past its solid box, so what it flies at
        /// feels it at speed.
        /// </summary>
        static Weapon Weapon(Stage stage, string name, float x)
        {
            GameObject go = Make.Obj(name, null, x, 4f, -0.5f, "tag_Weapon", Touch).Scale(0.7f, 0.7f, 0.2f);
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<BoxCollider>();
            BoxCollider trigger = go.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(2.3f, 1.6f, 1f);
            Weapon w = go.AddComponent<Weapon>();
            w.m_tfAnimatoin = Child("Animation", go.transform);
            w.m_tfTex = Child("Tex", go.transform);
            GameObject effect = Make.Obj("Effect", go.transform);
            effect.AddComponent<ParticleEmitter>();
            w.m_tfEffect = effect.transform;
            Child("Plane", go.transform);
            w.m_tfPlayer = stage.Hero;

            w.m_goWeaponAnimation = OneShot(name + "Broken").gameObject;

            Transform[] down = new Transform[7];
            for (int i = 0; i < 7; i++)
            {
                GameObject d = Make.Obj(name + "DownAni" + (i + 1));
                d.AddComponent<ParticleEmitter>();
                if (i == 2) d.AddComponent<Renderer>();
                down[i] = d.transform;
            }
            w.m_tfDownAni1 = down[0]; w.m_tfDownAni2 = down[1]; w.m_tfDownAni3 = down[2]; w.m_tfDownAni4 = down[3];
            w.m_tfDownAni5 = down[4]; w.m_tfDownAni6 = down[5]; w.m_tfDownAni7 = down[6];
            Make.Fill(w);
            return w;
        }

        /// <summary>
        /// A flower standing at x: its mouth a trigger low enough to jump over and narrow enough that
        /// what it spits out (1.8 to its side) lands clear of it; its body a small solid stub at its
        /// foot that the mouth reaches past on both sides.
        /// </summary>
        public static EdibleFlower Flower(Stage stage, float x)
        {
            GameObject go = Make.Obj("EdibleFlower", null, x, 0.6f, 0, "tag_EdibleFlower", Touch).Scale(1.1f, 1.2f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<Renderer>();
            Child("Animation", go.transform);
            GameObject body = Make.Obj("Body", go.transform, 0, -0.3f, 0, "tag_EFBody").Scale(0.5f, 0.4f);
            body.AddComponent<BoxCollider>();
            return Make.Fill(go.AddComponent<EdibleFlower>(), n => (FlowerFrame * 4, FlowerFrame));
        }

        /// <summary>EdibleFlower's sheets are strips of frames this wide.</summary>
        const int FlowerFrame = 224;

        /// <summary>A child with a renderer.</summary>
        static Transform Child(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = Make.Obj(name, parent, x, y, z);
            go.AddComponent<Renderer>();
            return go.transform;
        }

        /// <summary>A hidden effect that plays its frames once and hides itself.</summary>
        static Transform OneShot(string name, Transform parent = null)
        {
            Transform t = Child(name, parent);
            t.gameObject.AddComponent<FrameAnimation>();
            t.gameObject.SetActive(false);
            return t;
        }

        /// <summary>A solid box with a renderer.</summary>
        static GameObject Solid(string name, Transform parent, float x, float y, float w, float h, string tag)
        {
            GameObject go = Make.Obj(name, parent, x, y, 0, tag).Scale(w, h);
            go.AddComponent<BoxCollider>();
            go.AddComponent<Renderer>();
            return go;
        }

        /// <summary>A box centred at x, y (a bridge piece when given its manager, held in place).</summary>
        public static Box Box(float x, float y = 0.5f, float w = 1f, BrokenBridgeMNG bridge = null)
        {
            GameObject go = Solid("Box", null, x, y, w, 1f, "tag_Box");
            go.layer = Touch;
            Rigidbody rb = go.AddComponent<Rigidbody>();
            if (bridge != null) rb.constraints = RigidbodyConstraints.FreezeAll;
            OneShot("Animation", go.transform);
            Box box = go.AddComponent<Box>();
            box.m_bSection = bridge != null;
            box.m_BBManager = bridge;
            return Make.Fill(box);
        }

        /// <summary>A crush centred at x, y, broken by thrown weapons only.</summary>
        public static Crush Crush(float x, float y = 0.5f, float w = 1f, BrokenBridgeMNG bridge = null)
        {
            GameObject go = Solid("Crush", null, x, y, w, 1f, "tag_Crush");
            go.layer = Touch;
            OneShot("Animation", go.transform);
            Crush crush = go.AddComponent<Crush>();
            crush.m_bSection = bridge != null;
            crush.m_BBManager = bridge;
            return Make.Fill(crush);
        }

        /// <summary>
        /// A rotten plank centred at x, y: its "Plane" (turned to face the camera, so its local back
        /// axis is world up) shakes; its "Animation" crumbles.
        /// </summary>
        public static RottenBar RottenBar(float x, float y, float w, BrokenBridgeMNG bridge = null)
        {
            GameObject go = Solid("RottenBar", null, x, y, w, 0.5f, "tag_Rotten");
            Child("Plane", go.transform).localEulerAngles = new Vector3(90f, 0, 0);
            OneShot("Animation", go.transform);
            RottenBar bar = go.AddComponent<RottenBar>();
            bar.m_bSection = bridge != null;
            bar.m_BBManager = bridge;
            return Make.Fill(bar);
        }

        /// <summary>A pickup's "Plane": it drifts to the hero and shrinks away once the pickup is taken.</summary>
        static void Plane(Transform parent)
        {
            Transform plane = Child("Plane", parent);
            plane.localScale = new Vector3(0.3f, 1f, 0.3f);
            PlaneScaleAndTrace pst = plane.gameObject.AddComponent<PlaneScaleAndTrace>();
            pst.m_bTrace = true;
            pst.enabled = false;
        }

        /// <summary>A row of gold peas at hero height under their bobbing manager.</summary>
        public static GoldPeaManager GoldPeas(float x, int count)
        {
            GameObject group = Make.Obj("GoldPeaManager", null, x, 0.8f);
            for (int i = 0; i < count; i++)
            {
                GameObject pea = Make.Obj("GoldPea" + (i + 1), group.transform, i * 1.2f).Scale(0.5f, 0.5f);
                pea.AddComponent<BoxCollider>().isTrigger = true;
                pea.AddComponent<Renderer>();
                Child("Effect", pea.transform);
                Child("DieEffect", pea.transform);
                Plane(pea.transform);
                Make.Fill(pea.AddComponent<GoldPea>());
            }
            return group.AddComponent<GoldPeaManager>();
        }

        /// <summary>Goods 1-3, or the special goods (id 0), at hero height.</summary>
        public static GradeItem Goods(float x, int id)
        {
            GameObject go = Make.Obj(id == 0 ? "SpecialGoods" : "Goods" + id, null, x, 0.8f).Scale(0.6f, 0.6f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<Renderer>();
            Child("DieEffect1", go.transform);
            Child("DieEffect2", go.transform);
            Plane(go.transform);
            GradeItem item = go.AddComponent<GradeItem>();
            item.m_nID = id;
            return Make.Fill(item);
        }

        /// <summary>A spring pad at x: a low solid base to jump onto, the spring's trigger over it.</summary>
        public static Spring Spring(Stage stage, float x)
        {
            GameObject go = Make.Obj("Spring", null, x, 1f, 0, "tag_Spring").Scale(1.2f, 1f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            Child("SpringAnimation", go.transform);
            Make.Obj("DonwAnimation", go.transform).AddComponent<ParticleEmitter>();
            Make.Obj("Base", go.transform, 0, -0.75f).Scale(1f, 0.5f).AddComponent<BoxCollider>();
            Spring spring = go.AddComponent<Spring>();
            spring.m_player = stage.Player;
            spring.m_fForceX = 3f;
            spring.m_fForceY = 14f;
            return Make.Fill(spring);
        }

        /// <summary>Mud filling a gap in the ground from x0 to x1, its top level with the ground.</summary>
        public static Settle Mud(float x0, float x1)
        {
            GameObject go = Solid("Mud", null, (x0 + x1) * 0.5f, -1f, x1 - x0, 2f, "tag_Mud");
            return go.AddComponent<Settle>();
        }

        /// <summary>
        /// A jet: a plane turned to face the camera (its local back axis is world up), with a solid
        /// body, its tail first among its children, and a trigger that hurts.
        /// </summary>
        static Transform Jet(string name, float x, float y)
        {
            GameObject go = Make.Obj(name, null, x, y).Scale(0.6f, 0.6f, 0.06f);
            go.transform.eulerAngles = new Vector3(90f, 0, 0);
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.useGravity = false;
            go.AddComponent<BoxCollider>();
            go.AddComponent<Renderer>();
            Make.Obj("Tail", go.transform).AddComponent<ParticleEmitter>();
            GameObject hurt = Make.Obj("Hurt", go.transform, 0, 0, 0, "tag_Jet").Scale(1.5f, 1.5f, 1.5f);
            hurt.AddComponent<BoxCollider>().isTrigger = true;
            return go.transform;
        }

        /// <summary>A jet rising from the ground at x up to 5 units, again every 2 s.</summary>
        public static JetZone1 JetZone1(float x)
        {
            GameObject go = Make.Obj("JetZone1", null, x, 0.5f);
            go.AddComponent<Renderer>();
            JetZone1 zone = go.AddComponent<JetZone1>();
            zone.m_tfJet = Jet("Jet1", x, 0.6f);
            zone.m_tfJet.gameObject.AddComponent<Jet1>().m_jetZone = zone;
            zone.m_tfEndAni = OneShot("Jet1End");
            return Make.Fill(zone);
        }

        /// <summary>A jet falling from 6 units up at x onto the ground, again 2 s after it bursts.</summary>
        public static JetZone2 JetZone2(float x)
        {
            GameObject go = Make.Obj("JetZone2", null, x, 3f);
            go.AddComponent<Renderer>();
            JetZone2 zone = go.AddComponent<JetZone2>();
            Transform start = Child("Jet2Start", null, x, 6f);
            start.localScale = new Vector3(1f, 1f, 0.1f);
            FrameAnimation fa = start.gameObject.AddComponent<FrameAnimation>();
            fa.m_bOnce = false;
            fa.m_eALLoop = eAnimationLoop.LOOP_CIRCEL;
            zone.m_tfStartAni = start;
            zone.m_tfJet = Jet("Jet2", x, 6f);
            zone.m_tfJet.gameObject.AddComponent<Jet2>().m_jetZone = zone;
            zone.m_tfEndAni = OneShot("Jet2End");
            return Make.Fill(zone);
        }

        /// <summary>A burst from the ground at x every 2 s that hides itself once its frames have played.</summary>
        public static JetZone3 JetZone3(float x)
        {
            GameObject go = Make.Obj("JetZone3", null, x, 0.5f);
            go.AddComponent<Renderer>();
            JetZone3 zone = go.AddComponent<JetZone3>();
            GameObject jet = Make.Obj("Jet3", null, x, 0.75f, 0, "tag_Jet").Scale(1f, 1.5f);
            jet.AddComponent<BoxCollider>().isTrigger = true;
            jet.AddComponent<Renderer>();
            jet.AddComponent<FrameAnimation>();
            zone.m_tfJet = jet.transform;
            return Make.Fill(zone);
        }

        /// <summary>Lightning strikes (tall, from below the view) around wherever the camera is.</summary>
        public static ElectricalManager Lightning(float x)
        {
            GameObject go = Make.Obj("ElectricalManager", null, x, 0);
            ElectricalManager em = go.AddComponent<ElectricalManager>();
            em.m_tfElectrical = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                em.m_tfElectrical[i] = Child("Electrical" + (i + 1), go.transform);
                em.m_tfElectrical[i].localScale = new Vector3(0.5f, 26f, 1f);
            }
            return Make.Fill(em);
        }

        /// <summary>A bar at height y moving along x between x0 and x1, under its manager.</summary>
        public static MoveBarManager MoveBar(float x0, float x1, float y)
        {
            GameObject go = Make.Obj("MoveBarManager", null, (x0 + x1) * 0.5f, y + 2f);
            go.AddComponent<Renderer>();
            MoveBarManager m = go.AddComponent<MoveBarManager>();
            GameObject barGo = Solid("MoveBar", go.transform, 0, -2f, 2.5f, 0.5f, "tag_Move");
            MoveBar bar = barGo.AddComponent<MoveBar>();
            bar.m_fStartX = x0; bar.m_fEndX = x1;
            bar.m_fStartY = y; bar.m_fEndY = y + 1f;
            bar.m_fSpeedX = 2f; bar.m_fSpeedY = 0;
            m.m_moveBar = new MoveBar[] { bar };
            return m;
        }

        /// <summary>A bar at height y that sinks while loaded and eases back once free.</summary>
        public static GravityBar GravityBar(float x, float y)
        {
            return Solid("GravityBar", null, x, y, 3f, 0.5f, "tag_Gravity").AddComponent<GravityBar>();
        }

        /// <summary>
        /// A seesaw of the given length centred at x, its top level with the ground; its trigger
        /// reaches over what stands on it.
        /// </summary>
        public static SeesawBar Seesaw(float x, float length)
        {
            GameObject go = Solid("SeesawBar", null, x, -0.25f, length, 0.5f, "tag_Seesaw");
            BoxCollider over = go.AddComponent<BoxCollider>();
            over.isTrigger = true;
            over.size = new Vector3(1f, 5f, 1f);
            over.center = new Vector3(0, 2f, 0);
            return go.AddComponent<SeesawBar>();
        }

        /// <summary>A water platform at x, y swinging 2 units either side and waiting a second at each end.</summary>
        public static WaterManager Water(float x, float y)
        {
            WaterManager water = Solid("WaterManager", null, x, y, 2.5f, 0.5f, "tag_Water1").AddComponent<WaterManager>();
            water.m_fSpeedX = 2f;
            water.m_fDisX = 2f;
            return water;
        }

        /// <summary>
        /// The decor at x: the terrain (two tiles tinted by their manager, each counted in view), an
        /// effect, and one of each animation.
        /// </summary>
        public static void Decor(float x)
        {
            TerrainManager tm = Make.Obj("TerrainManager", null, x - 6f, -1f).AddComponent<TerrainManager>();
            tm.m_cTint = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            tm.m_cTarget = new Color(1f, 1f, 1f, 1f);
            tm.enabled = false;
            for (int i = 0; i < 2; i++)
            {
                Transform tile = Make.Obj("Terrain" + (i + 1), tm.transform, i * 1.5f).transform;
                Child("Tex", tile).gameObject.AddComponent<TerrainCount>().s_TMMNG = tm;
            }

            GameObject effect = Make.Obj("EffectManager", null, x - 3f, 3f);
            effect.AddComponent<Renderer>();
            effect.AddComponent<ParticleSystem>();
            effect.AddComponent<EffectManager>();

            FrameAnimation fa = Decor<FrameAnimation>("FrameDecor", x - 1f, 3f);
            fa.m_bOnce = false;
            MoveAnimation ma = Decor<MoveAnimation>("MoveDecor", x + 1f, 3f);
            ma.m_fSpeedX = 1f; ma.m_fSpeedY = 0;
            ma.m_bPingPongX = true; ma.m_fDisX = 1f;
            Decor<RotateAnimation>("RotateDecor", x + 3f, 3f).m_fRotation = 45f;
            GameObjectMove gm = Decor<GameObjectMove>("MoveObjectDecor", x + 4.5f, 3f);
            gm.m_fSpeedX = 0; gm.m_fSpeedY = 1f;    // down first: m_bUp at a positive speed goes down
            gm.m_bPingPongY = true; gm.m_fDisY = 1f;
            ColorAnimation ca = Decor<ColorAnimation>("ColorDecor", x + 6f, 3f);
            ca.m_cTint = new Color(1f, 1f, 1f, 0.2f);
            ca.m_cTarget = new Color(1f, 1f, 1f, 1f);
            ca.m_fRateA = 0.5f;
        }

        /// <summary>Decor whose script runs only in view: a renderer, the script disabled until seen.</summary>
        static T Decor<T>(string name, float x, float y) where T : MonoBehaviour, new()
        {
            Transform t = Child(name, null, x, y);
            T script = t.gameObject.AddComponent<T>();
            script.enabled = false;
            return script;
        }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// One of each level object, left to right: weapons and what they break, a bridge, pickups,
        /// hazards, platforms, then the decor, which keeps still until the hero brings it into view.
        /// </summary>
        static partial void AddStageObjects(Stage stage)
        {
            float x = stage.Reserve(16f);
            LevelObjects.WeaponPoint(stage, x + 4f);
            LevelObjects.Box(x + 10f);
            LevelObjects.Crush(x + 13f);

            // A bridge over a gap: breaking any piece breaks them all; its rotten plank comes back.
            x = stage.Reserve(12f, false);
            stage.Ground(x, x + 3f);
            stage.Ground(x + 7.5f, x + 12f);
            BrokenBridgeMNG bridge = Make.Obj("BrokenBridgeMNG", null, x + 5.25f, 0).AddComponent<BrokenBridgeMNG>();
            bridge.m_BoxSection = new[] { LevelObjects.Box(x + 3.75f, -0.5f, 1.5f, bridge) };
            bridge.m_CrushSection = new[] { LevelObjects.Crush(x + 5.25f, -0.5f, 1.5f, bridge) };
            bridge.m_RottenSection = new[] { LevelObjects.RottenBar(x + 6.75f, -0.25f, 1.5f, bridge) };
            foreach (Component piece in new Component[] { bridge.m_BoxSection[0], bridge.m_CrushSection[0], bridge.m_RottenSection[0] })
                piece.transform.parent = bridge.transform;

            x = stage.Reserve(14f);
            LevelObjects.GoldPeas(x + 2f, 5);
            for (int id = 1; id <= 4; id++) LevelObjects.Goods(x + 8f + id, id % 4);

            x = stage.Reserve(10f);
            LevelObjects.Spring(stage, x + 3f);
            x = stage.Reserve(10f, false);
            stage.Ground(x, x + 10f, 0, "tag_FlowerLand");
            LevelObjects.Flower(stage, x + 5f);

            x = stage.Reserve(10f, false);
            stage.Ground(x, x + 4f);
            LevelObjects.Mud(x + 4f, x + 6f);
            stage.Ground(x + 6f, x + 10f);

            x = stage.Reserve(24f);
            LevelObjects.JetZone1(x + 4f);
            LevelObjects.JetZone2(x + 12f);
            LevelObjects.JetZone3(x + 20f);
            LevelObjects.Lightning(x + 12f);

            x = stage.Reserve(12f);
            LevelObjects.MoveBar(x + 2f, x + 10f, 1.5f);
            x = stage.Reserve(8f);
            LevelObjects.GravityBar(x + 4f, 2f);

            // A seesaw level with the ground, over a gap.
            x = stage.Reserve(8f, false);
            stage.Ground(x, x + 2f);
            LevelObjects.Seesaw(x + 4f, 4f);
            stage.Ground(x + 6f, x + 8f);

            x = stage.Reserve(8f);
            LevelObjects.RottenBar(x + 4f, 1.5f, 2f);
            x = stage.Reserve(10f);
            LevelObjects.Water(x + 5f, 1.5f);

            x = stage.Reserve(20f);
            LevelObjects.Decor(x + 10f);
        }
    }
}
