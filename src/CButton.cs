/*
 * Implements a touch-driven button for Unity's immediate-mode GUI: OnGUI draws its texture and
 * text in a screen rect, and Update polls touches each frame to decide whether the button counts
 * as clicked. The two methods share state through fields: Update sets the pressed flag that OnGUI
 * uses to draw a MOVE button two pixels lower, and it sets the click flag that callers read
 * through Click. Touch positions are flipped from Unity's bottom-left screen origin to the GUI's
 * top-left origin, and in window mode shifted by an offset, before being tested against the rect.
 * The button style decides whether a click fires on release, on press, or for as long as a finger
 * rests on the button.
 */
using UnityEngine;

//按钮控件
public class CButton
{
	//按钮按下方式
	public enum eButtonStyle
	{
		/// <summary>
		/// The click fires when the finger is lifted, after a press that began inside the rect.
		/// </summary>
		UP    = 0,
		/// <summary>
		/// The click fires as the touch goes down, or in drag mode once the press has settled for a
		/// moment.
		/// </summary>
		DOWN  = 1,
		/// <summary>
		/// The click stays true while a finger rests inside the rect, and Update does not reset it
		/// at the start of each frame.
		/// </summary>
		HOLD  = 2,
	}
	
	//按钮的类型
	public enum eButtonType
	{
		NORMAL = 0,	  //普通按钮
		MOVE = 1,	 //平移按钮
		/// <summary>
		/// OnGUI draws nothing for this type; Update handles its touches the same way as for the
		/// other types.
		/// </summary>
		SACLE = 2	//放缩按钮
	}	
	
	//按钮点击方式
	private eButtonStyle m_eBSStyle;
	
	//按钮的类型
	private eButtonType m_eBTType = eButtonType.MOVE;
	
	//是否激活
	private bool m_bActive = true;
	
	//是否点中
	private bool m_bArea;
	
	//是否已点击
	private bool m_bClick;
	
	//释放后是否需要在区域内滑动
	private bool m_bDrag;
	
	//是否在窗口内
	private bool m_bWindow;
	
	//按钮上的文字
	private string m_strText = string.Empty;
	
	//普通状态下的贴图
	private Texture2D m_texNormal;
	
	//按钮区域
	private Rect m_rectArea;
	
	//按钮的GUIStyle样式
	private GUIStyle m_gsButton;
	
	//点中后滑动的区域范围
	private float m_fMinDis = 10f;
	
	//坐标偏移量
	private Vector2 m_vecOffset;
	
	//按下屏幕的位置
	Vector2 m_vecPos;
	
	//按下屏幕的时间
	private float m_fDownTime;
	
	//是否已经按下
	private bool m_bDownDrag;
	
	//构造
	private CButton() {}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText, eButtonType eBTType, eButtonStyle eBSStyle, bool bDrag)
	{
		// All constructors follow one pattern: any field they don't take keeps its default, which
		// is style UP (the enum's zero value), type MOVE, drag off, empty text and window mode
		// off.
		m_bDrag    = bDrag;
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
	}

	//构造
	public CButton(Rect rect, Texture2D tex, eButtonType eBTType, eButtonStyle eBSStyle, bool bDrag)
	{
		m_bDrag    = bDrag;
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_rectArea = rect;
		m_texNormal = tex;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText, eButtonType eBTType, eButtonStyle eBSStyle)
	{
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, eButtonType eBTType, eButtonStyle eBSStyle)
	{
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_rectArea = rect;
		m_texNormal = tex;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText, eButtonType eBTType)
	{
		m_eBTType  = eBTType;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, eButtonType eBTType)
	{
		m_eBTType  = eBTType;
		m_rectArea = rect;
		m_texNormal = tex;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText)
{
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex)
	{
		m_rectArea = rect;
		m_texNormal = tex;
	}
	
	//构造
	public CButton(Rect rect)
	{
		// With only a rect, nothing is drawn until TexNormal is set, because OnGUI skips a null
		// texture and empty text.
		m_rectArea = rect;
	}
	

	//构造
	public CButton(Rect rect, Texture2D tex, string strText, eButtonType eBTType, eButtonStyle eBSStyle, Vector2 vecOffset, bool bDrag)
	{
		m_bDrag    = bDrag;
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		// Every constructor that takes vecOffset switches the button into window mode, so Update
		// subtracts the offset from touch points before testing them.
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
		m_vecOffset = vecOffset;
	}

	//构造
	public CButton(Rect rect, Texture2D tex, eButtonType eBTType, eButtonStyle eBSStyle, Vector2 vecOffset, bool bDrag)
	{
		m_bDrag    = bDrag;
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText, eButtonType eBTType, eButtonStyle eBSStyle, Vector2 vecOffset)
	{
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, eButtonType eBTType, eButtonStyle eBSStyle, Vector2 vecOffset)
	{
		m_eBSStyle = eBSStyle;
		m_eBTType  = eBTType;
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText, eButtonType eBTType, Vector2 vecOffset)
	{
		m_eBTType  = eBTType;
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, eButtonType eBTType, Vector2 vecOffset)
	{
		m_eBTType  = eBTType;
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, string strText, Vector2 vecOffset)
{
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_strText   = strText;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Texture2D tex, Vector2 vecOffset)
{
		m_bWindow  = true;
		m_rectArea = rect;
		m_texNormal = tex;
		m_vecOffset = vecOffset;
	}
	
	//构造
	public CButton(Rect rect, Vector2 vecOffset)
{
		m_bWindow  = true;
		m_rectArea = rect;
		m_vecOffset = vecOffset;
	}
	
	//点击获取是否点击
	public bool Click 
	{
		// For UP and DOWN styles a true value lasts only until the next Update clears it; setting
		// it to false lets a caller consume the click sooner.
		get { return m_bClick; }
		set { m_bClick = value; }
	}
	
	//获取是否激活
	public bool Active 
	{
		// An inactive button neither draws nor reads touches, but Update still clears a pending
		// non-HOLD click.
		get { return m_bActive; }
		set { m_bActive = value; }
	}
	
	
	//按住时是否可以拖动
	public bool Drag
	{
		// Drag mode adds a MinDis distance test, between press and release for UP, between press
		// and settled position for DOWN, and against the last resting point for HOLD.
		get { return m_bDrag; }
		set { m_bDrag = value; }
	}

	//是否在窗口中
	public bool InWindow
	{
		// Selects which branch of Update runs: the one that applies Offset or the one that only
		// flips y.
		get { return m_bWindow; }
		set { m_bWindow = value; }
	}
	
	//区域
	public Rect Area
	{
		// Given in GUI coordinates with the origin at the top left, which is where touch points
		// are mapped before Contains is called.
		get { return m_rectArea; }
		set { m_rectArea = value; }
	}
	
	//非点击时的图片
	public Texture2D TexNormal
	{
		get { return m_texNormal; }
		set { m_texNormal = value; }
	}
	
	//按钮的GUIStyle样式
	public GUIStyle BtnStyle
	{
		// Passed to GUI.Label for the text only; the texture is drawn without it.
		get { return m_gsButton; }
		set { m_gsButton = value; }
	}
	
	//按钮的坐标偏移量
	public Vector2 Offset
    {
        // Used only in window mode, where a touch at GUI point (x, y) is tested as (x - Offset.x,
        // y - Offset.y).
        get { return m_vecOffset; }
        set { m_vecOffset = value; }
    }
	
	//点中后滑动的区域范围
	public float MinDis
	{
		// Distance in pixels between the mapped press point and a later point; it defaults to 10.
		get { return m_fMinDis; }
		set { m_fMinDis = value; }
	}
	
	//析构函数
	~CButton()
	{
		
	}
	
	//绘制按钮
	public void OnGUI()
	{
		//没激活则直接退出
		if (!m_bActive)
		{
			return;
		}
		
		// Drawing reads the rect, texture and text, plus m_bArea, the one value set by the touch
		// handling in Update.
		switch(m_eBTType)
		{
			case eButtonType.NORMAL:
				if (m_texNormal != null)
				{
					GUI.DrawTexture(m_rectArea, m_texNormal);
				}
				
				// The text is drawn after the texture in the same rect, so it appears on top of
				// it.
				if (m_strText != string.Empty)
				{
					GUI.Label(m_rectArea, m_strText, m_gsButton);
				}
				break;
			case eButtonType.MOVE:
				if (m_texNormal != null)
				{
					if (m_bArea)
					{
						// While a press that began inside the rect is still held (only the UP
						// style sets m_bArea), the texture is drawn two pixels lower so it looks
						// pushed in.
						GUI.DrawTexture(new Rect(m_rectArea.x, m_rectArea.y + 2, m_rectArea.width, m_rectArea.height), m_texNormal);
					}
					else
					{
						GUI.DrawTexture(m_rectArea, m_texNormal);
					}
				}
				
				if (m_strText != string.Empty)
				{
					if (m_bArea)
					{
						GUI.Label(new Rect(m_rectArea.x, m_rectArea.y + 2, m_rectArea.width, m_rectArea.height), m_strText, m_gsButton);
					}
					else
					{
						GUI.Label(m_rectArea, m_strText, m_gsButton);
					}
				}
				break;
			case eButtonType.SACLE:
				// Nothing is drawn for this type.
				break;
		}
		
		
	}
	
	//更新
	public void Update()
	{
		//如果已经点击，则点击之后变为false
		//Hold状态不需要写，因为手指抬起时直接为false
		if (m_bClick && m_eBSStyle != eButtonStyle.HOLD)
		{
			// Clearing first makes an UP or DOWN click true only for the frame in which it was
			// detected, so callers must read Click after this Update and before the next one.
			m_bClick = false;
		}
		
		
		//没激活直接退出
		if (!m_bActive)
		{
			// Returning after the clear means that if the button is deactivated mid-press, m_bArea
			// and m_bDownDrag keep their values until it is active again.
			return;
		}

		if (m_bWindow)  //窗口中
		{
			// In every style only one or two simultaneous touches are handled; with none or more
			// than two, the state is left as it was.
			switch(m_eBSStyle)
			{
				case eButtonStyle.UP:
				// -------------------- TOUCH UP --------------------
				if (Input.touchCount > 0 && Input.touchCount <= 2)
				{
						for (int i = 0; i < Input.touchCount; ++i)
						{
							if (Input.GetTouch(i).phase == TouchPhase.Began)
							{
								// The press point is stored even when it misses the rect, because
								// the drag test on release measures distance from it.
								m_vecPos = Input.GetTouch(i).position;

                                // Maps the touch to GUI space minus the offset: with Screen.height
                                // 800, offset (20, 30) and a touch at (100, 700), x becomes 80 and
                                // y becomes 800 - (700 + 30) = 70, which is the plain GUI point
                                // (100, 100) shifted by the offset.
                                m_vecPos.x = m_vecPos.x - m_vecOffset.x;
                                m_vecPos.y = m_vecPos.y + m_vecOffset.y;
								m_vecPos.y = Screen.height - m_vecPos.y;
								
								if (m_rectArea.Contains(m_vecPos))
								{
									// Only a hit sets m_bArea and only a release clears it, so a
									// later press outside the rect leaves it unchanged.
									m_bArea = true;  //表示点中
								}
							}
							else if(Input.GetTouch(i).phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								if (m_bArea)  //前面确定是点中
								{
									// Cleared before the checks, so any release ends the press
									// whether or not it counts as a click.
									m_bArea = false;
									
									if (m_bDrag)  //松开后在区域内滑动也算点击有效
									{
										Vector2 vecOut = Input.GetTouch(i).position;
									
                                        vecOut.x = vecOut.x - m_vecOffset.x;
                                        vecOut.y = vecOut.y + m_vecOffset.y;
                                        vecOut.y = Screen.height - vecOut.y;
										
										// Example: for a press mapped to (50, 40), a release at
										// (56, 48) is exactly 10 pixels away and counts with the
										// default MinDis; a release at (58, 48) is about 11.3 away
										// and does not.
										if (m_rectArea.Contains(vecOut) && Vector2.Distance(m_vecPos, vecOut) <= m_fMinDis)
										{
											m_bClick = true;
										}
										
										
									}
									else  //直接点击区域内，如果滑动则算无效（和iPhone手机点击时间检测类似）
									{
										// Without drag only the release point matters, so the
										// finger may slide anywhere as long as it lifts inside the
										// rect.
										m_vecPos = Input.GetTouch(i).position;
									
                                        m_vecPos.x = m_vecPos.x - m_vecOffset.x;
                                        m_vecPos.y = m_vecPos.y + m_vecOffset.y;
										m_vecPos.y = Screen.height - m_vecPos.y;
									
										if (m_rectArea.Contains(m_vecPos))
										{
											m_bClick = true;
										}
									}
								}
							}
						}
					}
					break;
					
				case eButtonStyle.DOWN:
					//-------------------- TOUCH DOWN --------------------
					if (Input.touchCount > 0 && Input.touchCount <= 2)
					{
						for (int i = 0; i < Input.touchCount; ++i)
						{
							if (m_bDrag)  //滑动模式
							{
								//确保一次点中事件之内点击事件只触发一次
								if (!m_bDownDrag)
								{
									if (Input.GetTouch(i).phase == TouchPhase.Began)
									{
										// m_bDownDrag marks one press in progress, so further
										// Began touches are ignored until the timer check below
										// clears it.
										m_bDownDrag   = true;
									
										// Records the start of the 0.015 s window; within this
										// frame the elapsed time is zero, so the timer check
										// cannot fire yet.
										m_fDownTime   = Time.timeSinceLevelLoad;
										
										
										Vector2 vecBegin = Input.GetTouch(i).position;
                                        vecBegin.x = vecBegin.x - m_vecOffset.x;
                                        vecBegin.y = vecBegin.y + m_vecOffset.y;
										vecBegin.y    = Screen.height - vecBegin.y;
									
										//这里的测试只是为了区域内有效点击
										if (m_rectArea.Contains(vecBegin))
										{
											// m_vecPos is updated only when the press lands inside
											// the rect; a miss keeps the previous point.
											m_vecPos   = Input.GetTouch(i).position;
									
                                            m_vecPos.x = m_vecPos.x - m_vecOffset.x;
                                            m_vecPos.y = m_vecPos.y + m_vecOffset.y;
											m_vecPos.y = Screen.height - m_vecPos.y;
										}
									}
								}
								
								if (m_bDownDrag)
								{
									//达到上面的目的
									if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
									{
										// A release before the timer check has run is tested with
										// the same rect and distance rule; it does not clear
										// m_bDownDrag, which only the timer check does.
										Vector2 vecEnd = Input.GetTouch(i).position;
                                        vecEnd.x = vecEnd.x - m_vecOffset.x;
                                        vecEnd.y = vecEnd.y + m_vecOffset.y;
										vecEnd.y   = Screen.height - vecEnd.y;
									
                                        // As in the non-window branch, a release counts inside the
                                        // rect and within m_fMinDis of the press.
                                        if (m_rectArea.Contains(vecEnd) && Vector2.Distance(m_vecPos, vecEnd) <= m_fMinDis)
                                        {
                                            m_bClick = true;
                                        }
									}
								}
								
								
								//只用来在区域之内滑动有效、区域外滑动无效，不影响上面的点击区域有效性
								if (m_bDownDrag && Time.timeSinceLevelLoad - m_fDownTime > 0.015f)
								{
									// Clearing here lets each press yield at most one click from
									// this check and lets the next Began start a new press.
									m_bDownDrag = false;
									
									Vector2 vecDragging = Input.GetTouch(i).position;
									
                                    vecDragging.x = vecDragging.x - m_vecOffset.x;
                                    vecDragging.y = vecDragging.y + m_vecOffset.y;
                                    vecDragging.y     = Screen.height - vecDragging.y;
									
									// Example: for a press at (50, 50), if the same touch is at
									// (53, 54) on the first frame more than 0.015 s later, it is 5
									// pixels away and a click fires while the finger is still
									// down.
									if (m_rectArea.Contains(vecDragging) && Vector2.Distance(m_vecPos, vecDragging) <= m_fMinDis)
									{
										m_bClick = true;
									}
								}
							}
							else   //直接点击
							{
								// Without drag, the click fires in the Began frame whenever the
								// press lands inside the rect.
								if (Input.GetTouch(i).phase == TouchPhase.Began)
								{
								
									m_vecPos = Input.GetTouch(i).position;
								
                                    m_vecPos.x = m_vecPos.x - m_vecOffset.x;
                                    m_vecPos.y = m_vecPos.y + m_vecOffset.y;
									m_vecPos.y = Screen.height - m_vecPos.y;
								
									if (m_rectArea.Contains(m_vecPos))
									{
										m_bClick = true;
									}
								}
							}
						}
					}
					break;
					
				case eButtonStyle.HOLD:
					//-------------------- TOUCH STATIONARY --------------------
					if (Input.touchCount > 0 && Input.touchCount <= 2)
					{
						for (int i = 0; i < Input.touchCount; ++i)
						{
							if (m_bDrag)   //滑动模式
							{
								if (m_bClick)  //屏幕一点击
								{
									// In drag mode a held click is dropped once the finger leaves
									// the rect or moves more than MinDis from the point where it
									// last rested.
									Vector2 vecIn = Input.GetTouch(i).position;
                                    vecIn.x = vecIn.x - m_vecOffset.x;
                                    vecIn.y = vecIn.y + m_vecOffset.y;
									vecIn.y     = Screen.height - vecIn.y;
								
									if (!m_rectArea.Contains(vecIn) || Vector2.Distance(m_vecPos, vecIn) > m_fMinDis)  //点击后，范围之外直接算放手(但事实还可以继续滑动，只是这里会算不同的逻辑分支)
									{
										m_bClick = false;
									}
								}
							}
							else  //直接点击
							{
								if (m_bClick)
								{
									// Without drag the current point replaces m_vecPos, and only
									// leaving the rect drops the click.
									m_vecPos = Input.GetTouch(i).position;
                                    m_vecPos.x = m_vecPos.x - m_vecOffset.x;
                                    m_vecPos.y = m_vecPos.y + m_vecOffset.y;
									m_vecPos.y = Screen.height - m_vecPos.y;
								
									if (!m_rectArea.Contains(m_vecPos))
									{
										m_bClick = false;
									}
								}
							}
							
							// A Stationary touch inside the rect sets or keeps the click and moves
							// m_vecPos to its position, so the drag distance is measured from the
							// latest resting point; the Began and Moved phases alone never set the
							// click.
							if (Input.GetTouch(i).phase == TouchPhase.Stationary)
							{
								m_vecPos = Input.GetTouch(i).position;
								
                                m_vecPos.x = m_vecPos.x - m_vecOffset.x;
                                m_vecPos.y = m_vecPos.y + m_vecOffset.y;
								m_vecPos.y = Screen.height - m_vecPos.y;
								
								if (m_rectArea.Contains(m_vecPos))
								{
									m_bClick = true;
								}
							}
							else if (Input.GetTouch(i).phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								// An ending touch clears the click, though a later touch in the
								// same loop that rests inside the rect sets it again.
								m_bClick = false;
							}
						}
					}
					break;
			}
		}
		else  //没加偏移量，即按点击位置和实际位置无偏移
		{
			// The same per-style logic as the window branch, except that touch points are only
			// flipped vertically, with no offset.
			switch(m_eBSStyle)
			{
				case eButtonStyle.UP:
					// -------------------- TOUCH UP --------------------
					if (Input.touchCount > 0 && Input.touchCount <= 2)
					{
						for (int i = 0; i < Input.touchCount; ++i)
						{
							if (Input.GetTouch(i).phase == TouchPhase.Began)
							{
								m_vecPos = Input.GetTouch(i).position;
							
								// Flips the bottom-left touch origin to the GUI's top-left origin:
								// on an 800-pixel-high screen a touch at y 700 becomes y 100.
								m_vecPos.y = Screen.height - m_vecPos.y;
								
								if (m_rectArea.Contains(m_vecPos))
								{
									m_bArea = true;
								}
							}
							else if(Input.GetTouch(i).phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								if (m_bArea)
								{
									m_bArea = false;
									
									if (m_bDrag)
									{
										Vector2 vecOut = Input.GetTouch(i).position;
									
										// The release must stay within MinDis of the stored press
										// point as well as inside the rect.
										vecOut.y   = Screen.height - vecOut.y;
										
										if (m_rectArea.Contains(vecOut) && Vector2.Distance(m_vecPos, vecOut) <= m_fMinDis)
										{
											m_bClick = true;
										}
									}
									else
									{
										// Without drag, a release anywhere inside the rect counts,
										// however far the finger slid.
										m_vecPos = Input.GetTouch(i).position;
									
										m_vecPos.y = Screen.height - m_vecPos.y;
									
										if (m_rectArea.Contains(m_vecPos))
										{
											m_bClick = true;
										}
									}
								}
							}
						}
					}
					break;
					
				case eButtonStyle.DOWN:
					//-------------------- TOUCH DOWN --------------------
					if (Input.touchCount > 0 && Input.touchCount <= 2)
					{
						for (int i = 0; i < Input.touchCount; ++i)
						{
							if (m_bDrag)
							{
								if (!m_bDownDrag)
								{
									if (Input.GetTouch(i).phase == TouchPhase.Began)
									{
										// As in window mode, one press is tracked at a time, and
										// it starts the 0.015 s timer.
										m_bDownDrag   = true;
									
										m_fDownTime   = Time.timeSinceLevelLoad;
										
										
										Vector2 vecBegin = Input.GetTouch(i).position;
										vecBegin.y    = Screen.height - vecBegin.y;
									
										if (m_rectArea.Contains(vecBegin))
										{
											m_vecPos   = Input.GetTouch(i).position;
									
											m_vecPos.y = Screen.height - m_vecPos.y;
										}
									}
								}
								
								if (m_bDownDrag)
								{
									if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
									{
										Vector2 vecEnd = Input.GetTouch(i).position;
										
										vecEnd.y   = Screen.height - vecEnd.y;
									
										// The release is tested with the rect and m_fMinDis.
										if (m_rectArea.Contains(vecEnd) && Vector2.Distance(m_vecPos, vecEnd) <= m_fMinDis)
										{
											m_bClick = true;
										}
									}
								}
								
								// Once the timer has passed, the touch's current position decides
								// a single click, and the press ends.
								if (m_bDownDrag && Time.timeSinceLevelLoad - m_fDownTime > 0.015f)
								{
									m_bDownDrag = false;
									
									Vector2 vecDragging = Input.GetTouch(i).position;
									vecDragging.y     = Screen.height - vecDragging.y;
									
									if (m_rectArea.Contains(vecDragging) && Vector2.Distance(m_vecPos, vecDragging) <= m_fMinDis)
									{
										m_bClick = true;
									}
								}
							}
							else
							{
								if (Input.GetTouch(i).phase == TouchPhase.Began)
								{
									m_vecPos = Input.GetTouch(i).position;
								
									m_vecPos.y = Screen.height - m_vecPos.y;
								
									if (m_rectArea.Contains(m_vecPos))
									{
										m_bClick = true;
									}
								}
							}
						}
					}
					break;
					
				case eButtonStyle.HOLD:
					//-------------------- TOUCH STATIONARY --------------------
					if (Input.touchCount > 0 && Input.touchCount <= 2)
					{
						for (int i = 0; i < Input.touchCount; ++i)
						{
							if (m_bDrag)
							{
								if (m_bClick)
								{
									Vector2 vecIn = Input.GetTouch(i).position;
								
									vecIn.y     = Screen.height - vecIn.y;
								
									// The distance is measured from the last Stationary position,
									// not from where the touch began.
									if (!m_rectArea.Contains(vecIn) || Vector2.Distance(m_vecPos, vecIn) > m_fMinDis)
									{
										m_bClick = false;
									}
								}
							}
							else
							{
								if (m_bClick)
								{
									m_vecPos = Input.GetTouch(i).position;
								
									m_vecPos.y = Screen.height - m_vecPos.y;
								
									if (!m_rectArea.Contains(m_vecPos))
									{
										m_bClick = false;
									}
								}
							}
							
							// Resting inside the rect holds the click and re-anchors m_vecPos for
							// the drag distance test.
							if (Input.GetTouch(i).phase == TouchPhase.Stationary)
							{
								m_vecPos = Input.GetTouch(i).position;
								
								m_vecPos.y = Screen.height - m_vecPos.y;
								
								if (m_rectArea.Contains(m_vecPos))
								{
									m_bClick = true;
								}
							}
							else if (Input.GetTouch(i).phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								// Lifting or cancelling a touch ends the hold unless a later touch
								// in the loop rests inside the rect.
								m_bClick = false;
							}
						}
					}
					break;
			}
		}
	}
}
