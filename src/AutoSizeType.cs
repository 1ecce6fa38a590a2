/// <summary>
/// Enumerates three sizing modes, whose underlying int values are 0, 1 and 2 in declaration order.
/// </summary>
public enum AutoSizeType
{
    MinSide,
    MaxSide,
    Custom,
}
