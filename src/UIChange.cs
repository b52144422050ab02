/*
 * ChangeUI stores the target scene and loads the loading scene, where Awake loads the stored
 * target and clears it.
 */
using UnityEngine;

//场景过渡
public class UIChange : MonoBehaviour
{
	public static string s_strName = string.Empty;	//下个场景的名字

	void Awake()
	{
		if( s_strName != string.Empty )
		{
			Application.LoadLevel( s_strName );
		}

		s_strName = string.Empty;
	}

	//切换场景方法
	static public void ChangeUI( string strName )
	{		
		s_strName = strName;
		
		Application.LoadLevel( "LoadingChangeUI" );
	}
}
