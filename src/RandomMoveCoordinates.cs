/// <summary>
/// Axes for random movement: none, one of three planes, or all three.
/// </summary>
public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}
