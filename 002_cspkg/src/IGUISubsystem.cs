/// <summary>
/// The same Init, Reset and Shutdown lifecycle as IDataStore, plus DispatchEvent taking a
/// GUISystemEventObject.
/// </summary>
public interface IGUISubsystem
{
    void Init();

    void Reset();

    void Shutdown();

    void DispatchEvent(GUISystemEventObject e);
}
