/*
 * Keeps one status line per player colour and shows them joined by newlines, ordered by
 * PlayerColor value. Each SetStatus call replaces that player's line and redraws all lines. notify
 * shows a single message in a separate text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatusManager : MonoBehaviour {

    public Text statusText;
    public Text notifyText;

    private SortedDictionary<PlayerColor, string> statusLines;

    public StatusManager()
    {
        this.statusLines = new SortedDictionary<PlayerColor, string>();
    }

    /* one line a player */
    public void SetStatus(PlayerColor playerColor, int points, int health)
    {
        this.statusLines[playerColor] = playerColor + ": points " + points + ", health " + health;
        this.statusText.text = string.Join("\n", this.statusLines.Values);
    }

    public void notify(string message)
    {
        this.notifyText.text = message;
    }
}
