/*
 * Plain data holders for mail and announcements. MailInfo keeps a fixed id and type, while its
 * text, sender and receive time can be changed. SystemMailInfo passes a mail type of 1 to its base
 * and keeps its own list of gift rewards. SystemAnnouncement exposes its values read-only once
 * constructed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A reward attached to a mail, stored as a type code and a count.
/// </summary>
public class MailReward
{
    public int Type;
    public int Count;

    public MailReward(int inType, int inCount)
    {
        Type = inType;
        Count = inCount;
    }
}

public class MailInfo
{
    /// <summary>
    /// Id and type have getters only, so they can be set only through the constructor.
    /// </summary>
    protected int _MailID;
    protected int _MailType;

    protected string _Title;
    protected string _Desc;
    protected string _Content;
    protected uint _RecvTime;

    protected string _SenderName;

    public MailInfo()
    {
    }

    public MailInfo(int id, int mailType,  string title, string desc, string content, string sender, uint recvTime)
    {
        _MailID = id;
        _MailType = mailType;
        _Title = title;
        _Desc = desc;
        _Content = content;
        _SenderName = sender;
        _RecvTime = recvTime;
    }

    public int MailID
    {
        get { return _MailID; }
    }

    public int MailType
    {
        get { return _MailType; }
    }

    public string Title
    {
        get { return _Title; }
        set { _Title = value; }
    }

    public string Desc
    {
        get { return _Desc; }
        set { _Desc = value; }
    }

    public string Content
    {
        get { return _Content; }
        set { _Content = value; }
    }

    public string SenderName
    {
        get { return _SenderName; }
        set { _SenderName = value; }
    }

    public uint RecvTime
    {
        get { return _RecvTime; }
        set { _RecvTime = value; }
    }
}

public class SystemMailInfo : MailInfo
{
    private List<MailReward> _Gifts;

    public SystemMailInfo()
    {
        _Gifts = new List<MailReward>();
    }

    /// <summary>
    /// Always passes mail type 1 to the base class.
    /// </summary>
    public SystemMailInfo(int id, string title, string desc, string content,
                            string sender, uint recvTime, List<MailReward> gifts)
                        : base(id, 1, title, desc, content, sender, recvTime)
    {
        // The gifts are copied into a new list, so later changes to the caller's list do not
        // affect this mail. Null gifts give an empty list.
        _Gifts = new List<MailReward>();

        if (gifts != null)
        {
            _Gifts.AddRange(gifts);
        }
    }

    public List<MailReward> Gifts
    {
        get { return _Gifts; }
    }
}

/// <summary>
/// Has no setters, so all of its values are fixed by the constructor.
/// </summary>
public class SystemAnnouncement
{
    string _Title;

    string _Content;
    int _Type;

    uint _ReleaseTime;
    uint _MaintainTime;

    public SystemAnnouncement(int type, string title, String content, uint releaseTime, uint maintainTime)
    {
        _Type = type;
        _Title = title;
        _Content = content;
        _ReleaseTime = releaseTime;
        _MaintainTime = maintainTime;
    }

    public string Title
    {
        get
        {
            return _Title;
        }
    }

    public string Content
    {
        get
        {
            return _Content;
        }
    }

    public int Type
    {
        get
        {
            return _Type;
        }
    }

    public uint ReleaseTime
    {
        get
        {
            return _ReleaseTime;
        }
    }

    public uint MaintainTime
    {
        get
        {
            return _MaintainTime;
        }
    }

}
