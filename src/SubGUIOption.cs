/// <summary>
/// Named value passed to OnSubGUI; each constructor sets the name and one typed value, leaving the
/// other two at zero or false.
/// </summary>
public class SubGUIOption
{
	public SubGUIOption(string name, float floatValue)
	{
		Name = name;
		FloatValue = floatValue;
	}
	
	public SubGUIOption(string name, int intValue)
	{
		Name = name;
		IntValue = intValue;
	}
	
	public SubGUIOption(string name, bool boolValue)
	{
		Name = name;
		BoolValue = boolValue;
	}
	
	public string Name
	{
		get;
		set;
	}
	
	public int IntValue
	{
		get;
		set;
	}
	
	public float FloatValue
	{
		get;
		set;
	}
	
	public bool BoolValue
	{
		get;
		set;
	}
}
