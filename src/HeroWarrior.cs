/*
 * A Hero with one soldier child object per player colour, filled in by Scene.
 */
using UnityEngine;

public class HeroWarrior : Hero {

    public GameObject blackSoldier;
    public GameObject whiteSoldier;
    public GameObject blueSoldier;
    public GameObject redSoldier;
    public GameObject yellowSoldier;
    public GameObject greenSoldier;
}
