using UnityEngine;

public class BrokenBridgeMNG : MonoBehaviour {

	public Box[]	 		m_BoxSection;
	public Crush[]	 		m_CrushSection;
	public RottenBar[] 		m_RottenSection;
	
	/// <summary>
	/// Each piece runs its own Destroyed; null slots in the arrays are skipped.
	/// </summary>
	public void Break() {
		foreach(Box tfBox in m_BoxSection) {
			if(tfBox != null) {
				tfBox.Destroyed();
			}
		}
		
		foreach(Crush tfCrush in m_CrushSection) {
			if(tfCrush != null) {
				tfCrush.Destroyed();
			}
		}
		
		foreach(RottenBar tfRot in m_RottenSection) {
			if(tfRot != null) {
				// Re-enabled first, as RottenBar may be disabled while off screen.
				if(!tfRot.enabled) {
					tfRot.enabled = true;
				}
				tfRot.Destroyed();
			}
		}
	}
}
