/*
 * Landing here reports a Skull event after the base step, which also hands over any crown lying on
 * the square.
 */
using System.Collections.Generic;

public class SkullSquare : GameSquare {

    public override List<GameEvents> LandOnSquare(Hero hero)
    {
        List<GameEvents> gameEvents = base.LandOnSquare(hero);
        gameEvents.Add(GameEvents.Skull);
        return gameEvents;
    }
}
