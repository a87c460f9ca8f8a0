/// <summary>
/// How MGrid places the next word: Vertical1 opens a new column, Vertical2 stacks under an
/// existing one.
/// </summary>
public enum WordMove
{
    Horizontal,
    Vertical1,
    Vertical2
}
