/// <summary>
/// Kind of a ring part, in the order of BlockGenerator's typeParts: a gap, a part the ball bounces
/// on, and a part that loses the game.
/// </summary>
public enum TypePart
{
    Empty,
    Basic,
    Death
}
