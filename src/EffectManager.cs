/*
 * Plays the particle system on this object when its renderer comes into view and stops it when the
 * renderer leaves view.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

	void OnBecameVisible(){
		this.transform.particleSystem.Play();
	}
	
	void OnBecameInvisible(){
		this.transform.particleSystem.Stop();
	}
  
}
