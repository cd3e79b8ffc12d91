/// <summary>
/// What a logical update module asks for after its Update: None keeps it ticking on its next call
/// frame, Forever removes it from the actor.
/// </summary>
public enum ModuleSleepType
{
    SleepType_None,
    SleepType_Forever,
}
