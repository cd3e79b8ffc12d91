/// <summary>
/// Overridable timer hooks: by default OnBegin does nothing and OnTime returns false.
/// </summary>
public class WorldTimerRoutine
{
    public WorldTimerRoutine() { }

    public virtual void OnBegin() { }

    public virtual bool OnTime()
    {
        return false;
    }
}
