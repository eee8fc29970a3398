using UnityEngine;
using System.Collections;

public class EnBase : MonoBehaviour
{
	[HideInInspector]
	public bool Revealed;
	[HideInInspector]
	public bool Acquirable; //viene usato dai jet il giocatore è alla distanza che può essere acquisito come obiettivo
	[HideInInspector]
	public bool Acquired; //viene usato dai razzi messi a terra
	protected bool destroyed = false;

	public int Ammo;
	public float AcquireFromAltitude = 100.0f;
	public float AcquireFromDistance = 4000; //viene vista sotto i 4000 metri dai missili posizionati nelle basi
	public float AcquireMinDistance = 2000; // viene vista entro i 2000 metri dagli Jet
	public bool ShowIls = true;
	

	/// <summary>
	/// Only an object on layer 8 starts the search loop, and only while this base is not destroyed.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 8 && !destroyed)
		{
			enabled = true;
			Revealed = true;		
			StartCoroutine("SearchTarget");
		}
	}

	protected virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == 8)
		{
			enabled = false;
			Revealed = false;
			Acquired = false;
			Acquirable = false;
			StopCoroutine ("SearchTarget");
		}
	}
		
	public void DestroyEnBase()
	{
		StopCoroutine ("SearchTarget");
		enabled = false;
		Revealed = false;
		Acquired = false;
		Acquirable = false;
		destroyed = true;
	}

	/// <summary>
	/// Rechecked every 0.4 s. With the defaults, an aircraft at 50 m altitude and 3000 m away is
	/// not acquirable. At 150 m and 3000 m it is acquirable and acquired. At 150 m and 5000 m it is
	/// only acquirable.
	/// </summary>
	protected virtual IEnumerator SearchTarget()
	{
		while (true)
		{
			
			float distance = Vector3.Distance(transform.position, Level.ActiveLevel.ActiveAircraft.transform.position);

			// With no ammo, both flags stay cleared.
			if (Ammo > 0)
			{
				if (Level.ActiveLevel.ActiveAircraft.Altitude > AcquireFromAltitude ||
					distance < AcquireMinDistance)
				{
					Acquirable = true;
		
					if (distance < AcquireFromDistance)
					{
						Acquired = true;
					}
					else
					{
						Acquired = false;
					}			
				}
				else
				{
					Acquirable = false;
					Acquired = false;
				}
			}
			else
			{
				Acquirable = false;
				Acquired = false;
			}
			yield return new WaitForSeconds(0.4f);
		}
	}
}
