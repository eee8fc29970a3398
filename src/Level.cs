using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the level's steps one after the other while the game is PLAYING, and keeps its score.
/// </summary>
public class Level : MonoBehaviour
{
	public static Level ActiveLevel;

	public List<LevelStep> Steps = new List<LevelStep>();

	[HideInInspector]
	public bool AllowReload = true;
	[HideInInspector]
	public int Score;
	[HideInInspector]
	public Dictionary<string, int> ScoreElements = new Dictionary<string, int>();
	[HideInInspector]
	public List<GameObject> DestroyedTargets = new List<GameObject>();
	[HideInInspector]
	public string GameOverMessage;

	private int currentStep = -1;

	/// <summary>
	/// The player's aircraft.
	/// </summary>
	public StateManager ActiveAircraft
	{
		get { return StateManager.ActiveStateManager; }
	}

	void Awake()
	{
		ActiveLevel = this;
	}

	void Start()
	{
		Master.GameState = eGameState.PLAYING;
		NextStep();
	}

	void Update()
	{
		if (Master.GameState == eGameState.PLAYING)
			Steps[currentStep].Update();
	}

	/// <summary>
	/// Starts the next step; after the last one the level is completed.
	/// </summary>
	public void NextStep()
	{
		currentStep++;
		if (currentStep < Steps.Count)
			Steps[currentStep].Start();
		else
			Master.GameState = eGameState.COMPLETED;
	}

	public void GameOver(string message)
	{
		GameOverMessage = message;
		Master.GameState = eGameState.GAMEOVER;
	}

	public void AddScoreElement(string typeId, int points)
	{
		Score += points;
		int scored;
		ScoreElements.TryGetValue(typeId, out scored);
		ScoreElements[typeId] = scored + points;
	}

	public void TargetDestroyed(GameObject target)
	{
		DestroyedTargets.Add(target);
	}
}
