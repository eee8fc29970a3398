/*
 * Turns off reloading and completes the step, advancing the level, as soon as the active
 * aircraft's state becomes AMMARATO.
 */
using UnityEngine;

public class LevelStep_LandingWater : LevelStep
{
    public override void Start()
    {
        base.Start();
        Level.ActiveLevel.AllowReload = false;
    }

    public override void Update()
    {
        if (Level.ActiveLevel.ActiveAircraft.Stato != eAereoState.AMMARATO)
            return;
        this.Accomplished = true;
        Level.ActiveLevel.NextStep();
    }
}
