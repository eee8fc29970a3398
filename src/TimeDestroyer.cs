using UnityEngine;

public class TimeDestroyer : MonoBehaviour {


	public float Delay; // in seconds

	[HideInInspector]
	public OnDestroyed Destroyed;

	void FixedUpdate () {

		// Destroy is deferred to end of frame, so Destroyed fires and Delay keeps decrementing
		// until then.
		if(Delay <= 0f){
			Destroy(this.gameObject);
			if(Destroyed!=null){
				Destroyed();
			}
		}

		Delay -= Time.deltaTime;
	}
}
