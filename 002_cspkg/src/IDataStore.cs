/// <summary>
/// Lifecycle contract of Init, Reset and Shutdown, each without arguments or result.
/// </summary>
public interface IDataStore
{
	void Init();

	void Reset();

	void Shutdown();
}
