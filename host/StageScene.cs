using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What the builders of a stage's level objects, monsters and boss arena need. The stage is laid
    /// out left to right along x on ground whose top is at y = 0: the start (hero, checkpoint, a
    /// camera zone) from x = -6, then the spans the builders reserve, then a zone pinning the camera
    /// on x and the goal. Left of the start there is no ground: walking off it falls to the death line.
    /// </summary>
    public class Stage
    {
        public Transform Hero;
        public Player Player;
        public Camera Camera;
        public SmoothFollow Follow;
        /// <summary>The HUD root (GameUI), which pause deactivates.</summary>
        public Transform Hud;
        /// <summary>Where the next reserved span starts.</summary>
        public float NextX = StartEnd;
        /// <summary>Whether the stage ends in a plain goal; a boss arena clears it (the boss carries its own).</summary>
        public bool Goal = true;

        public const float StartEnd = 24f;

        /// <summary>Reserves the next span of the given width, with ground under it unless told otherwise; returns its left x.</summary>
        public float Reserve(float width, bool ground = true)
        {
            float x = NextX;
            if (ground) Ground(x, x + width);
            NextX += width;
            return x;
        }

        /// <summary>A checkpoint: a trigger the hero passing it takes as his respawn point.</summary>
        public static void Checkpoint(string name, float x)
        {
            Make.Obj(name, null, x, 0.6f, 0, "tag_Point").Scale(1, 2).AddComponent<BoxCollider>().isTrigger = true;
        }

        /// <summary>A solid ground box from x0 to x1 whose top is at the given y.</summary>
        public GameObject Ground(float x0, float x1, float top = 0f, string tag = "tag_Land")
        {
            GameObject go = Make.Obj("Ground", null, (x0 + x1) * 0.5f, top - 1f, 0, tag).Scale(x1 - x0, 2f);
            go.AddComponent<BoxCollider>();
            go.AddComponent<Renderer>();
            return go;
        }
    }

    public static partial class Scenes
    {
        /// <summary>One of each level object (slot-1 stages).</summary>
        static partial void AddStageObjects(Stage stage);
        /// <summary>The monsters (slot-1 stages).</summary>
        static partial void AddMonsters(Stage stage);
        /// <summary>World's boss arena (slot-2 stages).</summary>
        static partial void AddBossArena(Stage stage, int world);

        static partial void BuildStage(string name, ref bool built)
        {
            Match m = Regex.Match(name, @"^Level(\d+)_(\d+)UI$");
            if (!m.Success || GameData.g_sldSub == null) return;
            int world = int.Parse(m.Groups[1].Value), slot = int.Parse(m.Groups[2].Value);
            if (world < 1 || world > GameData.g_sldSub.Length || slot >= GameData.g_sldSub[world - 1].Length) return;
            CSubLevelData sub = GameData.g_sldSub[world - 1][slot];
            if (sub.m_bCG || sub.m_bEndCG) return;
            built = true;

            Stage stage = new Stage();
            stage.Ground(-6f, Stage.StartEnd);
            StageParts.Hud(stage);
            StageParts.Hero(stage);

            Stage.Checkpoint("StartPoint", 0);

            GameObject zone = Make.Obj("CameraZone", null, 13f, 2f).Scale(18f, 6f);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            zone.AddComponent<CameraControl>().m_bZoom = true;

            if (slot == 1) { AddStageObjects(stage); Stage.Checkpoint("Checkpoint", stage.NextX - 1f); AddMonsters(stage); }
            else if (slot == 2) AddBossArena(stage, world);

            float end = stage.Reserve(12f);
            GameObject pin = Make.Obj("CameraPinZone", null, end + 3f, 2f).Scale(4f, 6f);   // pins the camera on x
            pin.AddComponent<BoxCollider>().isTrigger = true;
            pin.AddComponent<CameraControl>().m_bX = true;
            if (stage.Goal)
            {
                GameObject goal = Make.Obj("Goal", null, end + 8f, 1.5f, 0, "tag_Victory").Scale(1, 3);
                goal.AddComponent<BoxCollider>().isTrigger = true;
                GameObject win = Make.Obj("WinEffect", goal.transform, 0, 0.5f);
                win.AddComponent<TextMesh>().text = "WIN";
                goal.AddComponent<Victory>().m_tfEffect = win.transform;
            }

            GameObject death = Make.Obj("DeathLine", null, (stage.NextX - 60f) * 0.5f, -12f, 0, "tag_DeathLine").Scale(stage.NextX + 60f, 2f);
            death.AddComponent<BoxCollider>().isTrigger = true;
            death.AddComponent<DeathLine>();
        }

        /// <summary>Whether a camera of the scene sees the object: in its view on x and y, and ahead of it within Unity's far plane (1000).</summary>
        public static bool Seen(Transform t)
        {
            foreach (GameObject go in StandIn.Objects)
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam == null || !go.activeInHierarchy) continue;
                Vector3 d = t.position - cam.transform.position, s = t.localScale;
                float hh = cam.orthographicSize, hw = hh * Screen.width / Screen.height;
                if (Math.Abs(d.x) < hw + Math.Abs(s.x) * 0.5f && Math.Abs(d.y) < hh + Math.Abs(s.y) * 0.5f && d.z > 0 && d.z < 1000f) return true;
            }
            return false;
        }

        /// <summary>Each active GUI button of the scene's button managers that a camera sees, with its screen rect, and its graphic's material when named.</summary>
        static partial void ListButtons(List<string> into)
        {
            foreach (GameObject go in StandIn.Objects)
            {
                GUIBtnManager m = go.GetComponent<GUIBtnManager>();
                if (m == null || !go.activeInHierarchy || m.m_cameraGUI == null) continue;
                Camera cam = m.m_cameraGUI;
                float px = Screen.height / (2f * cam.orthographicSize);
                foreach (Transform b in m.m_ButtonList)
                {
                    if (b == null || !b.gameObject.activeInHierarchy || !Seen(b)) continue;
                    Bounds box = b.GetComponent<Collider>().bounds;
                    Vector3 c = cam.transform.position;
                    float x = Screen.width * 0.5f + (box.min.x - c.x) * px, y = Screen.height * 0.5f - (box.max.y - c.y) * px;
                    string s = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0},{2:0} {3:0}x{4:0})", b.name, x, y, box.size.x * px, box.size.y * px);
                    if (b.childCount > 0 && b.GetChild(0).renderer != null && b.GetChild(0).renderer.material.name != "")
                        s += " " + b.GetChild(0).renderer.material.name;
                    into.Add(s);
                }
            }
        }
    }

    /// <summary>
    /// The stage's frame, piece by piece. The HUD, pause and settings panels sit in front of a GUI
    /// camera far left of the level, so the main camera never sees them; their art is laid out in
    /// pixels of a 960x640 screen.
    /// </summary>
    static class StageParts
    {
        const float GuiX = -1000f, GuiZ = -985f, GuiPx = 64f;

        /// <summary>The hero with its controller, art, effects, sounds and the nine GUI buttons (found on the HUD by name), and the main camera following him.</summary>
        public static void Hero(Stage stage)
        {
            GameObject hero = Make.Obj("Hero", null, 0, 0.6f, 0, "tag_Player");
            hero.AddComponent<CharacterController>();
            Make.Obj("Animation", hero.transform).AddComponent<Renderer>();
            Player p = hero.AddComponent<Player>();
            stage.Hero = hero.transform;
            stage.Player = p;

            Func<string, bool, Transform> emitter = (n, r) =>
            {
                GameObject go = Make.Obj(n, hero.transform);
                go.AddComponent<ParticleEmitter>();
                if (r) go.AddComponent<Renderer>();
                return go.transform;
            };
            Transform[] down = new Transform[7], jump = new Transform[7], tail = new Transform[7];
            for (int i = 0; i < 7; i++)
            {
                down[i] = emitter("AtkDownAni" + (i + 1), i == 2);
                jump[i] = emitter("JumpDownAni" + (i + 1), i == 2);
                tail[i] = emitter("Tail" + (i + 1), i == 1);
            }
            p.m_tfAtkDownAni1 = down[0]; p.m_tfAtkDownAni2 = down[1]; p.m_tfAtkDownAni3 = down[2]; p.m_tfAtkDownAni4 = down[3];
            p.m_tfAtkDownAni5 = down[4]; p.m_tfAtkDownAni6 = down[5]; p.m_tfAtkDownAni7 = down[6];
            p.m_tfJumpDownAni1 = jump[0]; p.m_tfJumpDownAni2 = jump[1]; p.m_tfJumpDownAni3 = jump[2]; p.m_tfJumpDownAni4 = jump[3];
            p.m_tfJumpDownAni5 = jump[4]; p.m_tfJumpDownAni6 = jump[5]; p.m_tfJumpDownAni7 = jump[6];
            p.m_tfTail1 = tail[0]; p.m_tfTail2 = tail[1]; p.m_tfTail3 = tail[2]; p.m_tfTail4 = tail[3];
            p.m_tfTail5 = tail[4]; p.m_tfTail6 = tail[5]; p.m_tfTail7 = tail[6];
            GameObject super = Make.Obj("SuperJump", hero.transform);
            super.AddComponent<ParticleSystem>();
            super.AddComponent<Renderer>();
            p.m_tfSuperJump = super.transform;

            p.m_tfAtkAnimationH = OneShot("AtkAnimationH", null);
            p.m_tfAtkAnimationV = OneShot("AtkAnimationV", null);
            p.m_tfAtkAnimationVWater = OneShot("AtkAnimationVWater", null);
            p.m_tfAtkStartAniH = OneShot("AtkStartAniH", null);
            p.m_tfAtkStartAniV = OneShot("AtkStartAniV", null);
            p.m_tfSpawnEffect = Make.Obj("SpawnEffect").transform;
            OneShot("SpawnAni", p.m_tfSpawnEffect);
            p.m_tfTouchTarget = OneShot("TouchTarget", null);

            Sounds(p, "Sfx.");
            Make.Fill(p, n => (PlayerFrame * 4, PlayerFrame));

            Func<string, GUIButton> btn = n => Find(n).GetComponent<GUIButton>();
            p.m_btnLeft = btn("Left"); p.m_btnRight = btn("Right"); p.m_btnAct = btn("Act"); p.m_btnJump = btn("Jump");
            p.m_btnLeftT = btn("LeftT"); p.m_btnRightT = btn("RightT"); p.m_btnJumpLT = btn("JumpLT"); p.m_btnJumpRT = btn("JumpRT");
            p.m_btnPause = btn("Pause");

            GameObject cam = Make.Obj("MainCamera", null, 0, 1.6f, -10f, "MainCamera");
            stage.Camera = cam.AddComponent<Camera>();
            stage.Camera.orthographicSize = 5f;
            stage.Follow = cam.AddComponent<SmoothFollow>();
            stage.Follow.m_tfTarget = hero.transform;
        }

        /// <summary>Player's sheets are strips of frames this wide.</summary>
        const int PlayerFrame = 88;

        /// <summary>A hidden effect that plays its frames once and hides itself.</summary>
        static Transform OneShot(string name, Transform parent)
        {
            GameObject go = Make.Obj(name, parent);
            go.AddComponent<Renderer>();
            go.AddComponent<FrameAnimation>();
            go.SetActive(false);
            return go.transform;
        }

        /// <summary>Fills the script's unset AudioSources, each on a root object named prefix + the field's name.</summary>
        static void Sounds(MonoBehaviour script, string prefix)
        {
            foreach (FieldInfo fi in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (fi.FieldType == typeof(AudioSource) && fi.GetValue(script) == null)
                    fi.SetValue(script, Make.Audio(prefix + fi.Name.Substring(4)));
        }

        static Transform Find(string name)
        {
            foreach (GameObject go in StandIn.Objects) if (go.name == name && go.GetComponent<GUIButton>() != null) return go.transform;
            throw new InvalidOperationException("no GUI button " + name);
        }

        /// <summary>A transform at the centre of a rect given in 960x640 screen pixels (top-left origin), on the GUI plane.</summary>
        static GameObject GuiObj(string name, Transform parent, float x, float y, float w, float h, float lift = 0f)
        {
            GameObject go = Make.Obj(name, parent);
            go.transform.position = new Vector3(GuiX + (x + w * 0.5f - 480f) / GuiPx, (320f - y - h * 0.5f) / GuiPx + lift, GuiZ);
            return go.Scale(w / GuiPx, h / GuiPx);
        }

        /// <summary>A GUI button: collider on layer GUIEvent, a unique name, a child graphic.</summary>
        static Transform Button(string name, Transform parent, float x, float y, float w, float h, float lift = 0f)
        {
            GameObject go = GuiObj(name, parent, x, y, w, h, lift);
            go.layer = LayerMask.NameToLayer("GUIEvent");
            go.AddComponent<BoxCollider>();
            go.AddComponent<GUIButton>();
            Make.Obj(name + "Graphic", go.transform).AddComponent<Renderer>();
            return go.transform;
        }

        static GUIBtnManager Manager(string name, Transform parent, Camera gui, GUIBtnManager.eButtonStyle style, params Transform[] buttons)
        {
            GUIBtnManager m = Make.Obj(name, parent).AddComponent<GUIBtnManager>();
            m.m_cameraGUI = gui;
            m.m_eBSStyle = style;
            m.m_ButtonList = buttons;
            return m;
        }

        static Renderer Graphic(string name, Transform parent, float x, float y, float w, float h)
        {
            return GuiObj(name, parent, x, y, w, h).AddComponent<Renderer>();
        }

        static TextMesh Text(string name, Transform parent, float x, float y, string text)
        {
            TextMesh tm = GuiObj(name, parent, x, y, 100, 40).AddComponent<TextMesh>();
            tm.text = text;
            return tm;
        }

        /// <summary>The GUI camera, the HUD (GameUI and its buttons) and the inactive pause and settings panels.</summary>
        public static void Hud(Stage stage)
        {
            GameObject guiCam = Make.Obj("GUICamera", null, GuiX, 0, -1000f);
            Camera gui = guiCam.AddComponent<Camera>();
            gui.orthographicSize = 5f;

            Transform hud = Make.Obj("GameUI", null, GuiX).transform;
            GameUI ui = hud.gameObject.AddComponent<GameUI>();
            stage.Hud = hud;
            var HOLD = GUIBtnManager.eButtonStyle.HOLD;
            var DOWN = GUIBtnManager.eButtonStyle.DOWN;

            // The virtual pad, its zones, and the touch zones that replace it when it is off.
            ui.m_tfButtonZoneMove = Graphic("ButtonZoneMove", hud, 10, 470, 300, 160).transform;
            ui.m_tfButtonZoneAct = Graphic("ButtonZoneAct", hud, 650, 470, 300, 160).transform;
            ui.m_tfLeft = Button("Left", hud, 30, 490, 110, 110);
            ui.m_tfRight = Button("Right", hud, 180, 490, 110, 110);
            ui.m_tfAtk = Button("Act", hud, 670, 490, 110, 110);
            ui.m_tfJump = Button("Jump", hud, 820, 490, 110, 110);
            ui.m_tfLeftT = Button("LeftT", hud, 0, 420, 320, 220);
            ui.m_tfRightT = Button("RightT", hud, 640, 420, 320, 220);
            ui.m_tfJumpLT = Button("JumpLT", hud, 0, 100, 480, 320);
            ui.m_tfJumpRT = Button("JumpRT", hud, 480, 100, 480, 320);
            Transform pause = Button("Pause", hud, 880, 16, 64, 64);
            ui.m_btnPause = pause.GetComponent<GUIButton>();
            Manager("MoveButtons", hud, gui, HOLD, ui.m_tfLeft, ui.m_tfRight, ui.m_tfLeftT, ui.m_tfRightT);
            Manager("ActButtons", hud, gui, DOWN, ui.m_tfAtk, ui.m_tfJump, ui.m_tfJumpLT, ui.m_tfJumpRT, pause);

            // Lives, goods, gold peas and the countdown along the top; GAME OVER kept out of view.
            ui.m_tfLife = Make.Obj("Life", hud).transform;
            for (int i = 0; i < GameData.MAX_PLAYER_LIFE; i++) Graphic("Life" + (i + 1), ui.m_tfLife, 16 + i * 44, 16, 40, 40);
            ui.m_tfGoods = Make.Obj("Goods", hud).transform;
            for (int i = 0; i < 3; i++) Graphic("Goods" + (i + 1), ui.m_tfGoods, 400 + i * 56, 16, 48, 48);
            ui.m_tfGPAndTime = Graphic("GPAndTime", hud, 620, 16, 48, 96).transform;
            ui.m_tmGPCount = Text("GPCount", hud, 672, 16, ":0");
            ui.m_tmLeftTime = Text("LeftTime", hud, 672, 64, ":0");
            ui.m_tmGameOver = Text("GameOver", hud, 430, 300, "GAME OVER");
            ui.m_tmGameOver.offsetZ = 100f;
            Make.Fill(ui);
            ui.m_asBGM.playOnAwake = true;

            // The pause panel rests 10 units below where it starts (PauseUI slides it down), so its
            // contents are laid 10 units above their place on screen.
            GameObject pauseRoot = Make.Obj("PauseUI", null, GuiX);
            PauseUI pu = pauseRoot.AddComponent<PauseUI>();
            pu.m_tfGameUI = hud;
            ui.m_tfPauseUI = pauseRoot.transform;
            pu.m_tfBG = Graphic("PauseBG", pauseRoot.transform, 0, 0, 960, 640).transform;
            pu.m_tfBG.position += new Vector3(0, 10f, 1f);
            Transform resume = Button("Resume", pauseRoot.transform, 352, 150, 256, 72, 10f);
            Transform retry = Button("Retry", pauseRoot.transform, 352, 240, 256, 72, 10f);
            Transform setting = Button("Settings", pauseRoot.transform, 352, 330, 256, 72, 10f);
            Transform mainUI = Button("MainMenu", pauseRoot.transform, 352, 420, 256, 72, 10f);
            pu.m_btnResume = resume.GetComponent<GUIButton>();
            pu.m_btnRetry = retry.GetComponent<GUIButton>();
            pu.m_btnSetting = setting.GetComponent<GUIButton>();
            pu.m_btnMainUI = mainUI.GetComponent<GUIButton>();
            Manager("PauseButtons", pauseRoot.transform, gui, DOWN, resume, retry, setting, mainUI);

            // The in-stage settings: music and sound switches (each button's child graphic shows the switch) and Back.
            GameObject setRoot = Make.Obj("GameSettingUI", null, GuiX);
            GameSettingUI gs = setRoot.AddComponent<GameSettingUI>();
            Make.Fill(gs);
            gs.m_tfPauseUI = pauseRoot.transform;
            gs.m_tfBG = Graphic("SettingBG", setRoot.transform, 0, 0, 960, 640).transform;
            gs.m_tfBG.position += new Vector3(0, 0, 1f);
            gs.m_tfMusic = Button("Music", setRoot.transform, 352, 180, 256, 72);
            gs.m_tfSound = Button("Sound", setRoot.transform, 352, 280, 256, 72);
            Transform back = Button("Back", setRoot.transform, 352, 420, 256, 72);
            gs.m_tfMusic.GetChild(0).renderer.material = gs.m_matSwitchOn;
            gs.m_tfSound.GetChild(0).renderer.material = gs.m_matSwitchOn;
            gs.m_btnMusic = gs.m_tfMusic.GetComponent<GUIButton>();
            gs.m_btnSound = gs.m_tfSound.GetComponent<GUIButton>();
            gs.m_btnBack = back.GetComponent<GUIButton>();
            Manager("SettingButtons", setRoot.transform, gui, DOWN, gs.m_tfMusic, gs.m_tfSound, back);

            pu.m_tfSettingUI = setRoot.transform;
            pauseRoot.SetActive(false);
            setRoot.SetActive(false);
        }
    }
}
