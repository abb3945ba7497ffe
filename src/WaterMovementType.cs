/// <summary>
/// Values follow declaration order. Inserting members shifts serialized values.
/// </summary>
public enum WaterMovementType
{
    directional,
    island,
    flowmap,
    still
}
