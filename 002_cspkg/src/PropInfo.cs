/// <summary>
/// Base record for a bag prop: type, ID and count are public fields that the bag edits in place.
/// The virtual name, price and base-data methods return empty values unless a subclass overrides
/// them.
/// </summary>
public class PropInfo
{
	public EPropType propType;

	public int propID;

	public int propCount;

	public PropInfo()
	{
		this.propType = EPropType.EP_None;
		this.propID = 0;
		this.propCount = 0;
	}

	public PropInfo(EPropType _propType, int _propID, int _propCount)
	{
		this.propType = _propType;
		this.propID = _propID;
		this.propCount = _propCount;
	}

	public virtual string GetPropName()
	{
		return string.Empty;
	}

	public virtual int GetPropPrice()
	{
		return 0;
	}

	public virtual LogicalPropBaseData GetPropBaseData()
	{
		return null;
	}
}
