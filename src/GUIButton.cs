/*
 * Holds per-button flags that a touch manager sets and UI scripts read and clear. The properties
 * only store and return values.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour
{
	private bool m_bArea;
	private bool m_bClick;
	private bool m_bActive = true;
	private bool m_bDrag;
	private bool m_bMove;
	
	public bool Area
	{
		get
		{
			return m_bArea;
		}
		set
		{
			m_bArea = value;
		}
	}
	
	/// <summary>
	/// Click stays true until a reader or the manager sets it back to false.
	/// </summary>
	public bool Click
	{
		get
		{
			return m_bClick;
		}
		set
		{
			m_bClick = value;
		}
	}
	
	public bool Active
	{
		get
		{
			return m_bActive;
		}
		set
		{
			m_bActive = value;
		}
	}
	
	public bool Drag
	{
		get
		{
			return m_bDrag;
		}
		set
		{
			m_bDrag = value;
		}
	}
	
	public bool Move
	{
		get
		{
			return m_bMove;
		}
		set
		{
			m_bMove = value;
		}
	}
}
