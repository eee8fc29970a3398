/*
 * Turns off reloading for this step and completes it, advancing the level, once the aircraft has
 * landed in the target hangar.
 */
using UnityEngine;

public class LevelStep_LandingHangar : LevelStep
{
    public override void Start()
    {
        base.Start();
        Level.ActiveLevel.AllowReload = false;
    }

    public override void Update()
    {
        // The hangar is matched by TargetGO's name, not by object reference.
        if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ATTERRATOHANGAR && Level.ActiveLevel.ActiveAircraft.AtterratoIn == this.TargetGO.name)
        {
            this.Accomplished = true;
            Level.ActiveLevel.NextStep();
        }
    }
}
