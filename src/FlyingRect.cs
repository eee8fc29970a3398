/*
 * Raises RectHit with empty event args whenever a collider named FuseCollider enters this object's
 * trigger.
 */
using UnityEngine;
using System;

public class FlyingRect : MonoBehaviour {

	#region Events
	protected virtual void OnRectHit(EventArgs e)
	{
		if (RectHit != null)
			RectHit (this, e);
	}
		
	public event EventHandler RectHit;

	#endregion

	void OnTriggerEnter(Collider other) {
		if (other.name == "FuseCollider") {
			this.OnRectHit (EventArgs.Empty);
		}
	}
}
