using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// World select, stage select, the cutscene slots of each world and the score screen. Blank art
    /// is sized to the 960x640 layout the scripts draw: boards 450 wide laid 480 apart, a tap area
    /// on each board, the Back button below them.
    /// </summary>
    public static partial class Scenes
    {
        static partial void BuildSelect(string name, ref bool built)
        {
            Match level = Regex.Match(name, @"^Level(\d+)_(\d+)UI$");
            if (name == "SelectMainLevelUI") Make.Fill(Make.Obj("SelectMainLevelUI").AddComponent<SelectMainLevelUI>(), MenuSize, GameData.g_nMainLevelCount);
            else if (name == "SelectSubLevelUI") SelectSub();
            else if (name == "ScoreUI") Score();
            else if (level.Success && IsCutscene(int.Parse(level.Groups[1].Value) - 1, int.Parse(level.Groups[2].Value))) Cutscene();
            else return;
            built = true;
        }

        /// <summary>Slot k of world m (from 0) is an opening or an ending cutscene; other slots are stages.</summary>
        static bool IsCutscene(int m, int k)
        {
            if (GameData.g_sldSub == null || m < 0 || m >= GameData.g_sldSub.Length || k >= GameData.g_sldSub[m].Length) return false;
            return GameData.g_sldSub[m][k].m_bCG || GameData.g_sldSub[m][k].m_bEndCG;
        }

        static (int, int)? MenuSize(string field)
        {
            switch (field.Split('[')[0])
            {
                case "m_texBoard": return (450, 420);
                case "m_texLevelBG": case "m_texLevelLockBG": return (360, 250);
                case "m_texLockBoard": return (360, 190);
                case "m_texLock": return (100, 100);
                case "m_texStartCG": case "m_texWin": return (300, 200);
                case "m_texScoreBoard": return (300, 50);
                case "m_texLevelName": case "m_texName": return (400, 50);
                case "m_texBtnBack": return (200, 60);
                case "m_texGoods": case "m_texGoodsGray": case "m_texSpeGoods": case "m_texSpeGoodsGray": return (60, 60);
                case "m_texBossGoods": case "m_texBossGoodsGray": return (80, 80);
            }
            return null;
        }

        static void SelectSub()
        {
            SelectSubLevelUI ui = Make.Obj("SelectSubLevelUI").AddComponent<SelectSubLevelUI>();
            int playable = GameData.g_sldSub.Max(w => w.Count(s => !s.m_bCG && !s.m_bEndCG));
            ui.m_texNumber = new Texture2D[playable];
            for (int i = 0; i < playable; i++) ui.m_texNumber[i] = Make.Tex("m_texNumber[" + i + "]", 200, 150);
            ui.m_arraySpace = Enumerable.Repeat(20, GameData.g_nMainLevelCount).ToArray();
            Make.Fill(ui, MenuSize, GameData.g_nMainLevelCount);
        }

        static void Score()
        {
            // The new-record marker shrinks from its original size to its final one beside the score.
            GameObject marker = Make.Obj("New");
            GradientTexture gt = marker.AddComponent<GradientTexture>();
            gt.m_fPosX = 640; gt.m_fPosY = 490; gt.m_fOriW = 240; gt.m_fOriH = 120; gt.m_fFinalW = 120; gt.m_fFinalH = 60; gt.m_fDelta = 240;
            Make.Fill(gt);
            ScoreUI ui = Make.Obj("ScoreUI").AddComponent<ScoreUI>();
            ui.m_tfNew = marker.transform;
            ui.m_fSpaceTime = new float[] { 0.01f, 0.05f, 0.1f, 0.15f, 0.3f };
            Make.Fill(ui, MenuSize, GameData.g_nMainLevelCount);
        }

        /// <summary>The total picture slides by (child 0, under its frame), then pictures 3 and 4 blend through m_texCG.</summary>
        static void Cutscene()
        {
            GameObject cg = Make.Obj("CG");
            cg.AddComponent<Animation>();
            PlayCG play = cg.AddComponent<PlayCG>();
            string[] parts = { "Total", "Frame", "Back", "Picture1", "Picture2" };
            foreach (string part in parts) Make.Obj(part, cg.transform, part == "Total" ? 3.109375f : 0).AddComponent<Renderer>();
            play.m_tfTotal = cg.transform.GetChild(0);
            play.m_tfFrame = cg.transform.GetChild(1);
            Make.Fill(play, null, 3);
            play.m_asBGM.playOnAwake = true;
        }
    }
}
