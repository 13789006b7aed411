/// <summary>
/// The kinds of reward item.
/// </summary>
public enum TYPEITEM
{
    COIN,
    GEM,
    CARD
}
