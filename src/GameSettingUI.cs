/*
 * Runs the settings panel. On wake it stretches the background for aspect ratios other than 1.5
 * and shows the off switch for music or sound saved as off. Each frame it reads and clears the
 * Click flags of its three buttons. Back, or the Escape or Menu key, hides this panel and shows
 * the pause panel, and the music and sound toggles flip the shared GameData flags, save them and
 * mute the matching audio sources.
 */
using UnityEngine;

public class GameSettingUI : MonoBehaviour 
{
	public Transform m_tfPauseUI;
	public Transform m_tfBG;
	public Transform m_tfMusic;
	public Transform m_tfSound;
	public Material m_matSwitchOn;
	public Material m_matSwitchOff;
	public GUIButton m_btnBack;
	public GUIButton m_btnMusic;
	public GUIButton m_btnSound;
	
	void Awake()
	{
		// Scale stays at 1 only when the ratio is exactly 1.5. A ratio of 1.6 sets the background
		// x scale to 1.6.
		if(GameData.ASPECT_RATIO > 1.5f||GameData.ASPECT_RATIO < 1.5f)m_tfBG.localScale = new Vector3(GameData.ASPECT_RATIO,1,1);
		if(!GameData.g_bMusic)
		{
			m_tfMusic.GetChild(0).renderer.material = m_matSwitchOff;
		}
		
		if(!GameData.g_bSound)
		{
			m_tfSound.GetChild(0).renderer.material = m_matSwitchOff;
		}
	}
	
	void Update () 
	{
		// The else-if chain handles at most one button per frame, and any other set Click waits
		// for a later frame.
		if(m_btnBack.Click)
		{
			m_btnBack.Click = false;
			GameData.g_asBtnReturn.Play();
			GameObjectActive.SetGUIActive(transform, false);
			GameObjectActive.SetGUIActive(m_tfPauseUI, true);
		}
		else if(m_btnMusic.Click)
		{
			m_btnMusic.Click = false;
			GameData.g_asBtnEnter.Play();
			GameData.g_bMusic = !GameData.g_bMusic;
			// Saved as the bool's text, "True" or "False".
			PlayerPrefs.SetString("Music", GameData.g_bMusic.ToString());
			
			GameData.g_asMscUI.mute = !GameData.g_bMusic;
			// The background music source may not exist, so it is checked before muting.
			if(GameUI.s_asBGM != null)
			{
				GameUI.s_asBGM.mute = !GameData.g_bMusic;	
			}
			
			if(GameData.g_bMusic && m_tfMusic.GetChild(0).renderer.material != m_matSwitchOn)
			{
				m_tfMusic.GetChild(0).renderer.material = m_matSwitchOn;
			}
			else if(!GameData.g_bMusic && m_tfMusic.GetChild(0).renderer.material != m_matSwitchOff)
			{
				m_tfMusic.GetChild(0).renderer.material = m_matSwitchOff;
			}
		}
		else if(m_btnSound.Click)
		{
			m_btnSound.Click = false;
			GameData.g_asBtnEnter.Play();
			GameData.g_bSound = !GameData.g_bSound;
			PlayerPrefs.SetString("Sound", GameData.g_bSound.ToString());
			
			GameData.g_asBtnEnter.mute = !GameData.g_bSound;
			GameData.g_asBtnReturn.mute = !GameData.g_bSound;
			GameData.g_asBtnDragUI.mute = !GameData.g_bSound;
			
			if(GameData.g_bSound && m_tfSound.GetChild(0).renderer.material != m_matSwitchOn)
			{
				m_tfSound.GetChild(0).renderer.material = m_matSwitchOn;
			}
			else if(!GameData.g_bSound && m_tfSound.GetChild(0).renderer.material != m_matSwitchOff)
			{
				m_tfSound.GetChild(0).renderer.material = m_matSwitchOff;
			}
		}
		
		// The key acts even when a button was handled above in the same frame.
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
		{
			m_btnBack.Click = false;
			GameData.g_asBtnReturn.Play();
			GameObjectActive.SetGUIActive(transform, false);
			GameObjectActive.SetGUIActive(m_tfPauseUI, true);
		}
	}
}
