/// <summary>
/// A square kind with GameSquare's behaviour and its own prefab in Scene.
/// </summary>
public class QMSquare : GameSquare {
}
