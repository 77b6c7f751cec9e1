/// <summary>
/// Pairs a sline id with one of its slots, for one badge list row.
/// </summary>
public class SlineListBadgeItemData
{
    public int sline;
    public Game.f_sline_slot slot;
}
