/// <summary>
/// Four corner anchors, each pairing left or right with top or bottom.
/// </summary>
public enum PlacementSnap
{
    leftTop,
    leftBottom,
    rightTop,
    rightBottom
}
