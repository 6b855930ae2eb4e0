/// <summary>
/// StatusManager's sorted status lines follow this declaration order, green first.
/// </summary>
public enum PlayerColor
{
    PColorGreen, PColorRed, PColorYellow, PColorBlue, PColorWhite, PColorBlack
}
