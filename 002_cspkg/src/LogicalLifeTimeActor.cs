/*
 * An actor that removes itself from the world after a set time. Initialize turns the lifetime in
 * milliseconds into a frame count and records the birth frame, and each Tick destroys the actor
 * once that many frames have passed. The lifetime values are also appended to the actor's
 * verification data.
 */
using System.IO;

/// <summary>
/// 逻辑Actor，继承自LogicalActor，带生命周期
/// </summary>
public class LogicalLifetimeActor : LogicalActor, ILogicalVerifiable
{
    /// <summary>
    /// 生命周期(毫秒)
    /// </summary>
    private int lifeTimeMS;

    /// <summary>
    /// 生命周期帧数
    /// </summary>
    private int lifeFrameCount;

    /// <summary>
    /// 出生开始执行的帧数
    /// </summary>
    private int bornFrameCount;

    public override int GetFullVerificationDataSize()
    {
        int verifyDataSize = 0;
        verifyDataSize += base.GetFullVerificationDataSize();
        // One int each for LifeTimeMS and LifeFrameCount, matching the two writes in
        // GetFullVerificationData. bornFrameCount is not part of the data.
        verifyDataSize += sizeof(int);
        verifyDataSize += sizeof(int);
        return verifyDataSize;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write(System.BitConverter.GetBytes(LifeTimeMS), 0, sizeof(int));
        memoryStreamForVerificationData.Write(System.BitConverter.GetBytes(LifeFrameCount), 0, sizeof(int));
    }

    /// <summary>
    /// Gets the life time MS.
    /// </summary>
    /// <value>
    /// The life time MS.
    /// </value>
    public int LifeTimeMS
    {
        get
        {
            return lifeTimeMS;
        }
    }

    /// <summary>
    /// 获取生命周期帧数
    /// </summary>
    public int LifeFrameCount
    {
        get
        {
            return lifeFrameCount;
        }
    }

    public override string ToString()
    {
        return string.Format("[LogicalLifetimeActor({0}): ActorId={1}, ActorStatus={2}, Location={3}, LifetimeMS={4}, LifeFrameCount={5}]",
            this.GetType().Name, this.ActorId, this.GetActorStatus(), this.Location, this.LifeTimeMS, this.LifeFrameCount);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="location">坐标</param>
    /// <param name="lifeTimeMS">生命周期毫秒数</param>
    public virtual void Initialize(HundredfoldIntPosition location, int lifeTimeMS)
    {
        base.Initialize(location);
        this.lifeTimeMS = lifeTimeMS;
        // The integer division uses 33 ms per frame, so 1000 ms gives 30 frames, and anything
        // under 33 ms gives 0.
        this.lifeFrameCount = lifeTimeMS / 33;
        this.bornFrameCount = LogicalWorld.Instance.FrameCount;
    }

    /// <summary>
    /// 时间驱动
    /// </summary>
    public override void Tick()
    {
        base.Tick();

        WIProfiler.BeginSample("LogicalLifeTimeActor Tick");
        // A lifetime of zero or below never expires. Otherwise an actor born on frame 100 with 30
        // frames is destroyed on the first tick at frame 130 or later.
        if (lifeTimeMS > 0 && (bornFrameCount + lifeFrameCount <= LogicalWorld.Instance.FrameCount))
        {
            LogicalWorld.Instance.DestroyActor(this);
        }
        WIProfiler.EndSample();
    }
}
