/*
 * Holds one path-finding request: its start and end points, the resulting route, a status summary,
 * the callback to run when done, and an opaque extra object. SetInfo fills a request and marks it
 * Queued. Act passes the stored fields to the callback. Reset clears a request back to Failed so
 * that SetInfo can fill it again.
 */
using System;

public class PendingPathFindingInfomation
{
    public EFindPathSummary Summary;
    public HundredfoldIntPosition Start;
    public HundredfoldIntPosition End;
    public System.Collections.Generic.List<HundredfoldIntPosition> Result;
    public object ExtraInfo;

    public PendingPathFindingInfomation(HundredfoldIntPosition start, HundredfoldIntPosition end, PostPathFindingAction action, object extraInfo)
    {
        // The constructor just delegates to SetInfo, so a new request starts in the Queued state.
        SetInfo(start, end, action, extraInfo);
    }

    public event PostPathFindingAction Action;

    public bool IsActionNull()
    {
        return Action == null;
    }

    public bool Act()
    {
        // With no handler attached, nothing runs and false is returned. Otherwise the handler
        // receives the summary, route, endpoints and extra info as currently stored.
        if (Action == null)
            return false;

        Action(Summary, Result, Start, End, ExtraInfo);
        return true;
    }

    public void Reset()
    {
        // Result is not cleared here, so it keeps whatever list it held until SetInfo or the path
        // finder replaces it.
        Summary = EFindPathSummary.Failed;

        Start.R = Start.S = Start.T = 0;
        End.R = End.S = End.T = 0;

        Action = null;
        ExtraInfo = null;
    }

    public void SetInfo(HundredfoldIntPosition start, HundredfoldIntPosition end, PostPathFindingAction action, object extraInfo)
    {
        Summary = EFindPathSummary.Queued;
        Start = start;
        End = end;
        // Inside the class, assigning the event replaces every previously attached handler with
        // this one.
        Action = action;
        ExtraInfo = extraInfo;
    }
}
