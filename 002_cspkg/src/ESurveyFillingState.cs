/// <summary>
/// Five survey states, with Welcome (0) as the default value.
/// </summary>
public enum ESurveyFillingState
{
    Welcome,
    Filling,
    PendingFinished,
    NoSurvey,
    ConfirmExit,
}
