/*
 * Owns the dice, tosses them together and gathers each die's result. When as many results as dice
 * have arrived, it passes the list to rollDone once, so listeners see all values of one throw
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DieArea : MonoBehaviour
{
    private List<Die> diceList;
    public Die diePrefab;
    private List<int> tossResults;
    private int diceSum;
    private int diceRolled;
    public delegate void RollDone(List<int> tossResults);
    public RollDone rollDone;

    public DieArea()
    {
        this.diceList = new List<Die>();
        this.tossResults = new List<int>();
    }

    void dieAreaRollDone(int dieValue)
    {
        // Values arrive in the order the dice come to rest, not the order of diceList.
        this.tossResults.Add(dieValue);
        this.diceRolled++;

        if (this.diceRolled == this.diceList.Count)
        {
            if (this.rollDone != null)
            {
                this.rollDone(this.tossResults);
                // Cleared right after the callback, so listeners must use or copy the values
                // during the call.
                this.tossResults.Clear();
            }
        }
    }

    public void AddDie()
    {
        // Made children of the area, so moving the area moves the dice with it.
        Die newDie = Instantiate(this.diePrefab, transform.position, Quaternion.identity);
        diceList.Add(newDie);
        /* make a child */
        newDie.transform.parent = this.transform;
    }

    public Die GetDie(int index)
    {
        return this.diceList[index];
    }

    public void TossDice()
    {
        this.diceSum = 0;
        this.diceRolled = 0;
        this.tossResults.Clear();
        foreach (Die die in diceList)
        {
            // Assigned rather than added, so repeated tosses never register the handler twice on a
            // die.
            die.rollDone = dieAreaRollDone;
            die.TossDie();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {    }
}
