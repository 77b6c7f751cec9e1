/// <summary>
/// Holds XML-configured start and end values, fade time and duration for one named material
/// property.
/// </summary>
public class BuffEVOMaterialUpdate
{
    [XMLProperty("propertyName")]
    public string propertyName;
	
    [XMLProperty("startValue")]
    public float startValue;
	
    [XMLProperty("endValue")]
    public float endValue;
	
    [XMLProperty("fadeTime")]
    public float fadeTime;
	
    [XMLProperty("duration")]
    public float duration;
}
