using JsonFx.Json;
using IO = System.IO;
using msg = global::msg;

/// <summary>
/// Logical liberated income data.
/// </summary>
public class LogicalLiberatedIncomeData
{
	/// <summary>
	/// The liberated villages count key.
	/// </summary>
	public const string ProtectedVillagesKey = "ProtectedVillages";

	/// <summary>
	/// The income generated per hour key.
	/// </summary>
	public const string IncomePerHourKey = "IncomePerHour";

	/// <summary>
	/// The boat capacity key.
	/// </summary>
	public const string BoatCapacityKey = "BoatCapacity";

	/// <summary>
	/// Both values start at 0 until they are set. The key constants above are not used by this
	/// class itself.
	/// </summary>
	private int incomePerHour = 0;

	private int boatCapacity = 0;
	
	public LogicalLiberatedIncomeData()
	{
	}

	/// <summary>
	/// Gets the hourly income.
	/// </summary>
	/// <returns>The hourly income.</returns>
	public int GetIncomePerHour()
	{
		return incomePerHour;
	}

	/// <summary>
	/// Sets the hourly income.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetIncomePerHour(int value)
	{
		this.incomePerHour = value;
	}

	/// <summary>
	/// Gets the boat capacity.
	/// </summary>
	/// <returns>The boat capacity.</returns>
	public int GetBoatCapacity()
	{
		return this.boatCapacity;
	}

	/// <summary>
	/// Sets the boat capacity.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetBoatCapacity(int value)
	{
		this.boatCapacity = value;
	}
}
