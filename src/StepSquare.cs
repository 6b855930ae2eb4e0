/// <summary>
/// A square kind carrying two integers that Scene leaves at zero.
/// </summary>
public class StepSquare : GameSquare {

    public int value1;
    public int value2;
}
