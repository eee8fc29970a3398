/*
 * Groups DestroyableElements that each call Refresh when they break. Once every element is
 * Destroyed, it scores Points under TypeID, reports itself to the level, disables its TargetTag
 * and removes itself after five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestroyableTarget : MonoBehaviour 
{
	public DestroyableElement[] DestroyableElements;
	public int Points;
	public int VerticalOffset;
	public string TypeID = string.Empty;
	
	[HideInInspector]
	public bool Destroyed;


	public void Refresh()
	{
		// This guard makes scoring happen only once.
		if (Destroyed)
			return;
		
		// With an empty array the flag stays true, so the first Refresh scores.
		bool allDestroyed = true;
		
		foreach(DestroyableElement de in DestroyableElements)
		{
			if (!de.Destroyed)
			{
				allDestroyed = false;
				break;
			}
		}
		
		if (allDestroyed)
		{
			Destroyed = true;
			Level.ActiveLevel.AddScoreElement (TypeID, Points);
			Level.ActiveLevel.TargetDestroyed (gameObject);
	
			GetComponentInChildren<TargetTag>().enabled = false;
			StartCoroutine(DestroyObject());
		}
	}

	/// <summary>
	/// Removes the target without scoring.
	/// </summary>
	public void RemoveObject()
	{
		StartCoroutine(DestroyObject());
	}
	
	
	
	protected virtual IEnumerator DestroyObject()
	{
		yield return new WaitForSeconds(5);
		Destroy (gameObject);
	}
}
