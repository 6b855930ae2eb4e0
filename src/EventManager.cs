/*
 * Runs the events raised when a hero lands on a square, one at a time. TriggerAllEvents takes the
 * first queued event, its handler does its work and calls TriggerAllEvents again, and when the
 * queue is empty eventsDone receives the hero and square given to SetHeroAndSquare. A skull event
 * either gives the crown holder a point or borrows the die area for a second roll that damages
 * heroes on step squares whose sum matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{

    public delegate void EventsDone(Hero hero, GameSquare gameSquare);

    public GameManager gameManager;

    public EventsDone eventsDone;

    private List<GameEvents> gameEvents;
    private GameSquare currentGameSquare;
    private Hero currentHero;

    public EventManager()
    {
        this.gameEvents = new List<GameEvents>();
        this.currentHero = null;
        this.currentGameSquare = null;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetHeroAndSquare(Hero hero, GameSquare gameSquare)
    {
        this.currentHero = hero;
        this.currentGameSquare = gameSquare;
    }

    public void AddGameEvents(List<GameEvents> newGameEvents)
    {
        this.gameEvents.AddRange(newGameEvents);
    }

    /// <summary>
    /// Only Skull has a handler here; each handler is responsible for calling TriggerAllEvents to
    /// move on through the queue.
    /// </summary>
    void TriggerSingleEvent(GameEvents gameEvent)
    {
        switch(gameEvent)
        {
            case GameEvents.Skull:
                SkullEvent();
                break;
        }
    }

    public void TriggerAllEvents()
    {
        if(this.gameEvents.Count <= 0)
        {
            if (this.eventsDone != null)
            {
                this.eventsDone(this.currentHero, this.currentGameSquare);
            }
            return;
        }

        GameEvents gameEvent = this.gameEvents[0];
        this.gameEvents.RemoveAt(0);
        TriggerSingleEvent(gameEvent);
    }

    private void HandleSkullRollDone(List<int> tossResults)
    {
        // Removed first so later throws stop reaching this handler; GameManager's own handler
        // comes back only when NextTurn re-adds it.
        this.gameManager.dieArea.rollDone -= HandleSkullRollDone;
        int result = 0;
        foreach (int dieValue in tossResults)
        {
            result += dieValue;
        }

        Debug.Log("You rolled dice in order to kill");

        /* check for all heroes which are on the step which same as roll result */
        foreach (Hero h in this.gameManager.gameHeroes)
        {
            if (h.CurrentSquare is StepSquare)
            {
                StepSquare s = (StepSquare)(h.CurrentSquare);
                int dieValue = s.value1 + s.value2;

                if (result == dieValue)
                {
                    // A crowned hero takes no damage but drops the crown on the step square where
                    // it stands.
                    if (h.HasCrown())
                    {
                        h.HeroCrown.SetSquare(h.CurrentSquare);
                    }
                    else 
                    {
                        this.gameManager.statusManager.notify("a hero has been hit by skull roll!");
                        h.ReduceHealth(1);
                    }
                }
            }
        }

        TriggerAllEvents();
    }

    /* with the crown a skull gives 1 point, otherwise roll again to hit the enemies */
    void SkullEvent()
    {
        if (currentHero.HasCrown())
        {
            currentHero.points++;
            gameManager.HandleChangeInStates(currentHero);
            TriggerAllEvents();
        }
        else
        {
            gameManager.statusManager.notify("roll the dice again to hit your enemies");
            // GameManager's roll handler removed itself when this turn's throw was handled, so
            // this is the only listener and the next press of the roll button reaches
            // HandleSkullRollDone.
            gameManager.dieArea.rollDone += new DieArea.RollDone(HandleSkullRollDone);
            gameManager.ShowDieArea(currentHero);
        }
    }
}
