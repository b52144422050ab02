/*
 * Breaks a whole bridge at once: Break calls Destroyed on every non-null box, crush and rotten bar
 * it lists, enabling each rotten bar first.
 */
using UnityEngine;

public class BrokenBridgeMNG : MonoBehaviour {

	public Box[]	 		m_BoxSection;
	public Crush[]	 		m_CrushSection;
	public RottenBar[] 		m_RottenSection;
	
	public void Break() {
		foreach(Box box in m_BoxSection) {
			if(box != null) {
				box.Destroyed();
			}
		}
		
		foreach(Crush crush in m_CrushSection) {
			if(crush != null) {
				crush.Destroyed();
			}
		}
		
		foreach(RottenBar rottenBar in m_RottenSection) {
			if(rottenBar != null) {
				if(!rottenBar.enabled) {
					rottenBar.enabled = true;
				}
				rottenBar.Destroyed();
			}
		}
	}
}
