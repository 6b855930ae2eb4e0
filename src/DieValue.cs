/*
 * Unity component storing one public integer, which starts at 1.
 */
using UnityEngine;

public class DieValue :MonoBehaviour{
    public int value = 1;

   public DieValue()
    {

    }
}
