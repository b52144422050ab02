using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The monsters and tips of a slot-1 stage, one builder each. Monsters are unit boxes standing on
    /// the ground (top at y = 0) or hanging in the air; they face left as built.
    /// </summary>
    public static class MonsterParts
    {
        static int Touch { get { return LayerMask.NameToLayer("Touch"); } }

        /// <summary>Monster's sheets are strips of frames this wide (its m_nSingleFrameWidth).</summary>
        const int Frame = 100;

        /// <summary>
        /// A monster at x (feet on the ground, or at height y when flying) patrolling from x0 to x1:
        /// body, art, the item it drops (a trigger reaching past the body so the hero can touch it)
        /// and the smoke of the drop.
        /// </summary>
        public static Monster Monster(Stage stage, string name, float x, float x0, float x1, float y = 0.5f, bool fly = false)
        {
            GameObject go = Make.Obj(name, null, x, y, 0, "tag_Monster", Touch);
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.useGravity = !fly;
            go.AddComponent<BoxCollider>();
            go.AddComponent<Renderer>();
            Make.Obj("Animation", go.transform).AddComponent<Renderer>();
            GameObject item = Make.Obj("Item", go.transform, 0, 0, 0, "tag_Item");
            BoxCollider trigger = item.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(1.6f, 1.6f, 1f);
            Make.Obj("DieSmoke", go.transform).AddComponent<ParticleEmitter>();

            Monster m = go.AddComponent<Monster>();
            m.m_tfPlayer = stage.Hero;
            m.m_fStartX = x0;
            m.m_fEndX = x1;
            m.m_bFly = fly;
            m.m_nSingleFrameWidth = Frame;
            m.m_texItem = Make.Tex("m_texItem", 64, 64);   // the item's size: 64 px a unit
            Make.Fill(m, n => (Frame * 4, Frame));
            return m;
        }

        /// <summary>The zone in front of a monster (a trigger hurting the hero) that its attack shows.</summary>
        public static void AtkZone(Monster m)
        {
            GameObject zone = Make.Obj("AtkZone", m.transform, -0.9f, 0, 0, "tag_Shield");
            zone.AddComponent<BoxCollider>().isTrigger = true;
        }

        /// <summary>
        /// The monster's bullet, hidden, in a container of its own with its burst. Its trigger reaches
        /// past its solid box, so the hero feels it before the box meets him.
        /// </summary>
        public static MonsterBullet Bullet(Stage stage, Monster m)
        {
            Transform holder = Make.Obj(m.name + "Bullets").transform;
            Make.Obj("DieEffect", holder).AddComponent<ParticleEmitter>();
            GameObject go = Make.Obj("Bullet", holder, 0, 0, 0, "tag_MonsterBullet").Scale(0.4f, 0.4f);
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<BoxCollider>();
            BoxCollider trigger = go.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(1.5f, 1.5f, 1f);
            go.AddComponent<Renderer>();
            Make.Obj("Tail", go.transform).AddComponent<ParticleEmitter>();
            MonsterBullet b = go.AddComponent<MonsterBullet>();
            b.m_player = stage.Player;
            b.m_fSpeed = 4f;
            Make.Fill(b);
            go.SetActive(false);
            m.m_bHasBullet = true;
            m.m_tfBullet = go.transform;
            return b;
        }

        /// <summary>
        /// A clown box at x: a solid box the hero can stand on, a trigger around it, and its attack
        /// over it (a one-shot clown that hides itself, reaching past the box's sides, hurting the hero while it shows).
        /// </summary>
        public static ClownBox ClownBox(float x)
        {
            GameObject go = Make.Obj("ClownBox", null, x, 0.5f, 0, "tag_ClownBox");
            go.AddComponent<BoxCollider>();
            BoxCollider zone = go.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(2f, 3f, 1f);
            go.AddComponent<Renderer>();
            ClownBox box = go.AddComponent<ClownBox>();
            GameObject atk = Make.Obj("ClownBoxAtk", go.transform, 0, 1f);
            atk.AddComponent<ClownBoxAtk>();
            GameObject clown = Make.Obj("Clown", atk.transform, 0, -0.1f, 0, "tag_Shield").Scale(2.4f, 1f);
            clown.AddComponent<BoxCollider>().isTrigger = true;
            clown.AddComponent<Renderer>();
            clown.AddComponent<FrameAnimation>();
            box.m_tfClownAtk = atk.transform;
            Make.Fill(box);
            return box;
        }

        /// <summary>
        /// A tip sign at (x, y) shown in one control mode: its board grows and turns while the hero is
        /// near; its arrow follows the tracked object (shown as the script decides for its tag).
        /// </summary>
        public static Teacher Teacher(Stage stage, string name, float x, float y, bool pad, Transform track)
        {
            GameObject go = Make.Obj(name, null, x, y);
            go.AddComponent<Renderer>();
            Make.Obj("AniTip", go.transform).AddComponent<Renderer>();
            Make.Obj("Tip", go.transform).AddComponent<Renderer>();
            GameObject zone = Make.Obj("TouchZone", go.transform, 0, 0).Scale(8f, 6f);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            zone.AddComponent<AniTipTrack>();
            Teacher t = go.AddComponent<Teacher>();
            t.m_bVirtualDPad = pad;
            t.m_bTouch = !pad;
            t.m_bAniTip = true;
            t.m_bAniTipTrack = true;
            t.m_bRotate = true;
            t.m_tfTrack = track;
            t.m_tfPlayer = stage.Hero;
            Make.Fill(t, n => (200, 100));
            return t;
        }

        /// <summary>A hint zone from x0 to x1: while the hero is in it a glove slides from him to the point at the target.</summary>
        public static TeacherZone TeacherZone(float x0, float x1, Transform target)
        {
            GameObject go = Make.Obj("TeacherZone", null, (x0 + x1) * 0.5f, 1.5f).Scale(x1 - x0, 3f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            GameObject glove = Make.Obj("Glove", go.transform);
            glove.AddComponent<Renderer>();
            glove.transform.position = new Vector3(0, 0, 100f);   // parked out of view, as the script parks it
            Make.Obj("Point", null, target.position.x, target.position.y).transform.parent = go.transform;
            TeacherZone z = go.AddComponent<TeacherZone>();
            z.m_bVirtualDPad = z.m_bTouch = true;
            z.m_tfTip = target;
            return z;
        }

        /// <summary>A spider hanging at (x, y) that drops on its web, and climbs back, once seen.</summary>
        public static SpiderAnimation Spider(float x, float y)
        {
            GameObject go = Make.Obj("Spider", null, x, y).Scale(0.6f, 0.6f);
            go.transform.eulerAngles = new Vector3(90f, 0, 0);   // its forward points down the screen
            go.AddComponent<Renderer>();
            GameObject web = Make.Obj("Cobweb", null, x, y, 0.1f);
            web.AddComponent<Renderer>();
            SpiderAnimation s = go.AddComponent<SpiderAnimation>();
            s.m_tfCobweb = web.transform;
            s.m_fDis = 3f;
            s.m_bBack = true;
            return s;
        }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Tip signs at the weapon point, tracking its first weapon; then a walker patrolling into a
        /// flower, a tracker behind a glove hint (a spider over it), a shooter behind a low wall its
        /// bullets burst on, a flyer, a clown box, and room after them.
        /// </summary>
        static partial void AddMonsters(Stage stage)
        {
            WeaponPoint wp = StandIn.Objects.Select(go => go.GetComponent<WeaponPoint>()).FirstOrDefault(w => w != null);
            if (wp != null)
            {
                float wx = wp.transform.position.x;
                MonsterParts.Teacher(stage, "TeacherPad", wx - 2f, 2.5f, true, wp.m_tfWeapon1);
                MonsterParts.Teacher(stage, "TeacherTouch", wx - 2f, 2.5f, false, wp.m_tfWeapon1);
            }

            float x = stage.Reserve(14f);
            LevelObjects.Flower(stage, x + 2f);
            MonsterParts.Monster(stage, "Walker", x + 8f, x, x + 12f);

            x = stage.Reserve(14f);
            Monster tracker = MonsterParts.Monster(stage, "Tracker", x + 9f, x + 6f, x + 12f);
            tracker.m_fTrackDis = 4f;
            MonsterParts.AtkZone(tracker);
            MonsterParts.TeacherZone(x, x + 4f, tracker.transform);
            MonsterParts.Spider(x + 4f, 5f);

            x = stage.Reserve(14f);
            stage.Ground(x + 1f, x + 2f, 0.6f);
            Monster shooter = MonsterParts.Monster(stage, "Shooter", x + 8f, x + 5f, x + 11f);
            MonsterParts.Bullet(stage, shooter);

            x = stage.Reserve(12f);
            MonsterParts.Monster(stage, "Flyer", x + 6f, x + 2f, x + 10f, 2.2f, true);

            x = stage.Reserve(8f);
            MonsterParts.ClownBox(x + 4f);
            stage.Reserve(8f);
        }
    }
}
