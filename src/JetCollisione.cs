/*
 * Breaks the attached DestroyableElement at once when a collider on layer 15 or 1 enters.
 */
using UnityEngine;

public class JetCollisione : MonoBehaviour
{
	protected virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 15 || other.gameObject.layer == 1) 
		{
			GetComponent<DestroyableElement>().DestroyTarget(0);
		}
	}
}
