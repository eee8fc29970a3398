using UnityEngine;

/// <summary>
/// One step of a level, started and updated by the Level.
/// </summary>
public class LevelStep
{
	public bool Accomplished;
	public float AltLimit;
	public GameObject TargetGO;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
