/*
 * Abstract synchronization event that records the frame index it was created for.
 */
using UnityEngine;
using System.Security.Cryptography;

public abstract class LogicalVerifier : LogicalSyncEvent
{

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="frameIndex">帧序号.</param>
    public LogicalVerifier(int frameIndex)
    {
        this.FrameIndex = frameIndex;
    }
}
