/// <summary>
/// A tile's step inside the grid, named like GridCell's moves.
/// </summary>
public enum CellMove
{
    Top,
    Bottom,
    Right,
    Left
}
