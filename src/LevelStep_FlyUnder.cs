/*
 * Waits six seconds of frame time, then checks the active aircraft's altitude: below AltLimit
 * advances the level, otherwise the game ends.
 */
using UnityEngine;

public class LevelStep_FlyUnder : LevelStep
{
    private float timeLeft = 0.0f;

    public override void Start()
    {
        base.Start();
        this.timeLeft = 6f;
    }

    public override void Update()
    {
        if (this.timeLeft < 0.0f)
        {
            // The comparison is strict, so an altitude exactly equal to AltLimit ends the game.
            if (Level.ActiveLevel.ActiveAircraft.Altitude < this.AltLimit)
            {
                this.Accomplished = true;
                Level.ActiveLevel.NextStep();
            }
            else
                Level.ActiveLevel.GameOver(Localization.Get("msg_radarfailed"));
        }
        else
            this.timeLeft -= Time.deltaTime;
    }
}
