using System;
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

            wp.m_tfWeapon1 = Weapon(stage, "Weapon1").transform;
            wp.m_tfWeapon2 = Weapon(stage, "Weapon2").transform;
            return wp;
        }

        /// <summary>
        /// A weapon, thin on z so that carried (at z 0.7) it no longer meets the hero; its trigger
        /// reaches a throw's step (0.4) past its solid box, so what it flies at feels it at speed.
        /// </summary>
        public static Weapon Weapon(Stage stage, string name)
        {
            GameObject go = Make.Obj(name, null, 0, 0, -0.5f, "tag_Weapon", Touch).Scale(0.7f, 0.7f, 0.2f);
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

            GameObject broken = Make.Obj(name + "Broken");
            broken.AddComponent<Renderer>();
            broken.AddComponent<FrameAnimation>();
            broken.SetActive(false);
            w.m_goWeaponAnimation = broken;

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
        /// A flower standing at x: its mouth a 2x2 trigger, its body a small solid stub at its foot
        /// that the mouth reaches past on both sides.
        /// </summary>
        public static EdibleFlower Flower(Stage stage, float x)
        {
            GameObject go = Make.Obj("EdibleFlower", null, x, 1f, 0, "tag_EdibleFlower").Scale(2f, 2f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<Renderer>();
            Child("Animation", go.transform);
            GameObject body = Make.Obj("Body", go.transform, 0, -0.3f, 0, "tag_EFBody").Scale(0.4f, 0.4f);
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
    }

    public static partial class Scenes
    {
        static partial void AddStageObjects(Stage stage)
        {
            float x = stage.Reserve(10f);
            LevelObjects.WeaponPoint(stage, x + 4f);
            x = stage.Reserve(10f);
            LevelObjects.Flower(stage, x + 6f);
        }
    }
}
