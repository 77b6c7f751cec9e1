/// <summary>
/// Server id and time string parsed from the server list reply's history object.
/// </summary>
public class HistoryData
{
    public int id;
    public string time;
}
