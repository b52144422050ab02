/*
 * Turns raw touches into press flags on a set of GUIButton components. Each frame it casts a ray
 * from the GUI camera through touch points onto the GUIEvent layer, matches the hit object to a
 * listed button by name, and sets that button's Area, Click and Move flags. The style field picks
 * one of three behaviours: UP reports a click only when the pressing finger lifts over the same
 * button, DOWN reports it as soon as a touch begins, and HOLD keeps Click set while a finger rests
 * on a button. Other scripts read Click and clear it themselves.
 */
using UnityEngine;

public class GUIBtnManager : MonoBehaviour
{
	public enum eButtonStyle
	{
		UP,
		DOWN,
		HOLD
	}
	/// <summary>
	/// Only MOVE changes anything visible: it shifts the button's first child while pressed, and
	/// NORMAL and SACLE leave the child alone.
	/// </summary>
	public enum eButtonType
	{
		NORMAL,
		MOVE,
		SACLE
	}
	
	public Camera m_cameraGUI;
	public eButtonStyle m_eBSStyle;
	public eButtonType m_eBTType = eButtonType.MOVE;
	
	private Vector3 m_vecTouchPos;
	private Ray m_rayTouch;
	private RaycastHit m_rhHit;
	private LayerMask m_lmTouch;

	public Transform[] m_ButtonList;
	private GUIButton[] m_GUIButton;
	/// <summary>
	/// Finger that owns the pressed button, or -1. UP does not reset it on release, but UP only
	/// reads it while m_nIndex is set.
	/// </summary>
	private int m_nFingerID = -1;
	/// <summary>
	/// Used only by HOLD. It holds the finger that last gave up a button while another touch stayed
	/// down, and that finger is skipped while it stays over a button. It is cleared when a
	/// non-holding finger is seen off every button or lifts.
	/// </summary>
	private int m_nLastFingerID = -1;
	/// <summary>
	/// Index into both m_ButtonList and m_GUIButton of the pressed button, or -1 when none is
	/// pressed.
	/// </summary>
	private int m_nIndex = -1;
	
	void Awake()
	{
		// Both arrays share indices. Each listed transform needs a GUIButton component, or its
		// slot holds null.
		m_GUIButton = new GUIButton[m_ButtonList.Length];
		for(int i=0; i < m_ButtonList.Length; i++)
		{
			m_GUIButton[i] = m_ButtonList[i].GetComponent<GUIButton>();
		}
		// Bit mask with only the GUIEvent layer set, so rays ignore every other collider.
		m_lmTouch = 1 << LayerMask.NameToLayer("GUIEvent");
		// Far-off sentinel kept whenever no touch position is held. It is restored after each hit.
		m_vecTouchPos = new Vector3(-99999, -99999, 0);
	}
	
	void Update ()
	{
		switch(m_eBSStyle)
		{
		case eButtonStyle.UP:
			{
				// Frames with zero or three or more touches are skipped, leaving the current press
				// state as it is.
				if(Input.touchCount == 1 || Input.touchCount == 2)
				{
					for(int i=0; i < Input.touchCount; i++)
					{
						if(Input.GetTouch(i).phase == TouchPhase.Began)
						{
							m_vecTouchPos = Input.GetTouch(i).position;
							m_rayTouch = m_cameraGUI.ScreenPointToRay(new Vector3(m_vecTouchPos.x, m_vecTouchPos.y, 0));
							// Rays reach 35 units from the GUI camera.
							if(Physics.Raycast(m_rayTouch, out m_rhHit, 35, m_lmTouch))
							{
								m_vecTouchPos = new Vector3(-99999, -99999, 0);
								m_rayTouch.direction = new Vector3(0, 0, 0);
								for(int j=0; j < m_ButtonList.Length; j++)
								{
									// Matched by name, so two listed buttons sharing a name
									// resolve to the first in the list.
									if(m_ButtonList[j].name == m_rhHit.transform.name)
									{
										// A press another finger still holds is let go first.
										if(m_nIndex != -1 && m_GUIButton[m_nIndex].Move)
										{
											m_GUIButton[m_nIndex].Move = false;
											if(m_ButtonList[m_nIndex].childCount > 0)
												m_ButtonList[m_nIndex].GetChild(0).localPosition -= new Vector3(0, 0, 0.3125f);
										}
										m_nIndex = j;
										m_nFingerID = Input.GetTouch(i).fingerId;
										m_GUIButton[m_nIndex].Area = true;
										switch(m_eBTType)
										{
										case eButtonType.NORMAL:
											break;
										case eButtonType.MOVE:
											if(!m_GUIButton[m_nIndex].Move)
											{
												m_GUIButton[m_nIndex].Move = true;
												if(m_ButtonList[m_nIndex].childCount > 0)
												{
													// Pushes the first child 0.3125 along local z. Every
													// release path subtracts the same amount only when
													// Move is true, so the offset is added and removed
													// once per press.
													m_ButtonList[m_nIndex].GetChild(0).localPosition += new Vector3(0, 0, 0.3125f);
												}
											}
											break;
										case eButtonType.SACLE:
											break;
										}
										// Returning handles one began touch per frame, and any
										// other touch in this frame is not looked at.
										return;
									}
								}
							}
						}
						else if(m_nIndex != -1)
						{
							// Only the finger that pressed the button releases it.
							if((Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled) && Input.GetTouch(i).fingerId == m_nFingerID)
							{
								// Area marks a press that began on this button. A second raycast
								// at the lift point sets Click only if the finger is still over
								// the same button, so pressing Back and lifting over Music leaves
								// Click false on both.
								if(m_GUIButton[m_nIndex].Area)
								{
									m_GUIButton[m_nIndex].Area = false;
									m_vecTouchPos = Input.GetTouch(i).position;
									m_rayTouch = m_cameraGUI.ScreenPointToRay(new Vector3(m_vecTouchPos.x, m_vecTouchPos.y, 0));
									if(Physics.Raycast(m_rayTouch, out m_rhHit, 35, m_lmTouch))
									{
										m_vecTouchPos = new Vector3(-99999, -99999, 0);
										m_rayTouch.direction = new Vector3(0, 0, 0);
										if(m_ButtonList[m_nIndex].name == m_rhHit.transform.name)
										{
											m_GUIButton[m_nIndex].Click = true;
										}
									}
								}
								switch(m_eBTType)
								{
								case eButtonType.NORMAL:
									break;
								case eButtonType.MOVE:
									if(m_GUIButton[m_nIndex].Move)
									{
										m_GUIButton[m_nIndex].Move = false;
										if(m_ButtonList[m_nIndex].childCount > 0)
										{
											m_ButtonList[m_nIndex].GetChild(0).localPosition -= new Vector3(0, 0, 0.3125f);
										}
									}
									break;
								case eButtonType.SACLE:
									break;
								}
								// m_nFingerID keeps its old value, which is harmless because the
								// release branch first checks m_nIndex.
								m_nIndex = -1;
								return;
							}
						}
					}
				}
				break;
			}
		case eButtonStyle.DOWN:
			{
				if(Input.touchCount == 1 || Input.touchCount == 2)
				{
					for(int i=0; i < Input.touchCount; i++)
					{
						if(Input.GetTouch(i).phase == TouchPhase.Began)
						{
							m_vecTouchPos = Input.GetTouch(i).position;
							m_rayTouch = m_cameraGUI.ScreenPointToRay(new Vector3(m_vecTouchPos.x, m_vecTouchPos.y, 0));
							if(Physics.Raycast(m_rayTouch, out m_rhHit, 35, m_lmTouch))
							{
								m_vecTouchPos = new Vector3(-99999, -99999, 0);
								m_rayTouch.direction = new Vector3(0, 0, 0);
								for(int j=0; j < m_ButtonList.Length; j++)
								{
									if(m_ButtonList[j].name == m_rhHit.transform.name)
									{
										// DOWN sets Click on touch begin and never clears it, so
										// the reading script must set Click back to false after
										// acting.
										m_GUIButton[j].Click = true;
										return;
									}
								}
							}
						}
					}
				}	
				break;
			}
		case eButtonStyle.HOLD:
			{
				if(Input.touchCount == 1 || Input.touchCount == 2)
				{
					for(int i=0; i < Input.touchCount; i++)
					{
						// HOLD only tracks fingers that rest or move, so a new touch is picked up
						// on its first Stationary or Moved frame.
						if(Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved)
						{
							m_vecTouchPos = Input.GetTouch(i).position;
							m_rayTouch = m_cameraGUI.ScreenPointToRay(new Vector3(m_vecTouchPos.x, m_vecTouchPos.y, 0));
							if(Physics.Raycast(m_rayTouch, out m_rhHit, 35, m_lmTouch))
							{
								// A finger other than the current holder reaches a button and
								// takes it over.
								if(m_nFingerID != Input.GetTouch(i).fingerId)
								{
									for(int j=0; j < m_ButtonList.Length; j++)
									{
										// The skip check sits inside the loop, so for a remembered
										// finger it ends the search before any name is compared.
										if(m_nLastFingerID == Input.GetTouch(i).fingerId)
										{
											break;
										}
											
										// A component's name is its GameObject's name, so this
										// matches the same names compared in UP and DOWN.
										if(m_rhHit.transform.name == m_GUIButton[j].name)
										{
											m_vecTouchPos = new Vector3(-99999, -99999, 0);
											m_rayTouch.direction = new Vector3(0, 0, 0);
											if(m_nIndex != -1)
											{
												// Releases the previous holder's button first, so
												// its child offset is undone before the new press
												// adds one.
												if(m_GUIButton[m_nIndex].Click)
												{
													m_GUIButton[m_nIndex].Click = false;
													switch(m_eBTType)
													{
													case eButtonType.NORMAL:
														break;
													case eButtonType.MOVE:
														if(m_GUIButton[m_nIndex].Move)
														{
															m_GUIButton[m_nIndex].Move = false;
															if(m_ButtonList[m_nIndex].childCount > 0)
															{
																m_ButtonList[m_nIndex].GetChild(0).localPosition -= new Vector3(0, 0, 0.3125f);
															}
														}
														break;
													case eButtonType.SACLE:
														break;
													}
												}
											}
											
											// The displaced holder becomes the skipped finger, so
											// it cannot retake a button while it stays over one.
											m_nLastFingerID = m_nFingerID;
											m_nFingerID = Input.GetTouch(i).fingerId;
											m_nIndex = j;
											if(!m_GUIButton[m_nIndex].Click)
											{
												m_GUIButton[m_nIndex].Click = true;
												switch(m_eBTType)
												{
												case eButtonType.NORMAL:
													break;
												case eButtonType.MOVE:
													if(!m_GUIButton[m_nIndex].Move)
													{
														m_GUIButton[m_nIndex].Move = true;
														if(m_ButtonList[m_nIndex].childCount > 0)
														{
															m_ButtonList[m_nIndex].GetChild(0).localPosition += new Vector3(0, 0, 0.3125f);
														}
													}
													break;
												case eButtonType.SACLE:
													break;
												}
											}
											break;
										}	
									}
								}
								else
								{
									// The holder slides to a button. The old button is released
									// and the one under the finger is taken, and on the same
									// button Click is cleared then set again, so the state and the
									// offset end unchanged.
									for(int j=0; j < m_ButtonList.Length; j++)
									{
										if(m_rhHit.transform.name == m_GUIButton[j].name)
										{
											m_vecTouchPos = new Vector3(-99999, -99999, 0);
											m_rayTouch.direction = new Vector3(0, 0, 0);
											if(m_nIndex != -1)
											{
												if(m_GUIButton[m_nIndex].Click)
												{
													m_GUIButton[m_nIndex].Click = false;
													switch(m_eBTType)
													{
													case eButtonType.NORMAL:
														break;
													case eButtonType.MOVE:
														if(m_GUIButton[m_nIndex].Move)
														{
															m_GUIButton[m_nIndex].Move = false;
															if(m_ButtonList[m_nIndex].childCount > 0)
															{
																m_ButtonList[m_nIndex].GetChild(0).localPosition -= new Vector3(0, 0, 0.3125f);
															}
														}
														break;
													case eButtonType.SACLE:
														break;
													}
												}
											}
											
											m_nIndex = j;
											if(!m_GUIButton[m_nIndex].Click)
											{
												m_GUIButton[m_nIndex].Click = true;
												switch(m_eBTType)
												{
												case eButtonType.NORMAL:
													break;
												case eButtonType.MOVE:
													if(!m_GUIButton[m_nIndex].Move)
													{
														m_GUIButton[m_nIndex].Move = true;
														if(m_ButtonList[m_nIndex].childCount > 0)
														{
															m_ButtonList[m_nIndex].GetChild(0).localPosition += new Vector3(0, 0, 0.3125f);
														}
													}
													break;
												case eButtonType.SACLE:
													break;
												}
											}
											break;
										}	
									}
								}
							}
							else
							{
								// The ray missed every button.
								m_vecTouchPos = new Vector3(-99999, -99999, 0);
								m_rayTouch.direction = new Vector3(0, 0, 0);	
								// The holder left all buttons, so its button is released and the
								// hold forgotten.
								if(m_nFingerID == Input.GetTouch(i).fingerId)
								{
									if(m_GUIButton[m_nIndex].Click)
									{
										m_GUIButton[m_nIndex].Click = false;
										switch(m_eBTType)
										{
										case eButtonType.NORMAL:
											break;
										case eButtonType.MOVE:
											if(m_GUIButton[m_nIndex].Move)
											{
												m_GUIButton[m_nIndex].Move = false;
												if(m_ButtonList[m_nIndex].childCount > 0)
												{
													m_ButtonList[m_nIndex].GetChild(0).localPosition -= new Vector3(0, 0, 0.3125f);
												}
											}
											break;
										case eButtonType.SACLE:
											break;
										}
									}
									
									// With another touch still down, the finger that slid off is
									// remembered and skipped if it returns over a button. With one
									// touch it is forgotten.
									if(Input.touchCount == 1)
									{
										m_nLastFingerID = -1;
									}
									else
									{
										m_nLastFingerID = m_nFingerID;
									}
									
									m_nFingerID = -1;
									m_nIndex = -1;
								}
								else
								{
									// Any non-holding finger off every button clears the skip
									// mark.
									m_nLastFingerID = -1;	
								}
							}
						}
						else if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
						{
							// Lifting mirrors sliding off: the holder's button is released, and
							// lifting any other finger clears the skip mark.
							m_vecTouchPos = new Vector3(-99999, -99999, 0);
							m_rayTouch.direction = new Vector3(0, 0, 0);	
							if(m_nFingerID == Input.GetTouch(i).fingerId)
							{	
								if(m_GUIButton[m_nIndex].Click)
								{	
									m_GUIButton[m_nIndex].Click = false;
									switch(m_eBTType)
									{
									case eButtonType.NORMAL:
										break;
									case eButtonType.MOVE:
										if(m_GUIButton[m_nIndex].Move)
										{
											m_GUIButton[m_nIndex].Move = false;
											if(m_ButtonList[m_nIndex].childCount > 0)
											{
												m_ButtonList[m_nIndex].GetChild(0).localPosition -= new Vector3(0, 0, 0.3125f);
											}
										}
										break;
									case eButtonType.SACLE:
										break;
									}
								}
									
								// A lifting touch is still counted in this frame, so a count of 1
								// means no other finger remains.
								if(Input.touchCount == 1)
								{
									m_nLastFingerID = -1;
								}
								else
								{
									m_nLastFingerID = m_nFingerID;
								}
								
								m_nFingerID = -1;
								m_nIndex = -1;
							}
							else
							{
								m_nLastFingerID = -1;	
							}
						}
					}
				}
				break;
			}
		}
	}
}
