/*
 * Drives the pause screen that GameUI opens. While GameUI.s_bPause is set, it slides the panel
 * down over about half a real-time second, measured from the s_fPauseTime stamp because scaled
 * time is frozen. Resume and Escape restore time and swap back to the HUD; retry and main menu
 * restore time before loading another scene.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour 
{
	public Transform m_tfGameUI, m_tfSettingUI;
	private Transform m_tfPauseUI;
	
	public static float s_fPauseTime = 0f;
	
	public Transform m_tfBG;
	
	public float m_fGUIY = 10f;
	
	public GUIButton m_btnResume, m_btnRetry, m_btnSetting, m_btnMainUI;
	
	void Awake()
	{
		m_tfPauseUI = transform;
		
		// Stretches the background's x scale to the aspect ratio whenever it differs from 1.5; at
		// exactly 1.5 the existing scale is kept.
		if (GameData.ASPECT_RATIO > 1.5f)
		{
			m_tfBG.localScale = new Vector3(GameData.ASPECT_RATIO, 1f, 1f);
		}
		else if (GameData.ASPECT_RATIO < 1.5f)
		{
			m_tfBG.localScale = new Vector3(GameData.ASPECT_RATIO, 1f, 1f);
		}
	}
	
	void Update()
	{
		if (GameUI.s_bPause)
		{
			if (m_fGUIY > 0f)
			{
				// Moves 20 units per real second from 10 toward 0, so the slide takes about 0.5 s.
				// Re-stamping s_fPauseTime makes each step use only the time since the previous
				// frame, and any overshoot below 0 is clamped on the next frame.
				m_fGUIY -= (Time.realtimeSinceStartup - s_fPauseTime) * 20f;
				
				s_fPauseTime = Time.realtimeSinceStartup;
			}
			else if (m_fGUIY < 0)
			{
				m_fGUIY = 0f;
			}
			// The panel's y runs from 0 when m_fGUIY is 10 down to -10 when it reaches 0.
			m_tfPauseUI.localPosition = new Vector3(m_tfPauseUI.position.x, m_fGUIY - 10, m_tfPauseUI.position.z);
		}
		
		if (m_btnResume.Click)
		{
			m_btnResume.Click = false;
			GameData.g_asBtnReturn.Play();
			// Resetting to 10 makes the next pause slide in again from the start.
			m_fGUIY = 10f;
			GameUI.s_bPause = false;
			Time.timeScale = 1;
			Time.fixedDeltaTime = GameData.g_fDeltaTime;
			GameObjectActive.SetGUIActive(m_tfGameUI, true);
			GameObjectActive.SetGUIActive(this.m_tfPauseUI, false);
			m_tfPauseUI.position = new Vector3(m_tfPauseUI.position.x, 0, m_tfPauseUI.position.z);
		}
		else if (m_btnRetry.Click)
		{
			// Time is restored before the scene change. s_bPause stays set here and is cleared by
			// GameUI.Init when the level loads; scene naming matches GameUI's game-over restart.
			m_btnRetry.Click = false;
			GameData.g_asBtnEnter.Play();
			Time.timeScale = 1f;
			Time.fixedDeltaTime = GameData.g_fDeltaTime;
			if (GameData.g_sldSub[GameData.g_nCurMainLevel][0].m_bCG)
			{
				string sName = "Level" + (GameData.g_nCurMainLevel + 1).ToString() + "_" + GameData.g_nCurSubLevel.ToString() + "UI";
				UIChange.ChangeUI(sName);
			}
			else
			{
				string sName = "Level" + (GameData.g_nCurMainLevel + 1).ToString() + "_" + (GameData.g_nCurSubLevel + 1).ToString() + "UI";
				UIChange.ChangeUI(sName);
			}
		}
		else if (m_btnSetting.Click)
		{
			// Opening settings leaves the game paused and time frozen.
			m_btnSetting.Click = false;
			GameData.g_asBtnEnter.Play();
			GameObjectActive.SetGUIActive(m_tfSettingUI, true);
			GameObjectActive.SetGUIActive(this.m_tfPauseUI, false);
		}
		else if (m_btnMainUI.Click)
		{
			m_btnMainUI.Click = false;
			GameData.g_asBtnEnter.Play();
			Time.timeScale = 1;
			Time.fixedDeltaTime = GameData.g_fDeltaTime;
			UIChange.ChangeUI("MainUI");
		}
		
		// Escape mirrors Resume and Menu mirrors Settings; they are checked even if a button was
		// also clicked this frame.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			m_btnResume.Click = false;
			GameData.g_asBtnReturn.Play();
			m_fGUIY = 10f;
			GameUI.s_bPause = false;
			Time.timeScale = 1;
			Time.fixedDeltaTime = GameData.g_fDeltaTime;
			GameObjectActive.SetGUIActive(m_tfGameUI, true);
			GameObjectActive.SetGUIActive(this.m_tfPauseUI, false);
			m_tfPauseUI.position = new Vector3(m_tfPauseUI.position.x, 0, m_tfPauseUI.position.z);
		}
		else if (Input.GetKeyUp(KeyCode.Menu))
		{
			m_btnSetting.Click = false;
			GameData.g_asBtnEnter.Play();
			GameObjectActive.SetGUIActive(m_tfSettingUI, true);
			GameObjectActive.SetGUIActive(this.m_tfPauseUI, false);
		}
	}
}
