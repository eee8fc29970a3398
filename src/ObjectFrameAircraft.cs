/*
 * Stores one frame of aircraft state as plain public fields on top of ObjectFrame, with no logic
 * of its own.
 */
using UnityEngine;

public class ObjectFrameAircraft : ObjectFrame
{
	public eAereoState StatoAereo;
	
	public float AsseH;
	public float AsseV;
	
	public float Potenza;
	public float Airbrake;
	
	// Public Camera, Hook e Refuel
	public Vector3 CameraGroupPosition = Vector3.zero;
	public Vector3 CameraGroupEulerAngles = Vector3.zero;
	public bool HookVisible = false;
	public bool RefuelVisible = false;
	
	// Gear - Engines - Wings - Flaps
	public eGearState GearState;
	/// <summary>
	/// Gear state and engine angle have no initializer, so they take their type defaults.
	/// </summary>
	public float EnginesAngle;
	public float WingsAngle = 0.0f;
	public float Flaps = 0.0f;
}
