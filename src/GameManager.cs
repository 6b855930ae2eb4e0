/*
 * Runs a match: GameStart builds the board, spawns heroes on the start square, creates a two-die
 * area and puts the crown on the third skull square. Each press of Jump tosses the dice,
 * HandleDieRollDone moves the selected hero that many steps, and the hero's enteredSquare callback
 * lands in HandleArrivalAtSquare. That method steps over squares and, on the last one, queues the
 * square's events in EventManager. When those finish, HandleEventDone continues a remaining move
 * or passes the turn round-robin through NextTurn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour {

    public Hero gameHero;
    public BoardManager boardManager;
    public EventManager eventManager;
    public SmoothFollow cameraFollow;
    public List<Hero> gameHeroes;
    /// <summary>
    /// Index into gameHeroes of the hero whose turn it is.
    /// </summary>
    private int selectedHero;
    public DieArea dieAreaPrefab;
    public DieArea dieArea;
    public Crown crownPrefab;
    public Crown gameCrown;
    public StatusManager statusManager;

    public enum enDirection
    {
        Left, Right, Top, Bottom
    }

    public string buttonName = "Jump";

    public GameManager()
    {
        this.gameHeroes = new List<Hero>();
    }

    void CameraFocusHero(Hero hero)
    {
        cameraFollow.target = hero.transform;
    }

    public void ChangeGameObjectColor(GameObject go, float r, float g, float b)
    {
        Color c = new Color(r, g, b, 1.0f);
        MeshRenderer gameMesh = go.GetComponent<MeshRenderer>();
        gameMesh.material.color = c;
    }

    /// <summary>
    /// Hides all six soldier models, then shows the one for the colour and tints the RollerBall
    /// child; a colour outside the six cases leaves every soldier hidden and the ball unchanged.
    /// </summary>
    void PaintWarriorHeroColor(HeroWarrior heroWarrior, PlayerColor pColor)
    {
        GameObject goBall = heroWarrior.transform.Find("RollerBall").gameObject;
        heroWarrior.blackSoldier.SetActive(false);
        heroWarrior.whiteSoldier.SetActive(false);
        heroWarrior.blueSoldier.SetActive(false);
        heroWarrior.redSoldier.SetActive(false);
        heroWarrior.yellowSoldier.SetActive(false);
        heroWarrior.greenSoldier.SetActive(false);

        switch (pColor)
        {
            case PlayerColor.PColorGreen:
                ChangeGameObjectColor(goBall, 0.0f, 1.0f, 0.0f);
                heroWarrior.greenSoldier.SetActive(true);
                break;
            case PlayerColor.PColorRed:
                ChangeGameObjectColor(goBall, 1.0f, 0.0f, 0.0f);
                heroWarrior.redSoldier.SetActive(true);
                break;
            case PlayerColor.PColorYellow:
                ChangeGameObjectColor(goBall, 1.0f, 1.0f, 0.5f);
                heroWarrior.yellowSoldier.SetActive(true);
                break;
            case PlayerColor.PColorBlue:
                ChangeGameObjectColor(goBall, 0.0f, 0.0f, 1.0f);
                heroWarrior.blueSoldier.SetActive(true);
                break;
            case PlayerColor.PColorWhite:
                ChangeGameObjectColor(goBall, 1.0f, 1.0f, 1.0f);
                heroWarrior.whiteSoldier.SetActive(true);
                break;
            case PlayerColor.PColorBlack:
                ChangeGameObjectColor(goBall, 0.0f, 0.0f, 0.0f);
                heroWarrior.blackSoldier.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The gameHero prefab must be a HeroWarrior, or the cast below throws. heroIndex records the
    /// hero's position in gameHeroes, e.g. the third spawned hero gets 2.
    /// </summary>
    Hero spawnHero(GameSquare gameSquare, PlayerColor pColor = PlayerColor.PColorBlack)
    {
        Hero newHero = Instantiate(gameHero, new Vector3(0, 0, 0), Quaternion.identity);
        newHero.SetSquare(gameSquare);
        newHero.enteredSquare = HandleArrivalAtSquare;
        newHero.statesChanged = HandleChangeInStates;
        newHero.playerColor = pColor;
        PaintWarriorHeroColor((HeroWarrior)newHero, pColor);

        // Shows the new hero's starting points and health before it joins gameHeroes.
        HandleChangeInStates(newHero);

        this.gameHeroes.Add(newHero);
        newHero.heroIndex = this.gameHeroes.Count - 1;

        return newHero;
    }

    /// <summary>
    /// Places the dice 2 units toward negative z from the hero.
    /// </summary>
    Vector3 GetDieAreaPos(Hero hero)
    {
        Vector3 pos = hero.transform.position;
        pos.z -= 2;

        return pos;
    }

    void InitDieArea()
    {
        this.dieArea = Instantiate(this.dieAreaPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        this.dieArea.AddDie();
        this.dieArea.AddDie();
        // Assigned with =, so this is the only listener at start; HandleDieRollDone then removes
        // itself and NextTurn re-adds it each turn.
        this.dieArea.rollDone = HandleDieRollDone;
    }

    void InitCrown()
    {
        this.gameCrown = Instantiate(this.crownPrefab, new Vector3(0, 0, 0), Quaternion.identity);
    }

    public void ShowDieArea(Hero hero)
    {
        this.dieArea.transform.position = GetDieAreaPos(hero);
    }

    /// <summary>
    /// Advances round-robin; with 6 heroes, index 5 wraps to 0.
    /// </summary>
    int NextTurn()
    {
        UnsetTurnTo(gameHeroes[selectedHero]);
        selectedHero++;
        if (selectedHero >= this.gameHeroes.Count)
        {
            selectedHero = 0;
        }

        SetTurnTo(this.gameHeroes[selectedHero]);
        // Restores the handler that HandleDieRollDone removed, so the next throw moves the new
        // hero.
        this.dieArea.rollDone += HandleDieRollDone;
        return selectedHero;
    }

    /// <summary>
    /// EventManager calls this when its queue is empty; the turn passes only once the hero has no
    /// steps left.
    /// </summary>
    void HandleEventDone(Hero hero, GameSquare gameSquare)
    {
        if (hero.HasMoreStepsToMove())
        {
            hero.MoveToNextSquare();
        }
        else
        {
            /* continue to go next hero */
            NextTurn();
        }
    }

    void HandleArrivalAtSquare(Hero hero, GameSquare gameSquare)
    {
        List<GameEvents> gameEvents = new List<GameEvents>();
        // Squares passed over only get StepOnSquare; events are collected only from the square
        // where the move ends.
        if (hero.HasMoreStepsToMove())
        {
            gameSquare.StepOnSquare(hero);
            hero.MoveToNextSquare();
        } else
        {
            gameEvents.AddRange(gameSquare.LandOnSquare(hero));
            if (gameEvents.Count > 0)
            {
                this.eventManager.AddGameEvents(gameEvents);
                // Replaces any earlier callback, so only this handler learns when the queue
                // empties.
                this.eventManager.eventsDone = new EventManager.EventsDone(HandleEventDone);
                this.eventManager.SetHeroAndSquare(hero, gameSquare);
                this.eventManager.TriggerAllEvents();
            }
            else
            {
                NextTurn();
            }
        }
    }

    public void HandleChangeInStates(Hero hero)
    {
        /* get point and health */
        this.statusManager.SetStatus(hero.playerColor, hero.points, hero.health);
    }

    /// <summary>
    /// Removes itself first, so a throw made during a skull event reaches only EventManager's
    /// handler until NextTurn re-adds this one. Sums the dice, e.g. 3 and 4 move the hero 7
    /// squares.
    /// </summary>
    void HandleDieRollDone(List<int> tossResults)
    {
        this.dieArea.rollDone -= HandleDieRollDone;
        int result = 0;
        foreach (int dieValue in tossResults)
        {
            result += dieValue;
        }

        // The hero leaves its current square before the move starts.
        gameHeroes[selectedHero].CurrentSquare.LeaveSquare(gameHeroes[selectedHero]);
        gameHeroes[selectedHero].MoveNumSteps(result);
    }

    public void UnsetTurnTo(Hero unselectedHero)
    {
       
    }

    public void SetTurnTo(Hero selectedHero)
    {
        CameraFocusHero(selectedHero);
        ShowDieArea(selectedHero);
        this.statusManager.notify("Press space bar to roll the dice");
    }

    // Use this for initialization
    public void GameStart(int numberOfPlayers, int boardSize)
    {
        // boardSize is the ring's side length; with the 28-entry game list only 8 uses each entry
        // exactly once.
        boardManager.BuildGameBoard(boardSize);
        /* spawn N Heroes */
        for (int i = 0; i < numberOfPlayers; i++)
        {
            // The loop index is cast to PlayerColor, so the i-th hero gets the i-th colour value.
            this.spawnHero(boardManager.GetStartSquare(), (PlayerColor)i);
        } 

        InitDieArea();
        this.selectedHero = 0;
        SetTurnTo(gameHeroes[this.selectedHero]);

        /* crown */
        InitCrown();
        // Needs at least three skull squares, since GetSkullSquare throws otherwise.
        this.gameCrown.SetSquare(boardManager.GetSkullSquare(2));
    }

    void Start()
    {
        // Six heroes on an 8 × 8 ring of 28 squares.
        this.GameStart(6, 8);
    }

    // Update is called once per frame
    void Update()
    {
        // Each press throws all dice; what the result does depends on which rollDone listeners are
        // subscribed at that moment.
        if (Input.GetButtonDown(buttonName))
        {
            this.dieArea.TossDice();
        }   
    }

    ~GameManager()
    {
        this.gameHeroes.Clear();
    }
}
