using UnityEngine;

/// <summary>
/// The state of the player's aircraft.
/// </summary>
public class StateManager : MonoBehaviour
{
	public static StateManager ActiveStateManager;

	[HideInInspector]
	public eAereoState Stato;
	[HideInInspector]
	public string AtterratoIn; // nome dell'hangar in cui è atterrato

	public float Altitude // in metri
	{
		get { return transform.position.y; }
	}

	public float Velocita
	{
		get { return GetComponent<Rigidbody>().velocity.magnitude; }
	}

	void Awake()
	{
		ActiveStateManager = this;
	}
}
