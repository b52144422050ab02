/*
 * Tracks how many instances are visible in one shared static count, keeping s_TMMNG enabled while
 * any are.
 */
using UnityEngine;

public class TerrainCount : MonoBehaviour {
	public static int s_nCount;
	public TerrainManager s_TMMNG;
	
	void OnBecameVisible()
	{
		s_nCount++;
		if( s_TMMNG.enabled == false )
		{
			s_TMMNG.enabled = true;
		}
	}
	
	void OnBecameInvisible()
	{
		s_nCount--;
		// Only the last instance to leave view disables the manager.
		if( s_TMMNG.enabled == true && s_nCount == 0 )
		{
			s_TMMNG.enabled = false;
		}
	}
}
