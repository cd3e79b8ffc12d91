using JsonFx.Json;
using IO = System.IO;
using msg = global::msg;

/// <summary>
/// Logical mall refresh time data.
/// </summary>
public class LogicalMallRefreshTimeData
{
	/// <summary>
	/// The limit refresh number.
	/// </summary>
	public int refreshNum;

	/// <summary>
	/// The diamond substract when refresh.
	/// </summary>
	public int refreshDiamond;

	/// <summary>
	/// Initializes a new instance of the <see cref="LogicalMallRefreshTimeData"/> class.
	/// </summary>
	public LogicalMallRefreshTimeData()
	{
	}
}
