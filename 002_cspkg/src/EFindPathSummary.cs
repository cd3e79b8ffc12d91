/// <summary>
/// Three outcomes of a path request, Found, Failed and Queued, numbered 0 to 2.
/// </summary>
public enum EFindPathSummary
{
    Found,
    Failed,
    Queued
}
