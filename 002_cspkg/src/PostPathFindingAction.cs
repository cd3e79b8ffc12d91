using System.Collections.Generic;

/// <summary>
/// Called with the outcome of a queued path search: the summary, the route in hundredfold
/// positions, the requested endpoints and the caller's extra information.
/// </summary>
public delegate void PostPathFindingAction(EFindPathSummary summary, List<HundredfoldIntPosition> result, HundredfoldIntPosition start, HundredfoldIntPosition end, object extraInfo);
