/// <summary>
/// Five bag item kinds; with no explicit values, each is numbered by position from zero.
/// </summary>
public enum ItemType
{
    Normal,
    Tip,
    Combi,
    Split,
    BagPop
}
