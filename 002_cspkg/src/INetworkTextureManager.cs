/*
 * A contract for remote textures keyed by URL: downloads with callbacks, a texture cache, per-URL
 * reference counts, and cache and file trimming. Update returns an IEnumerator, so the caller
 * steps it or runs it as a coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 远程图片管理接口
/// </summary>
public interface INetworkTextureManager
{
    /// <summary>
    /// cacheHit is passed by ref so that a call can report a cache hit alongside its bool result.
    /// </summary>
    bool DownloadTexture(string url, NetworkTextureManager.DownloadTextureCallback callback, ref bool cacheHit);

    bool CancelDownTexture(string url, NetworkTextureManager.DownloadTextureCallback callback);//中断某个url下载


    // 引用计数加1
    void AddReference(string url);

    // 引用计数减1
    void RemoveReference(string url);

    /// <summary>
    /// 清理所有已打开的文件句柄
    /// </summary>
    /// <returns></returns>
    bool Clear();

    // 供TextureManager调用的方法
    IEnumerator Update();

    bool HasPenddingTask();

    // 缓存相关
    Texture2D GetCache(string url);

    bool SetCache(string url, Texture2D texture);

    /// <summary>
    /// The defaults apply when arguments are omitted: 3 and 10 here, and 0 for OptimizeFiles.
    /// </summary>
    void OptimizeCache(int optimizeHitsBelow = 3, int optimizeSecondsAbove = 10);
    void OptimizeFiles(int optimizeSizeAbove = 0);

    void PrintStats();
}
