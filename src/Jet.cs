using UnityEngine;
using System.Collections;

/// <summary>
/// Attack mode steers MainTransform toward a point behind the player. Search mode leaves velocity
/// to computeMode.
/// </summary>
public class Jet : MonoBehaviour
{
	public Transform MainTransform; 
	public GameObject lod; // da usare per loll su rotazione aereo oltre le modifiche dell'animator

	public float TargetSpeed = 300f; //velocità da raggiungere quando si è distanti dal player
	public float MinSpeed = 100f; // velocità stallo 
	public float MaxSpeed = 400f; // velocità max del jet
	public float YawFactor = 0.1f; //fattore che imposta la velocitò di rotazione rispetto al player  
	public float SpeedFactor = 0.1f; // fattore che imposta la velocitò di raggiungimento della velocità da raggiungere (interpolazione con currentSpeed)

	public float EnemyModeSearchInterval = 7f; //intervallo di tempo massimo di ricerca da parte del Jet
	public float EnemyModeAttackInterval = 10f; //intervallo di tempo massimo di attacco da parte del Jet
	public float ViewAngle = 80f; // angolo di vista del Jet verso il player

	protected float lastOrientationY;

	protected float currentSpeed; //velocità corrente
	protected float currentXAngle; // angolo corrente rispetto a x
	protected float targetXAngle; //angolo da raggiungere rispetto a x (interpolazione con currentXAngle)
	protected float targetSpeed; //velocità da raggiungere rispetto
	protected DestroyableTarget destroyableTarget;
	protected float currentAVelocity;
	protected bool attackMode = true; //se la variabile è VERA il Jet è in modo attacco se FALSA è in modo di ricerca

	protected JetGUN jetGun;


	protected void Start()
	{	
		targetSpeed = TargetSpeed;
		currentSpeed = TargetSpeed;
		MainTransform.GetComponent<Rigidbody>().velocity = Vector3.forward * currentSpeed; //inizializzo la velocità iniziale
		lastOrientationY = MainTransform.eulerAngles.y;
		destroyableTarget = MainTransform.GetComponent<DestroyableTarget>();

		jetGun = GetComponent<JetGUN>();

		StartCoroutine(computeMode());
	}
	
	protected  void  FixedUpdate ()
	{
		// Velocity is not rewritten here, so a searching jet keeps the heading computeMode gave
		// it.
		if (destroyableTarget.Destroyed || !attackMode)
			return;
		
		if (Master.GameState == eGameState.PLAYING && Level.ActiveLevel.ActiveAircraft.transform != null)
		{
			//calcolo la velocità da raggiungere ed il target da affrontare in base alla distanza dal player
			float distance = Vector3.Distance(Level.ActiveLevel.ActiveAircraft.transform.position, MainTransform.position); 
			Vector3 nextPosition;
			// Past 800 m it cruises at TargetSpeed to a point 500 m behind and 150 m above.
			// Nearer, it matches the player's speed, clamped (player at 50 gives 100), aiming 80 m
			// behind and 70 m up.
			if (distance > 800f) //se il jet nemico è lontano dal player
			{
				targetSpeed = TargetSpeed;
				nextPosition = Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.transform.up * 150f + Level.ActiveLevel.ActiveAircraft.transform.forward * -500f; // calcolo posizione dietro al player e leggermente sopra ad esso
			}
			else
			{
				targetSpeed = Mathf.Clamp(Level.ActiveLevel.ActiveAircraft.Velocita, MinSpeed, MaxSpeed); // con la velocità del player clampata tra minimo e massimo
				nextPosition = Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.transform.up * 70f + Level.ActiveLevel.ActiveAircraft.transform.forward * -80f; //posizione del player leggermente dietro al player
			}
				
			//effettuo il calcolo per rotazione 
			float Step = Time.deltaTime * YawFactor;
			// Degrees per second turned since the previous step, later doubled to bank the lod
			// model.
			float lastYaw = Mathf.DeltaAngle(MainTransform.eulerAngles.y, lastOrientationY) / Time.deltaTime;
			lastOrientationY = MainTransform.eulerAngles.y;
					
			// Steering is horizontal only. It turns at most YawFactor * deltaTime radians per
			// step, e.g. 0.1 * 0.02 = 0.002.
			Vector3 pos = new Vector3(nextPosition.x, 0, nextPosition.z);
			Vector3 fwd = pos - new Vector3(MainTransform.position.x, 0, MainTransform.position.z);
			
			Vector3 newFwd = Vector3.RotateTowards(new Vector3(MainTransform.forward.x, 0, MainTransform.forward.z), fwd, Step, 0.0f);//ritorna un vettore di rotazione per raggiungere il target	
			
			if (MainTransform.position.y < Level.ActiveLevel.ActiveAircraft.transform.position.y) //se la posizione del jet è inferiore a quella del player
			{
				// A negative x angle lifts the nose, so the jet climbs toward a higher player.
				targetXAngle = -5f;
			}
			else
			{
				targetXAngle = 5f;
			}
			currentXAngle = Mathf.LerpAngle(MainTransform.eulerAngles.x, targetXAngle, Time.deltaTime); 
			
			MainTransform.rotation = Quaternion.LookRotation(newFwd);
			// Pitch is re-applied and roll zeroed on MainTransform; banking is shown only on lod.
			MainTransform.eulerAngles = new Vector3(currentXAngle, MainTransform.eulerAngles.y, 0f);
			lod.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(lod.transform.localEulerAngles.z, lastYaw * 2f ,Time.deltaTime));//la z per il roll
			

			// Velocity is overwritten every step, so physics forces do not carry over.
			currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, Time.deltaTime * SpeedFactor);			
			MainTransform.GetComponent<Rigidbody>().velocity = MainTransform.forward * currentSpeed;
		}
		else
		{
			// Outside PLAYING the jet is held still.
			MainTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
	
	

	/// <summary>
	/// The mode is reconsidered after a random wait of half to the full interval of the current
	/// mode, e.g. 5–10 s in attack.
	/// </summary>
	private IEnumerator computeMode()
	{
		while(true)
		{
			if (attackMode)
			{
				yield return new WaitForSeconds(Random.Range(EnemyModeAttackInterval / 2, EnemyModeAttackInterval));
			}
			else
			{
				yield return new WaitForSeconds(Random.Range(EnemyModeSearchInterval / 2, EnemyModeSearchInterval));
			}

			if (jetGun.Acquirable)
			{
				if(Vector3.Angle( Vector3.forward, transform.InverseTransformPoint(Level.ActiveLevel.ActiveAircraft.transform.position)) < ViewAngle)
				{
					attackMode = true;
				}
				else
				{
					// The player is acquirable but outside ViewAngle, so the mode toggles.
					attackMode =! attackMode;
				}
			}
			else
			{
				MainTransform.Rotate(Vector3.up, 60, Space.Self);
				// Velocity must follow the 60° turn, since FixedUpdate does not set it while
				// searching.
				MainTransform.GetComponent<Rigidbody>().velocity = MainTransform.forward * currentSpeed;
				attackMode = false;
			}
		}
	}

	//ritorna l'angolo orizzontale rispetto al riferimento
	protected float Angle2D(Vector3 reference) 
	{ 	
		Vector3 local = MainTransform.InverseTransformPoint (reference); //effettua la trasformazione con riferimento il jet 
		// A point at local (1, 0, 1) gives 45; negative values are to the left.
		return Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg; // ritorna l'angolo rispetto al vettore forward del jet
	}
}
