/*
 * One entry of XPathfinder's open heap: the tile ID and the F cost it is ordered by.
 */
public class XNodeSearch
{
    public int ID;
    public int F;

    public XNodeSearch(int id, int f)
    {
        this.ID = id;
        this.F = f;
    }
}
