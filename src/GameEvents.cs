/// <summary>
/// Events that landing on a square reports; SkullSquare adds Skull.
/// </summary>
public enum GameEvents
{
    Skull
}
