/// <summary>
/// The two directions a word can lie on the board; saved boards store it per word.
/// </summary>
public enum WordOrientation
{
    Horizontal,
    Vertical
}
