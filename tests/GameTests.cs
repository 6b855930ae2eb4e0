/*
 * Runs the whole game without a screen: each test clears the objects left by earlier tests, loads
 * a fresh scene and plays one frame so that the new behaviours have their Start called. It then
 * feeds key presses and frames through Input and PlayerLoop, as Program does. Rolls are made known
 * by writing the chosen number on every face of both dice before space is pressed, so whichever
 * face ends on top gives that number. Squares are named by their index, the number of steps along
 * nextSquares[0] from the start square.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/* Plays the game through Scene and the frame loop, as the program runs them, pressing space as a player does. */
public class GameTests
{
    /* enough frames for the dice to come to rest and a hero to walk twelve squares */
    const int TURN_FRAMES = 300;

    static GameManager StartGame()
    {
        // GameObject.all is static and the frame loop visits every object in it, so without this
        // the objects of an earlier test would keep running.
        PlayerLoop.UnloadScene();
        GameManager gameManager = Scene.Load();
        PlayerLoop.Frame();
        return gameManager;
    }

    /* sets every face of the two dice, so that the roll is known, then presses space and plays on */
    static void Roll(GameManager gameManager, int first, int second, int frames = TURN_FRAMES)
    {
        // The faces are found by the child names Face1 to Face6 of each die.
        for (int face = 1; face <= 6; face++)
        {
            gameManager.dieArea.GetDie(0).transform.Find("Face" + face).GetComponent<DieValue>().value = first;
            gameManager.dieArea.GetDie(1).transform.Find("Face" + face).GetComponent<DieValue>().value = second;
        }
        // The space counts as down only in the next frame, the first of those that Frames plays.
        Input.PressKey(' ');
        Frames(frames);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame();
        }
    }

    static GameSquare SquareAt(GameManager gameManager, int index)
    {
        // For example, index 3 follows nextSquares[0] three times from the start square; branches
        // other than the first are never taken.
        GameSquare square = gameManager.boardManager.GetStartSquare();
        for (int i = 0; i < index; i++)
        {
            square = square.nextSquares[0];
        }
        return square;
    }

    [Fact]
    public void StartLaysTheRingAndPromptsTheFirstHero()
    {
        GameManager gameManager = StartGame();

        GameSquare start = gameManager.boardManager.GetStartSquare();
        // The count starts at 1 for the start square and stops when the walk comes back to it; the
        // cap of 100 makes the assert fail instead of looping forever if the ring never closes.
        int squares = 1;
        for (GameSquare square = start.nextSquares[0]; square != start && squares < 100; square = square.nextSquares[0])
        {
            squares++;
        }
        Assert.Equal(28, squares);
        Assert.NotNull(SquareAt(gameManager, 27).planeRenderer.material.mainTexture);
        Assert.Equal(6, gameManager.gameHeroes.Count);
        Assert.All(gameManager.gameHeroes, hero => Assert.Same(start, hero.CurrentSquare));
        Assert.Equal(6, gameManager.statusManager.statusText.text.Split('\n').Length);
        Assert.Same(gameManager.gameCrown, gameManager.boardManager.GetSkullSquare(2).crown);
        Assert.Equal("Press space bar to roll the dice", gameManager.statusManager.notifyText.text);
        Assert.Same(gameManager.gameHeroes[0].transform, gameManager.cameraFollow.target);
    }

    [Fact]
    public void ARollWalksItsSumAndPassesTheTurn()
    {
        GameManager gameManager = StartGame();

        // 1 + 2 walks three squares, from the start square to square 3.
        Roll(gameManager, 1, 2);

        Assert.Same(SquareAt(gameManager, 3), gameManager.gameHeroes[0].CurrentSquare);
        Assert.Same(gameManager.gameHeroes[1].transform, gameManager.cameraFollow.target);
    }

    [Fact]
    public void DiceTossedDuringAWalkLeaveTheNextRollAlone()
    {
        GameManager gameManager = StartGame();
        // Only 40 frames pass, so the first hero's twelve-square walk is still going when space is
        // pressed again; that press must not start a roll, since the second hero's later roll of 1
        // and 1 still ends on square 2.
        Roll(gameManager, 6, 6, 40);
        Input.PressKey(' ');
        Frames(TURN_FRAMES);
        Roll(gameManager, 1, 1);

        Assert.Same(SquareAt(gameManager, 2), gameManager.gameHeroes[1].CurrentSquare);
    }

    /* the first hero to square 12, the others to square 2 */
    static GameManager PlayFirstRound()
    {
        GameManager gameManager = StartGame();
        Roll(gameManager, 6, 6);
        for (int i = 1; i < 6; i++)
        {
            Roll(gameManager, 1, 1);
        }
        return gameManager;
    }

    [Fact]
    public void WalkingOverTheCrownTakesIt()
    {
        GameManager gameManager = PlayFirstRound();
        Hero hero = gameManager.gameHeroes[0];

        // From square 12 a roll of 4 ends on square 16, and the crown laid at skull square 2 must
        // be picked up on the way.
        Roll(gameManager, 2, 2);

        Assert.Same(SquareAt(gameManager, 16), hero.CurrentSquare);
        Assert.Same(gameManager.gameCrown, hero.HeroCrown);
        Assert.Null(gameManager.boardManager.GetSkullSquare(2).crown);
    }

    [Fact]
    public void ASkullLandedOnWithTheCrownScoresAPoint()
    {
        GameManager gameManager = PlayFirstRound();
        Hero hero = gameManager.gameHeroes[0];

        // From square 12 a roll of 2 lands on square 14, where the hero takes the crown and scores
        // on the same landing.
        Roll(gameManager, 1, 1);

        Assert.True(hero.HasCrown());
        Assert.Equal(1, hero.points);
        Assert.StartsWith("PColorGreen: points 1, health 3", gameManager.statusManager.statusText.text);
        Assert.Same(gameManager.gameHeroes[1].transform, gameManager.cameraFollow.target);
    }

    [Fact]
    public void EveryEventOfALandingRunsBeforeTheTurnPasses()
    {
        GameManager gameManager = StartGame();
        Hero hero = gameManager.gameHeroes[0];
        // The event manager is driven directly, without the frame loop: two Skull events for a
        // crowned hero give two points, and eventsDone is called once, after the last of them.
        gameManager.gameCrown.SetHero(hero);
        int done = 0;
        gameManager.eventManager.eventsDone = (doneHero, doneSquare) => done++;
        gameManager.eventManager.SetHeroAndSquare(hero, hero.CurrentSquare);
        gameManager.eventManager.AddGameEvents(new List<GameEvents> { GameEvents.Skull, GameEvents.Skull });

        gameManager.eventManager.TriggerAllEvents();

        Assert.Equal(2, hero.points);
        Assert.Equal(1, done);
    }

    [Fact]
    public void ASkullLandedOnWithoutTheCrownHitsTheHeroesOnStepsOfTheNextRoll()
    {
        GameManager gameManager = StartGame();
        Hero crowned = gameManager.gameHeroes[0];
        Hero hit = gameManager.gameHeroes[1];
        // After this round the first hero is on square 12, the second on square 6 and the other
        // four on square 2.
        Roll(gameManager, 6, 6);
        Roll(gameManager, 3, 3);
        for (int i = 2; i < 6; i++)
        {
            Roll(gameManager, 1, 1);
        }
        /* the crowned hero to step 3 3 at square 16, the other to step 2 4 at square 12 */
        Roll(gameManager, 2, 2);
        Roll(gameManager, 3, 3);
        // The third hero rolls 5 from square 2 to square 7 and lands there without the crown, so
        // it is prompted to roll again.
        Roll(gameManager, 2, 3);
        Assert.Equal("roll the dice again to hit your enemies", gameManager.statusManager.notifyText.text);

        // This roll takes the crown from the crowned hero, leaving it on that hero's square, and
        // costs the second hero one health, while the fourth hero is untouched and gets the turn.
        Roll(gameManager, 3, 3);

        Assert.False(crowned.HasCrown());
        Assert.Equal(3, crowned.health);
        Assert.Same(gameManager.gameCrown, crowned.CurrentSquare.crown);
        Assert.Equal(2, hit.health);
        Assert.Equal(3, gameManager.gameHeroes[3].health);
        Assert.Same(gameManager.gameHeroes[3].transform, gameManager.cameraFollow.target);
    }

    [Fact]
    public void ARandomBoardGrowsFromItsStartSquare()
    {
        PlayerLoop.UnloadScene();
        BoardManager boardManager = Scene.Load().boardManager;

        // BoardDepth gives back the depth of 6 passed to BuildRandomBoard.
        boardManager.InitBoard(BoardManager.enSquare.StartSquare);
        boardManager.BuildRandomBoard(6);

        Assert.Equal(6, boardManager.BoardDepth);
        Assert.IsType<StartSquare>(boardManager.GetStartSquare());
        Assert.NotEmpty(boardManager.GetStartSquare().nextSquares);
        // The list serves as both the queue and the set of squares already seen, so where branches
        // join, the square they share is checked only once.
        List<GameSquare> reached = new List<GameSquare> { boardManager.GetStartSquare() };
        for (int i = 0; i < reached.Count; i++)
        {
            foreach (GameSquare next in reached[i].nextSquares)
            {
                Vector3 step = next.transform.position - reached[i].transform.position;
                // The x and z moves of each step add up to one unit, compared to three decimal
                // places.
                Assert.Equal(1, Math.Abs(step.x) + Math.Abs(step.z), 3);
                if (!reached.Contains(next))
                {
                    reached.Add(next);
                }
            }
        }
    }

    [Fact]
    public void ASkullSquarePastTheBoardsThrows()
    {
        GameManager gameManager = StartGame();

        // Skull square 3 lies 21 steps from the start, and asking for skull square 4 throws
        // UnityException.
        Assert.Same(SquareAt(gameManager, 21), gameManager.boardManager.GetSkullSquare(3));
        Assert.Throws<UnityException>(() => gameManager.boardManager.GetSkullSquare(4));
    }
}
