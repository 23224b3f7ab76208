/// <summary>
/// Where a ring stands in the tower: the first one at the top, the last one at the bottom, or any
/// ring between them.
/// </summary>
public enum PositionInfo
{
    First,
    Middle,
    Last
}
