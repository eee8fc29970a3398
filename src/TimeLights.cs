/*
 * Blinks this object's first child on every CicleTime seconds, with a separate coroutine switching
 * it off OnTime seconds later; runs only when an active level with an aircraft exists.
 */
using UnityEngine;
using System.Collections;

public class TimeLights : MonoBehaviour {

	public float CicleTime = 2f;
	public float OnTime = 1f;

	private bool LightsOn;
	private GameObject LightsGroup;

	// Use this for initialization
	void Start () {
		if(Level.ActiveLevel != null && Level.ActiveLevel.ActiveAircraft.gameObject != null){
			LightsGroup = transform.GetChild(0).gameObject;
			StartCoroutine( updateValue () );
		}
	}


	private IEnumerator updateValue () {
		while (true) {
			LightsOn = true;
			LightsGroup.SetActive(LightsOn);
			// Each cycle's off-timer runs independently, so with CicleTime 2 and OnTime 3 the off
			// at 3s darkens lights switched on at 2s.
			StartCoroutine( updateValueOff () );
			yield return new WaitForSeconds( CicleTime );
		}
	}
	
	private IEnumerator updateValueOff () {
		yield return new WaitForSeconds( OnTime );
		LightsOn = false;
		LightsGroup.SetActive(LightsOn);
	}
}
