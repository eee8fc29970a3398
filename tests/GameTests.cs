/*
 * Builds small scenes from the game's behaviours and drives them through UnityEngine's lifecycle:
 * Add parents objects under a root that the constructor deactivates, activating the root runs
 * Awake and OnEnable, Play advances 0.02 s frames, and Dispose destroys the root. Master.GameState
 * keeps the previous test's value unless a new Level's Start sets PLAYING.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// The engine's and the game's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene as Unity would (under an inactive root, fields set, then activated),
/// plays frames through the stand-in's host call and delivers trigger contacts with SendMessage.
/// </summary>
public class GameTests : System.IDisposable
{
	private readonly GameObject root = new GameObject("Scene");

	public GameTests()
	{
		// Under the inactive root, the objects that Add creates turn inactive, so AddComponent
		// runs no Awake or OnEnable before the test has set its fields.
		root.SetActive(false);
	}

	public void Dispose()
	{
		GameObject.Destroy(root);
		// Destroy only queues the root; this frame carries it out at its end, dropping all its
		// descendants' components from Engine.components.
		Engine.Frame(0.02f);
	}

	private GameObject Add(string name, Vector3 position, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// Parenting first makes the position set next a world position, and the parent setter also
		// turns the new object inactive.
		go.transform.parent = (parent ?? root).transform;
		go.transform.position = position;
		return go;
	}

	private static void Play(float seconds)
	{
		// Rounding gives whole frame counts despite float division: 4.9 s is 245 frames and 0.2 s
		// is 10.
		for (int frame = 0; frame < System.Math.Round(seconds / 0.02f); frame++)
			Engine.Frame(0.02f);
	}

	private Level NewLevel(params LevelStep[] steps)
	{
		// On the first frame Level.Start sets PLAYING and starts the first step, or sets COMPLETED
		// when there are no steps.
		Level level = Add("Level", Vector3.zero).AddComponent<Level>();
		level.Steps = new List<LevelStep>(steps);
		return level;
	}

	// The player's aircraft is on layer 8.
	private StateManager Aircraft(Vector3 position)
	{
		GameObject go = Add("Player", position);
		go.layer = 8;
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>();
		// Its Awake makes it the ActiveStateManager that Level.ActiveAircraft reads, and its zero
		// velocity keeps it in place.
		return go.AddComponent<StateManager>();
	}

	private Collider Contact(string name, int layer)
	{
		GameObject go = Add(name, Vector3.zero);
		go.layer = layer;
		return go.AddComponent<Collider>();
	}

	/// <summary>
	/// The TargetTag child comes before the elements, and the elements' object arrays stay empty
	/// unless a test assigns its own.
	/// </summary>
	private DestroyableTarget Target(Vector3 position, int elements)
	{
		GameObject go = Add("Target", position);
		Add("Tag", position, go).AddComponent<TargetTag>();
		DestroyableTarget target = go.AddComponent<DestroyableTarget>();
		target.DestroyableElements = new DestroyableElement[elements];
		for (int i = 0; i < elements; i++)
		{
			GameObject element = Add("Element", position, go);
			element.AddComponent<Collider>();
			target.DestroyableElements[i] = element.AddComponent<DestroyableElement>();
			target.DestroyableElements[i].ActiveGameObjects = new GameObject[0];
			target.DestroyableElements[i].DestroyedGameObjects = new GameObject[0];
		}
		return target;
	}

	private Jet EnemyJet(Vector3 position)
	{
		GameObject go = Target(position, 1).gameObject;
		go.AddComponent<Rigidbody>();
		go.AddComponent<JetGUN>().Ammo = 10;
		Jet jet = go.AddComponent<Jet>();
		jet.MainTransform = go.transform;
		jet.lod = Add("lod", position, go);
		return jet;
	}

	[Fact]
	public void ElementFallsOnTheHitThatEndsItsHealth()
	{
		DestroyableElement[] elements = Target(Vector3.zero, 3).DestroyableElements;
		DestroyableElement element = elements[0];
		GameObject intact = Add("Intact", Vector3.zero, element.gameObject);
		GameObject debris = Add("Debris", new Vector3(0, 0, 10), element.gameObject);
		Rigidbody body = debris.AddComponent<Rigidbody>();
		body.isKinematic = true;
		element.ActiveGameObjects = new[] { intact };
		element.DestroyedGameObjects = new[] { debris };
		element.ExplosionName = "Explosion";
		element.ExplosionCenter = Add("Center", Vector3.zero, element.gameObject);
		elements[1].ExplosionName = "Explosion";
		root.SetActive(true);

		Assert.False(element.Hit(5));
		Engine.Frame(0.02f);
		Assert.True(element.GetComponent<Collider>().enabled);
		Assert.True(element.Hit(15));
		elements[1].DestroyTarget(0);
		Engine.Frame(0.02f);
		Assert.False(element.GetComponent<Collider>().enabled);
		// A destroyed object equals null through the overloaded ==, so this checks that Intact was
		// destroyed.
		Assert.True(intact == null);
		Assert.True(debris.activeSelf);
		Assert.False(body.isKinematic);
		// A push away from Center at the origin, as AddExplosionForce gives, lies along the line
		// to Debris at (0, 0, 10), so only z changes.
		Assert.True(body.velocity.z > 0 && body.velocity.x == 0 && body.velocity.y == 0);
		Assert.Contains(element.GetComponentsInChildren<Transform>(), t => t.name == "Explosion(Clone)");
		Assert.Contains(elements[1].GetComponentsInChildren<Transform>(), t => t.name == "Explosion(Clone)");
		// Both elements must still exist at 4.9 s and be gone by 5.1 s.
		Play(4.9f);
		Assert.False(element == null);
		Play(0.2f);
		Assert.True(element == null && elements[1] == null);
	}

	[Fact]
	public void TargetScoresOnceWhenEveryElementIsDown()
	{
		Level level = NewLevel();
		DestroyableTarget target = Target(Vector3.zero, 2);
		target.Points = 50;
		target.TypeID = "Radar";
		DestroyableTarget removed = Target(Vector3.zero, 1);
		root.SetActive(true);

		target.DestroyableElements[0].DestroyTarget(0);
		Engine.Frame(0.02f);
		Assert.Equal(0, level.Score);
		target.DestroyableElements[1].DestroyTarget(0);
		Engine.Frame(0.02f);
		target.Refresh();
		// AddScoreElement adds to Score and to the TypeID's total, so one scoring shows 50 in
		// both, and a second would show 100.
		Assert.Equal(50, level.Score);
		Assert.Equal(50, level.ScoreElements["Radar"]);
		Assert.Equal(new[] { target.gameObject }, level.DestroyedTargets);
		// GetComponentInChildren skips inactive objects, so the tag's object must stay active
		// while its behaviour is disabled.
		Assert.False(target.GetComponentInChildren<TargetTag>().enabled);
		removed.RemoveObject();
		Play(4.9f);
		Assert.False(target == null || removed == null);
		Play(0.2f);
		Assert.True(target == null && removed == null);
	}

	[Fact]
	public void BaseAcquiresByAltitudeAndDistanceUntilThePlayerLeaves()
	{
		NewLevel();
		StateManager player = Aircraft(new Vector3(0, 50, 3000));
		EnBase enBase = Add("Base", Vector3.zero).AddComponent<EnBase>();
		enBase.Ammo = 4;
		EnBase unarmed = Add("Unarmed", Vector3.zero).AddComponent<EnBase>();
		Collider bird = Contact("Bird", 0);
		root.SetActive(true);
		Collider aircraft = player.GetComponent<Collider>();

		enBase.gameObject.SendMessage("OnTriggerEnter", bird);
		Assert.False(enBase.Revealed);
		enBase.gameObject.SendMessage("OnTriggerEnter", aircraft);
		Assert.True(enBase.Revealed);
		Assert.Equal((false, false), (enBase.Acquirable, enBase.Acquired));
		// At 150 m rather than 50 the base is expected to become acquirable and, at about 3004 m
		// (√(150² + 3000²)), acquired; the unarmed base, with Ammo 0, does neither.
		player.transform.position = new Vector3(0, 150, 3000);
		unarmed.gameObject.SendMessage("OnTriggerEnter", aircraft);
		Play(0.4f);
		Assert.Equal((true, true), (enBase.Acquirable, enBase.Acquired));
		Assert.Equal((false, false), (unarmed.Acquirable, unarmed.Acquired));
		// At about 5002 m the base is expected to stay acquirable but no longer be acquired.
		player.transform.position = new Vector3(0, 150, 5000);
		Play(0.4f);
		Assert.Equal((true, false), (enBase.Acquirable, enBase.Acquired));

		enBase.gameObject.SendMessage("OnTriggerExit", aircraft);
		Play(1);
		Assert.Equal((false, false), (enBase.Acquirable, enBase.Acquired));
		enBase.gameObject.SendMessage("OnTriggerEnter", aircraft);
		Assert.True(enBase.Acquirable);
		enBase.DestroyEnBase();
		Play(1);
		Assert.Equal((false, false), (enBase.Acquirable, enBase.Acquired));
		enBase.gameObject.SendMessage("OnTriggerEnter", aircraft);
		Assert.False(enBase.Revealed);
	}

	[Fact]
	public void RectIsHitOnlyByTheFuseCollider()
	{
		FlyingRect rect = Add("Rect", Vector3.zero).AddComponent<FlyingRect>();
		Collider wing = Contact("Wing", 0);
		Collider fuse = Contact("FuseCollider", 0);
		root.SetActive(true);
		int hits = 0;
		// Counting RectHit calls shows that only the FuseCollider contact raises it.
		rect.RectHit += (sender, e) => hits++;

		rect.gameObject.SendMessage("OnTriggerEnter", wing);
		Assert.Equal(0, hits);
		rect.gameObject.SendMessage("OnTriggerEnter", fuse);
		Assert.Equal(1, hits);
	}

	[Fact]
	public void AltimeterShowsFeetAndFollowsTheClimb()
	{
		// Makes the HUD's grouped number read 6,562, with a comma.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The HUD is enabled before any aircraft exists.
		StateManager.ActiveStateManager = null;
		GUIText hud = Add("Hud", Vector3.zero).AddComponent<GUIText>();
		hud.gameObject.AddComponent<GUIAlt>();
		StateManager player = Aircraft(new Vector3(0, 1000, 0));
		TextMesh mesh = Add("Altimeter", Vector3.zero).AddComponent<TextMesh>();
		mesh.gameObject.AddComponent<GUIAlt>();
		root.SetActive(true);

		// This is read before any frame. Activation ran Player's Awake before the Altimeter's, so
		// the Altimeter's GUIAlt found the aircraft: 1000 m is 3280.84 ft, shown as 3281.
		Assert.Equal("3281", mesh.text);
		player.transform.position = new Vector3(0, 2000, 0);
		Play(0.5f);
		Assert.Equal("6562", mesh.text);
		Assert.Equal("6,562", hud.text);
	}

	[Fact]
	public void JetChasesThePlayerAndHoldsStillOutsidePlaying()
	{
		// A bare LevelStep does nothing, so the game stays PLAYING until the test sets GAMEOVER.
		NewLevel(new LevelStep());
		StateManager player = Aircraft(new Vector3(2000, 100, 0));
		player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 50);
		Jet jet = EnemyJet(new Vector3(0, 100, 0));
		jet.EnemyModeAttackInterval = 100;
		root.SetActive(true);
		Rigidbody body = jet.GetComponent<Rigidbody>();

		Play(1);
		// eulerAngles.y is atan2(forward.x, forward.z), from 0 up to 360. The starting +z heading
		// is 0 and the player's bearing at +x is 90, so this asks for a partial turn toward the
		// player.
		Assert.InRange(jet.transform.eulerAngles.y, 1, 90);
		Assert.Equal(300, body.velocity.magnitude, 0.1);
		player.transform.position = jet.transform.position + new Vector3(0, 0, 500);
		jet.SpeedFactor = 50;
		Engine.Frame(0.02f);
		Assert.Equal(100, body.velocity.magnitude, 0.1);
		Master.GameState = eGameState.GAMEOVER;
		Engine.Frame(0.02f);
		Assert.Equal(0, body.velocity.magnitude);
	}

	[Fact]
	public void JetTurnsAndSearchesWhenItsGunCannotAcquire()
	{
		NewLevel(new LevelStep());
		Aircraft(new Vector3(0, 100, 3000));
		Jet jet = EnemyJet(new Vector3(0, 100, 0));
		jet.EnemyModeAttackInterval = 0.1f;
		root.SetActive(true);

		Play(0.2f);
		Assert.Equal(60, jet.transform.eulerAngles.y, 0.5);
		// At a yaw of 60° forward is (sin 60°, 0, cos 60°), so a speed of 300 gives x ≈ 259.8.
		Assert.Equal(300 * System.Math.Sin(System.Math.PI / 3), jet.GetComponent<Rigidbody>().velocity.x, 1);
	}

	[Fact]
	public void JetElementIsDestroyedByLayers15And1Only()
	{
		DestroyableElement[] elements = Target(Vector3.zero, 3).DestroyableElements;
		foreach (DestroyableElement element in elements)
			element.gameObject.AddComponent<JetCollisione>();
		root.SetActive(true);

		// Only layers 15 and 1 are expected to destroy an element.
		elements[0].gameObject.SendMessage("OnTriggerEnter", Contact("Player", 8));
		elements[1].gameObject.SendMessage("OnTriggerEnter", Contact("Ground", 15));
		elements[2].gameObject.SendMessage("OnTriggerEnter", Contact("Terrain", 1));
		Assert.False(elements[0].Destroyed);
		Assert.True(elements[1].Destroyed && elements[2].Destroyed);
	}

	[Fact]
	public void FlyUnderPassesBelowTheLimitAndEndsTheGameAtIt()
	{
		Aircraft(new Vector3(0, 99, 0));
		LevelStep_FlyUnder first = new LevelStep_FlyUnder { AltLimit = 100 };
		Level level = NewLevel(first, new LevelStep_FlyUnder { AltLimit = 99 });
		root.SetActive(true);

		// At 99 m the aircraft is under the first limit, and that step is expected done between
		// 5.9 and 6.1 s. 99 m is not under the second limit of 99, so that step is expected to end
		// the game.
		Play(5.9f);
		Assert.False(first.Accomplished);
		Play(0.2f);
		Assert.True(first.Accomplished);
		Assert.Equal(eGameState.PLAYING, Master.GameState);
		Play(6.1f);
		Assert.Equal(eGameState.GAMEOVER, Master.GameState);
		Assert.Equal("The radar has seen you: you flew above the altitude limit.", level.GameOverMessage);
	}

	[Fact]
	public void HangarLandingCountsOnlyInTheTargetHangar()
	{
		StateManager player = Aircraft(Vector3.zero);
		LevelStep_LandingHangar step = new LevelStep_LandingHangar { TargetGO = Add("Hangar1", Vector3.zero) };
		Level level = NewLevel(step);
		root.SetActive(true);

		Engine.Frame(0.02f);
		Assert.False(level.AllowReload);
		// AtterratoIn is expected to match the TargetGO's name: Hangar2 keeps the game PLAYING,
		// while Hangar1 ends the only step and so the level.
		player.Stato = eAereoState.ATTERRATOHANGAR;
		player.AtterratoIn = "Hangar2";
		Engine.Frame(0.02f);
		Assert.Equal(eGameState.PLAYING, Master.GameState);
		player.AtterratoIn = "Hangar1";
		Engine.Frame(0.02f);
		Assert.True(step.Accomplished);
		Assert.Equal(eGameState.COMPLETED, Master.GameState);
	}

	[Fact]
	public void WaterLandingMovesTheLevelOn()
	{
		StateManager player = Aircraft(Vector3.zero);
		LevelStep_LandingWater step = new LevelStep_LandingWater();
		NewLevel(step);
		root.SetActive(true);

		Engine.Frame(0.02f);
		Assert.False(step.Accomplished);
		player.Stato = eAereoState.AMMARATO;
		Engine.Frame(0.02f);
		Assert.True(step.Accomplished);
		Assert.Equal(eGameState.COMPLETED, Master.GameState);
	}

	[Fact]
	public void LevelEndsCompletedAfterItsLastStep()
	{
		StateManager player = Aircraft(Vector3.zero);
		player.Stato = eAereoState.AMMARATO;
		NewLevel(new LevelStep_LandingWater(), new LevelStep_LandingWater());
		root.SetActive(true);

		// Frame 1 runs Level.Start and then Update, where the first step is expected to finish and
		// start the second. Frame 2 finishes the second, and NextStep, past the end, sets
		// COMPLETED.
		Engine.Frame(0.02f);
		Assert.Equal(eGameState.PLAYING, Master.GameState);
		Engine.Frame(0.02f);
		Assert.Equal(eGameState.COMPLETED, Master.GameState);
	}

	[Fact]
	public void TimeDestroyerRemovesItsObjectAfterTheDelay()
	{
		TimeDestroyer destroyer = Add("Smoke", Vector3.zero).AddComponent<TimeDestroyer>();
		destroyer.Delay = 1;
		int calls = 0;
		destroyer.Destroyed = () => calls++;
		root.SetActive(true);

		// Expected to survive 0.9 s, be gone by 1.1 s and call Destroyed once.
		Play(0.9f);
		Assert.False(destroyer == null);
		Assert.Equal(0, calls);
		Play(0.2f);
		Assert.True(destroyer == null);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void HangarLightsBlinkOnTheirCycle()
	{
		Aircraft(Vector3.zero);
		NewLevel();
		GameObject hangar = Add("Hangar", Vector3.zero);
		hangar.AddComponent<TimeLights>();
		GameObject lights = Add("Lights", Vector3.zero, hangar);
		lights.SetActive(false);
		root.SetActive(true);

		// Expected on at 0.5 s, off at 1.5 s and on again at 2.5 s.
		Play(0.5f);
		Assert.True(lights.activeSelf);
		Play(1);
		Assert.False(lights.activeSelf);
		Play(1);
		Assert.True(lights.activeSelf);
	}
}
