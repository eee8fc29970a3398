/*
 * Tracks the health of one breakable part. When health reaches zero or DestroyTarget is called, a
 * coroutine disables the collider, tells the parent DestroyableTarget, swaps the intact objects
 * for the destroyed ones and lets the rigidbodies fall. It can also spawn an explosion and push
 * the pieces apart, then removes the part after five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestroyableElement : MonoBehaviour
{
	public GameObject[] ActiveGameObjects;
	public GameObject[] DestroyedGameObjects;
	public string ExplosionName;
	public GameObject ExplosionCenter;

	public int VerticalOffset;

	public float ExplosionForce = 1000 * 1000; 
	public float ExplosionRange = 1000;   

	public int InitialHealth = 20;

	public bool RemoveDestroyed = true;
	
	[HideInInspector]
	public int Health;
	[HideInInspector]
	public bool Destroyed;

	

	/// <summary>
	/// Destroyed variants start hidden so that only the intact models show until DestroyObject
	/// reveals them.
	/// </summary>
	void Awake()
	{
		Health = InitialHealth;
		foreach(GameObject go in DestroyedGameObjects)
		{
			go.SetActive (false);
		}
	}
	
	public virtual bool Hit (int Damage)
	{
		Health -= Damage;
		// With InitialHealth 20, two hits of 12 leave Health at 8 and then -4, so only the second
		// hit returns true.
		if (Health <= 0)
		{			
			DestroyTarget (0.0f);
			return true;
		}
		return false;
	}
	
	public void DestroyTarget(float delay)
	{
		// Destroyed is set before the coroutine's first yield, so repeated calls during the delay
		// start no second coroutine.
		if (Destroyed)
			return;
		StartCoroutine (DestroyObject(delay));
	}
	
	protected virtual IEnumerator DestroyObject(float delay) 
	{
		Destroyed = true;
		
		yield return new WaitForSeconds(delay);
		
		transform.GetComponent<Collider>().enabled = false;
		
		// The parent must carry a DestroyableTarget, and this element already counts as Destroyed
		// when Refresh checks it.
		transform.parent.GetComponent<DestroyableTarget>().Refresh();
		

		foreach(GameObject go in ActiveGameObjects)
		{
			Destroy(go);
		}
	
		foreach(GameObject go in DestroyedGameObjects)
		{
			go.SetActive (true);
		}
			
		foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
		{
			rb.isKinematic = false;
		}
		
		GameObject goExplosion = null;
		
		if (!string.IsNullOrEmpty(ExplosionName))
		{
			// The explosion spawns at ExplosionCenter if one is set, otherwise at this object.
			goExplosion = (GameObject) Instantiate (Resources.Load("Explosions/" + ExplosionName), (ExplosionCenter != null ? ExplosionCenter.transform : transform).position, Quaternion.identity);
			goExplosion.transform.parent = transform;
		}
		
		if (ExplosionCenter != null)
		{	
			foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
			{
				rb.AddExplosionForce(ExplosionForce, ExplosionCenter.transform.position, ExplosionRange);
			}
		}

		// The pieces stay for five seconds, and the explosion is destroyed even when
		// RemoveDestroyed is false.
		yield return new WaitForSeconds(5);

		if (RemoveDestroyed)
			Destroy (gameObject);
		Destroy (goExplosion);
	}
}
