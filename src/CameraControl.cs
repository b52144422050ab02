/*
 * Trigger volumes that drive the shared camera state in SmoothFollow as the player enters and
 * leaves them. A zoom volume sets the zoom from its width and position. X and Y volumes stop
 * camera motion on their axes and pick a held coordinate that is clamped to the volume's extent.
 * On exit, the camera either zooms out first or goes straight back, depending on whether the zoom
 * still differs from the view size.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	public bool m_bZoom  = false;
	public bool m_bX     = false;
	public bool m_bY     = false;
	
	private Transform m_tfSelf;
	
	private void Awake()
	{		
		m_tfSelf  = transform;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "tag_Player")
		{
			// The zoom block runs first, so a volume that also has an axis flag ends in a stop
			// state rather than ST_ZOOMIN.
			if (m_bZoom)
			{	
				SmoothFollow.s_fZoomScale = m_tfSelf.localScale.x * 0.33333f;
				SmoothFollow.s_fZoomPos   = m_tfSelf.position.x;
				SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_ZOOMIN;
			}
			// This is skipped when the camera is already in ST_STOP, so the held coordinates from
			// the first volume entered stay in place.
			if (m_bX && m_bY && SmoothFollow.s_eSTMoveType != SmoothFollow.eSFType.ST_STOP)
			{
				SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_STOP;
				// Each axis holds the nearer edge when the camera is outside the volume, and
				// otherwise its current coordinate. Centre x 50 and scale 20 give edges 40 and 60,
				// so a camera at x 63 holds 60 and one at 45 holds 45.
				if (SmoothFollow.s_tfSelf.position.x >= m_tfSelf.position.x + m_tfSelf.localScale.x * 0.5f)
				{
					SmoothFollow.s_fPosX         = m_tfSelf.position.x + m_tfSelf.localScale.x * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else if (SmoothFollow.s_tfSelf.position.x <= m_tfSelf.position.x - m_tfSelf.localScale.x * 0.5f)
				{
					SmoothFollow.s_fPosX         = m_tfSelf.position.x - m_tfSelf.localScale.x * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else
				{
					SmoothFollow.s_fPosX         = SmoothFollow.s_tfSelf.position.x;
					SmoothFollow.s_bImprove      = true;
				}
				if (SmoothFollow.s_tfSelf.position.y >= m_tfSelf.position.y + m_tfSelf.localScale.y * 0.5f)
				{
					SmoothFollow.s_fPosY         = m_tfSelf.position.y + m_tfSelf.localScale.y * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else if (SmoothFollow.s_tfSelf.position.y <= m_tfSelf.position.y - m_tfSelf.localScale.y * 0.5f)
				{
					SmoothFollow.s_fPosY         = m_tfSelf.position.y - m_tfSelf.localScale.y * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else
				{
					SmoothFollow.s_fPosY         = SmoothFollow.s_tfSelf.position.y;
					SmoothFollow.s_bImprove      = true;
				}
			}
			// Both-axis volumes end here; falling through would switch them to a single-axis stop.
			if (m_bX && m_bY)
				return;
			if (m_bX && SmoothFollow.s_eSTMoveType != SmoothFollow.eSFType.ST_STOPX)
			{
				SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_STOPX;
				if (SmoothFollow.s_tfSelf.position.x >= m_tfSelf.position.x + m_tfSelf.localScale.x * 0.5f)
				{
					SmoothFollow.s_fPosX         = m_tfSelf.position.x + m_tfSelf.localScale.x * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else if (SmoothFollow.s_tfSelf.position.x <= m_tfSelf.position.x - m_tfSelf.localScale.x * 0.5f)
				{
					SmoothFollow.s_fPosX         = m_tfSelf.position.x - m_tfSelf.localScale.x * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else
				{
					SmoothFollow.s_fPosX         = SmoothFollow.s_tfSelf.position.x;
					SmoothFollow.s_bImprove      = true;
				}
				return;
			}
			if (m_bY && SmoothFollow.s_eSTMoveType != SmoothFollow.eSFType.ST_STOPY)
			{
				SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_STOPY;
				if (SmoothFollow.s_tfSelf.position.y >= m_tfSelf.position.y + m_tfSelf.localScale.y * 0.5f)
				{
					SmoothFollow.s_fPosY         = m_tfSelf.position.y + m_tfSelf.localScale.y * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else if (SmoothFollow.s_tfSelf.position.y <= m_tfSelf.position.y - m_tfSelf.localScale.y * 0.5f)
				{
					SmoothFollow.s_fPosY         = m_tfSelf.position.y - m_tfSelf.localScale.y * 0.5f;
					SmoothFollow.s_bImprove      = true;
				}
				else
				{
					SmoothFollow.s_fPosY         = SmoothFollow.s_tfSelf.position.y;
					SmoothFollow.s_bImprove      = true;
				}
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "tag_Player")
		{
			// Zoom out only while this volume's zoom-in is still the active state, so a state that
			// another volume set in the meantime is left alone.
			if (m_bZoom && SmoothFollow.s_eSTMoveType == SmoothFollow.eSFType.ST_ZOOMIN)
			{
				SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_ZOOMOUT;
			}
			if (m_bX || m_bY)
			{
				if (SmoothFollow.s_eSTMoveType != SmoothFollow.eSFType.ST_BACK)
				{
					// Unless the camera is already going back, a zoom scale that differs from the
					// view size means it must zoom out before it goes back.
					if (SmoothFollow.s_fZoomScale != SmoothFollow.s_fViewSize)
					{
						SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_ZOOMOUT;
					}
					else
					{
						SmoothFollow.s_eSTMoveType = SmoothFollow.eSFType.ST_BACK;
					}
				}
			}
		}
	}
}
