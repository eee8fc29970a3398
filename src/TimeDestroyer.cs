using UnityEngine;

public class TimeDestroyer : MonoBehaviour {


	public float Delay; // in seconds

	[HideInInspector]
	public OnDestroyed Destroyed;

	void FixedUpdate () {

		// Destroy is deferred to end of frame; disabling stops the fixed steps left in this frame
		// from firing Destroyed again.
		if(Delay <= 0f){
			Destroy(this.gameObject);
			enabled = false;
			if(Destroyed!=null){
				Destroyed();
			}
		}

		Delay -= Time.deltaTime;
	}
}
