using System.Collections.Generic;
using UnityEngine;

public class GameSquare : MonoBehaviour {

    public float width = 1.0f;
    public MeshRenderer planeRenderer;
    public GameSquare prevSquare;
    public List<GameSquare> nextSquares;
    public Crown crown;

    public GameSquare()
    {
        this.nextSquares = new List<GameSquare>();
    }

    public void AddNextSquare(GameSquare nextSquare)
    {
        this.nextSquares.Add(nextSquare);
        nextSquare.prevSquare = this;
    }

    /* the same key as BoardManager makes of the position */
    public string ToKey()
    {
        return Mathf.RoundToInt(transform.position.x) + "," + Mathf.RoundToInt(transform.position.z);
    }

    /* a hero walking over the square takes the crown lying on it */
    public void StepOnSquare(Hero hero)
    {
        if (this.crown != null)
        {
            this.crown.SetHero(hero);
        }
    }

    public virtual List<GameEvents> LandOnSquare(Hero hero)
    {
        StepOnSquare(hero);
        return new List<GameEvents>();
    }

    public void LeaveSquare(Hero hero)
    {
    }
}
