/// <summary>
/// A square kind that behaves as a plain GameSquare, with its own prefab in Scene.
/// </summary>
public class StartSquare : GameSquare {
}
