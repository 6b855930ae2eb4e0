/*
 * Moves a hero square by square along the board. MoveNumSteps stores a step count and targets the
 * first next square. Update walks toward the target each frame and, on arrival, places the hero
 * there and reports through enteredSquare. Update starts no further step itself; the next one
 * begins only when MoveToNextSquare is called again, with HasMoreStepsToMove to decide whether to.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

    public delegate void EnteredSquare(Hero hero, GameSquare gameSquare);
    public delegate void StatesChanged(Hero hero);

    public PlayerColor playerColor;
    public int heroIndex;
    public int points;
    public int health = 3;
    public EnteredSquare enteredSquare;
    public StatesChanged statesChanged;

    /// <summary>
    /// Units a second: with a frame time of 1/60 second the hero moves 1/15 unit a frame, so a
    /// square one unit away takes about 15 frames.
    /// </summary>
    private const float SPEED = 4.0f;
    private GameSquare currentSquare;
    private GameSquare targetSquare;
    private int stepsToMove;
    private Crown crown;

    public GameSquare CurrentSquare
    {
        get
        {
            return this.currentSquare;
        }
    }

    public Crown HeroCrown
    {
        get
        {
            return this.crown;
        }
    }

    public void SetSquare(GameSquare square)
    {
        this.currentSquare = square;
        this.transform.position = square.transform.position;
    }

    public void MoveNumSteps(int numSteps)
    {
        Debug.Log("Hero " + this.playerColor + " walks " + numSteps + " squares");
        this.stepsToMove = numSteps;
        this.MoveToNextSquare();
    }

    public bool HasMoreStepsToMove()
    {
        return this.stepsToMove > 0;
    }

    public void MoveToNextSquare()
    {
        // Counted down before the move: MoveNumSteps(3) leaves 2 during the first walk, and
        // HasMoreStepsToMove turns false once the third walk has begun.
        this.stepsToMove--;
        this.targetSquare = this.currentSquare.nextSquares[0];
    }

    /* walk to the target square, then stand there */
    void Update()
    {
        if (this.targetSquare == null)
        {
            return;
        }

        Vector3 toTarget = this.targetSquare.transform.position - this.transform.position;
        float step = SPEED * Time.deltaTime;
        if (toTarget.magnitude > step)
        {
            this.transform.position = this.transform.position + toTarget.normalized * step;
            return;
        }

        GameSquare square = this.targetSquare;
        // Cleared before the callback, so a listener that calls MoveToNextSquare sets a fresh
        // target rather than having it wiped.
        this.targetSquare = null;
        this.SetSquare(square);
        if (this.enteredSquare != null)
        {
            this.enteredSquare(this, square);
        }
    }

    public void ReduceHealth(int amount)
    {
        this.health -= amount;
        if (this.statesChanged != null)
        {
            this.statesChanged(this);
        }
    }

    public void WearCrown(Crown crown)
    {
        this.crown = crown;
    }

    public void RemoveCrown(Crown crown)
    {
        this.crown = null;
    }

    public bool HasCrown()
    {
        return this.crown != null;
    }
}
