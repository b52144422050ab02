using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start and the menus: the splash, the boot scene that loads the data, the scene change,
    /// the main menu with its settings panel, and the about screen.
    /// </summary>
    public static partial class Scenes
    {
        static partial void BuildMenus(string name, ref bool built)
        {
            built = true;
            switch (name)
            {
                case "Splash": Splash(); break;
                case "LoadGameData": LoadData(); break;
                case "LoadingChangeUI": Make.Obj("UIChange").AddComponent<UIChange>(); break;
                case "MainUI": MainMenu(); break;
                case "AboutUI": About(); break;
                default: built = false; break;
            }
        }

        /// <summary>Two logos on a GUITexture, then the boot scene.</summary>
        static void Splash()
        {
            GameObject go = Make.Obj("Splash");
            go.AddComponent<GUITexture>();
            FadeInAndFadeOut fade = go.AddComponent<FadeInAndFadeOut>();
            fade.m_strUI = "LoadGameData";
            Make.Fill(fade, f => (480, 320), 2);
        }

        /// <summary>The audio root LoadGameData keeps across loads, with the four menu sounds.</summary>
        static void LoadData()
        {
            Transform audio = Make.Obj("MenuAudio").transform;
            LoadGameData load = Make.Obj("LoadGameData").AddComponent<LoadGameData>();
            load.m_tfAudio = audio;
            load.m_asMscUI = Make.Audio("MscUI", audio);
            load.m_asBtnEnter = Make.Audio("BtnEnter", audio);
            load.m_asBtnReturn = Make.Audio("BtnReturn", audio);
            load.m_asBtnDragUI = Make.Audio("BtnDragUI", audio);
        }

        /// <summary>
        /// The layout GameObjectActive.SetChildActive switches: an active root tagged MainUI with a
        /// MainUI child, and an active root tagged SettingUI with its SettingUI child off; and the background.
        /// </summary>
        static void MainMenu()
        {
            GameObject mainRoot = Make.Obj("MainUIRoot", tag: "MainUI");
            MainUI main = Make.Obj("MainUI", mainRoot.transform, tag: "MainUI").AddComponent<MainUI>();
            GameObject settingRoot = Make.Obj("SettingUIRoot", tag: "SettingUI");
            GameObject settingGo = Make.Obj("SettingUI", settingRoot.transform, tag: "SettingUI");
            SettingUI setting = settingGo.AddComponent<SettingUI>();
            settingGo.SetActive(false);
            main.m_sSettingUI = setting;
            Make.Fill(Make.Obj("DrawBG").AddComponent<DrawBG>(), f => (960, 640));   // the full-screen background, behind the rest
            // Five buttons stacked 70 px apart from y 195, three small ones from x 727 79 px apart.
            Make.Fill(main, f => f switch
            {
                "m_texBoard" => (360, 400),
                "m_texBtnTwitter" or "m_texBtnFacebook" or "m_texBtnSina" => (64, 64),
                _ => (240, 60),
            });
            // Switches at y 190, 273 and 356 right of x 538; Back centred at y 567.
            Make.Fill(setting, f => f switch
            {
                "m_texBoard" => (600, 500),
                "m_texBtnOn" or "m_texBtnOff" => (120, 60),
                _ => (240, 60),
            });
        }

        /// <summary>Credits; the two logos scroll in from x 1542 at y 240 and 326; Back at (702, 550).</summary>
        static void About()
        {
            AboutUI about = Make.Obj("AboutUI").AddComponent<AboutUI>();
            Make.Fill(about, f => f == "m_texBtnBack" ? (200, 60) : (200, 80));
        }
    }
}
