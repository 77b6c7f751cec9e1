/// <summary>
/// Attribute value that adds another's only when id and count match.
/// </summary>
public class AttrValues
{
	public int attrid;
	public float valueMiddle;
	public float value;
	public int valuecount;
	
	public void Append(AttrValues v1)
	{
		if (attrid == v1.attrid && valuecount == v1.valuecount) {
			value += v1.value;
		}
	}
}
