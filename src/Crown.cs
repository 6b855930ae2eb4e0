/*
 * One crown sits either on a board square, visible there, or with a hero, hidden. SetSquare and
 * SetHero move it between the two, clearing the old holder's link before setting the new one, so
 * GameSquare.crown and the wearing hero stay in step with it.
 */
using UnityEngine;

public class Crown : MonoBehaviour {

    private GameSquare currentSquare;
    private Hero currentHero;
	// Use this for initialization
	void Awake () {
        this.currentSquare = null;
        this.currentHero = null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void PositionCrownOnHero(Hero hero)
    {
        this.transform.position = hero.transform.position;
    }

    void PositionCrownOnSquare(GameSquare square)
    {
        this.transform.position = square.transform.position;
    }

    /// <summary>
    /// Needs a non-null square; it also takes the crown away from any hero wearing it.
    /// </summary>
    public void SetSquare(GameSquare square)
    {
        if(currentSquare != null)
        {
            currentSquare.crown = null;
        }

        this.currentSquare = square;
        this.currentSquare.crown = this;

        /* disconnect from owner hero */
        if(currentHero != null)
        {
            this.currentHero.RemoveCrown(this);
            this.currentHero = null;
        }

        gameObject.SetActive(true);

        PositionCrownOnSquare(square);
    }

    public void SetHero(Hero hero)
    {
        if (currentSquare != null)
        {
            currentSquare.crown = null;
            currentSquare = null;
        }

        this.currentHero = hero;
        this.currentHero.WearCrown(this);
        // Hidden while worn; it is moved to the hero's position only at this call and does not
        // follow afterwards.
        gameObject.SetActive(false);

        PositionCrownOnHero(hero);
    }
}
