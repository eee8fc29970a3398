// Plays the host's part that Unity plays in the game: builds one scene from the game's classes under
// an inactive root, activates it, delivers the contacts of the enemies' detection volumes and plays
// ten seconds of frames, printing what the game would show.
// Usage: dotnet run --project example -- <the player's altitude in metres>
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

GameObject root = new GameObject("Scene");
root.SetActive(false);

GameObject Add(string name, Vector3 position, GameObject parent = null)
{
	GameObject go = new GameObject(name);
	go.transform.parent = (parent ?? root).transform;
	go.transform.position = position;
	return go;
}

GameObject hangar = Add("Hangar", new Vector3(0, 0, 1500));
hangar.AddComponent<TimeLights>();
GameObject lights = Add("Lights", hangar.transform.position, hangar);

Level level = Add("Level", Vector3.zero).AddComponent<Level>();
level.Steps = new List<LevelStep> { new LevelStep_FlyUnder { AltLimit = 100 }, new LevelStep_LandingHangar { TargetGO = hangar } };

GameObject player = Add("Player", new Vector3(0, float.Parse(args[0], CultureInfo.InvariantCulture), 0));
player.layer = 8;
player.AddComponent<StateManager>();
player.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 150);
Collider playerCollider = player.AddComponent<Collider>();

TextMesh altimeter = Add("Altimeter", Vector3.zero).AddComponent<TextMesh>();
altimeter.gameObject.AddComponent<GUIAlt>();

EnBase enBase = Add("EnemyBase", new Vector3(0, 0, 3000)).AddComponent<EnBase>();
enBase.Ammo = 10;

GameObject jet = Add("EnemyJet", new Vector3(500, 300, 4000));
jet.AddComponent<Rigidbody>();
GameObject lod = Add("lod", jet.transform.position, jet);
lod.AddComponent<TargetTag>();
GameObject body = Add("Body", jet.transform.position, jet);
body.AddComponent<Collider>();
DestroyableElement element = body.AddComponent<DestroyableElement>();
element.ActiveGameObjects = new GameObject[0];
element.DestroyedGameObjects = new GameObject[0];
body.AddComponent<JetCollisione>();
jet.AddComponent<DestroyableTarget>().DestroyableElements = new[] { element };
Jet enemy = jet.AddComponent<Jet>();
enemy.MainTransform = jet.transform;
enemy.lod = lod;
jet.AddComponent<JetGUN>().Ammo = 10;

root.SetActive(true);
enBase.gameObject.SendMessage("OnTriggerEnter", playerCollider);
jet.SendMessage("OnTriggerEnter", playerCollider);

for (int frame = 1; frame <= 500; frame++)
{
	Engine.Frame(0.02f);
	if (frame % 50 == 0)
		Console.WriteLine("{0,2} s  altimeter {1} ft  {2}  base acquirable {3} acquired {4}  jet {5:0} m away  hangar lights {6}",
			frame / 50, altimeter.text, Master.GameState, enBase.Acquirable, enBase.Acquired,
			Vector3.Distance(jet.transform.position, player.transform.position), lights.activeSelf ? "on" : "off");
}
if (level.GameOverMessage != null)
	Console.WriteLine("Game over: " + level.GameOverMessage);
