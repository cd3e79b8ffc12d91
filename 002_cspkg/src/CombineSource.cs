
/// <summary>
/// Pairs a property name and count, caching the name's numeric ID when constructed.
/// </summary>
public class CombineSource
{
	public string name;
	
	public int count;
	
	public int id;
	
	public CombineSource(string _name, int _count)
	{
		this.name = _name;
		this.count = _count;
		this.id = (int)LogicalTypes.PropNameToPropID(this.name);
	}
}
