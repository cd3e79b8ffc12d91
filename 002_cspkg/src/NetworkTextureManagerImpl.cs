using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 网络Texture管理器接口实现
/// 1、自动管理未下载迁移列表
/// 2、自动管理下载完成列表并进入回调完成阶段
/// *提供手动管理缓存Texture2D的接口（目前外部模块内零散地解决了这些问题，无法统一管理）
/// </summary>
public class NetworkTextureManagerImpl : INetworkTextureManager
{
    /// <summary>
    /// Caps how many WWW objects GetFreeWWW will create; once wwwCaches holds this many, further
    /// downloads must reuse recycled ones.
    /// </summary>
    private const int MAX_THREAD_COUNT = 2;
    private const string HEADERNAME_SIZE = "CONTENT-LENGTH";
    private const string HEADERNAME_CONTENT_TYPE = "CONTENT-TYPE";
    private const string HEADERVALUE_GIF = "image/gif";
    private const string HEADERVALUE_STATUS = "STATUS";
    private const string FINISH_URL = null;

    /// <summary>
    /// Counts requests with a callback that were answered by the cache or joined a tracked
    /// download; cacheMiss counts requests that queued a new download. Both are read only by
    /// PrintStats.
    /// </summary>
    private int cacheHits;
    private int cacheMiss;

    /// <summary>
    /// While false, AddReference and RemoveReference do nothing, so cached textures leave the cache
    /// only through Clear or OptimizeCache.
    /// </summary>
    public static bool EnableCacheCounter = false;
    /// <summary>
    /// Key:url, value:引用计数
    /// </summary>
    private Dictionary<string, int> urlReferenceCounter =
        new Dictionary<string, int>();

    /// <summary>
    /// Key:url, value:数据
    /// </summary>
    private Dictionary<string, NetworkTextureData> networkTextureDict =
        new Dictionary<string, NetworkTextureData>();

    /// <summary>
    /// Value:待下载的url
    /// </summary>
    private LinkedList<string> pendingNetworkTextureDataList =
        new LinkedList<string>();

    /// <summary>
    /// Finished textures by URL, filled by SetCache and emptied by RemoveReference, Clear or
    /// OptimizeCache.
    /// </summary>
    private Dictionary<string, CacheTextureData> textureCaches =
        new Dictionary<string, CacheTextureData>();

    /// <summary>
    /// Every WWW created by GetFreeWWW; nothing removes entries, so its count shows whether the
    /// two-request cap has been reached.
    /// </summary>
    private List<WWW> wwwCaches = new List<WWW>(MAX_THREAD_COUNT);
    /// <summary>
    /// WWW objects whose downloads ProcessReceivedList has finished; GetFreeWWW takes from the
    /// front before creating a new one.
    /// </summary>
    private List<WWW> wwwRecyclePool = new List<WWW>(MAX_THREAD_COUNT);

    public NetworkTextureManagerImpl()
    {
    }

    private static bool LogDebug = false;

    /// <summary>
    /// 下载Texture
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <param name="cacheHit"></param>
    /// <returns></returns>
    public bool DownloadTexture(string url,
        NetworkTextureManager.DownloadTextureCallback callback, ref bool cacheHit)
    {
        // A null or empty URL is rejected before the reference count changes, and this is the only
        // case that returns false.
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        //计数器加一
        AddReference(url);
        // cacheHit becomes true only on the cached branch with a non-null callback; a request that
        // joins a running download leaves it false even though cacheHits grows.
        cacheHit = false;
        if (textureCaches.ContainsKey(url))
        {
            // Cached: the callback runs synchronously before this method returns, with null
            // headers, and the entry's hit record is refreshed only when a callback was given.
            if (callback != null)
            {
                //回调
                callback(url, true, textureCaches[url].texture, null);
                CacheTextureData data = textureCaches[url];
                data.CacheHits();
                cacheHit = true;
                cacheHits++;
            }
        }
        else if (networkTextureDict.ContainsKey(url))
        {
            if (callback != null)
            {
                //加入回调列表
                NetworkTextureData data = networkTextureDict[url];
                // The same delegate added twice for one in-flight URL runs once; a null callback
                // is skipped here, while on the queued branch below it is stored and DoCallbacks
                // later skips it.
                if (!data.callbackList.Contains(callback))
                {
                    data.callbackList.Add(callback);
                }

                cacheHits++;
            }
        }
        else
        {
            //加入下载队列
            NetworkTextureData data = new NetworkTextureData(url);
            // The networkTextureDict entry is what later requests for the same URL join, until
            // ProcessReceivedList removes it.
            data.callbackList.Add(callback);
            pendingNetworkTextureDataList.AddLast(url);
            networkTextureDict.Add(url, data);

            cacheMiss++;
        }
        return true;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public IEnumerator Update()
    {
        // Starts at most one download per call; when no WWW is free, ProcessPendingList returns
        // null and the URL stays queued for a later call.
        if (pendingNetworkTextureDataList.Count > 0)
        {
            NetworkTextureData processData = ProcessPendingList();
            if (processData != null)
            {
                string url = processData.url;
                if (LogDebug) WICore.GeneralLog(string.Format("NetworkTextureManager send a texture {0}", url));
                // Yielding the WWW suspends this coroutine until the request completes, so the
                // caller must run Update as a coroutine for results to be handled.
                yield return processData.www;
                ProcessReceivedList(processData);
                if (LogDebug) WICore.GeneralLog(string.Format("NetworkTextureManager receive a texture {0}", url));
            }
        }
    }

    public bool HasPenddingTask()
    {
        bool isRunning = false;

        // True only when something is queued and a WWW can be had, either below the cap or from
        // the pool; with two WWW created and none recycled it returns false even with URLs
        // waiting.
        if ((pendingNetworkTextureDataList.Count > 0)
            && ((wwwCaches.Count < MAX_THREAD_COUNT) || (wwwRecyclePool.Count > 0)))
        {
            isRunning = true;
        }
        
        return isRunning;
    }

    /// <summary>
    /// 处理等待列表
    /// </summary>
    /// <returns></returns>
    protected NetworkTextureData ProcessPendingList()
    {
        NetworkTextureData data = null;

        string url = null;
        if (pendingNetworkTextureDataList.Count > 0)
        {
            // Peeks without removing; the URL leaves the queue only once a WWW has been obtained
            // for it.
            url = pendingNetworkTextureDataList.First.Value;
        }
        if (string.IsNullOrEmpty(url))
        {
            // 没有待处理的下载
            return data;
        }

        WWW www = GetFreeWWW(url);
        if (www != null)
        {
            if (networkTextureDict.ContainsKey(url))
            {
                NetworkTextureData tempData = networkTextureDict[url];
                tempData.www = www;
                data = tempData;
            }

            //处理完成后从等待下载列表移除
            pendingNetworkTextureDataList.RemoveFirst();
        }

        return data;
    }

    /// <summary>
    /// 获取空闲的WWW
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    protected WWW GetFreeWWW(string url)
    {
        WWW www = null;

        int poolCount = wwwRecyclePool.Count;
        // A recycled WWW is preferred and given the new URL with InitWWW; a new one is created
        // only when the pool is empty and fewer than MAX_THREAD_COUNT exist, otherwise null is
        // returned.
        if (poolCount > 0)
        {
            WWW freewww = wwwRecyclePool[0];
            wwwRecyclePool.Remove(freewww);
            www = freewww;
            freewww.InitWWW(url);
        }

        if (www == null
            && wwwCaches.Count < MAX_THREAD_COUNT)
        {
            www = new WWW(url);
            wwwCaches.Add(www);
        }

        return www;
    }

    /// <summary>
    /// 处理完成下载的Texture
    /// </summary>
    protected int ProcessReceivedList(NetworkTextureData data)
    {
        int downloadhits = 0;

        if (data == null)
        {
            return downloadhits;
        }

        List<string> receivedlist = new List<string>();
        string url = data.url;

        //需要进行回调的资源
        if (networkTextureDict.ContainsKey(url))
        {
            if (data == null)
            {
                receivedlist.Add(url);
            }
            NetworkTextureData tempdata = data;
            if (tempdata != null)
            {
                downloadhits++;
                WWW www = tempdata.www;

                // Headers are looked up by the exact key strings in the constants; a missing
                // string header yields null.
                Dictionary<string, string> headers = www.responseHeaders;
                string contentType = GetHeaderString(HEADERNAME_CONTENT_TYPE, headers);
                string error = www.error;
                int size = GetHeaderInt(HEADERNAME_SIZE, headers);
                string status = GetHeaderString(HEADERVALUE_STATUS, headers);
                // Removed before the callbacks run, so a callback can request the url again.
                networkTextureDict.Remove(url);
                // Success needs headers, a size above 0 from GetHeaderInt, no error text, a
                // texture and a content type other than image/gif; for example a response served
                // as image/gif reaches every callback as a failure with a null texture but with
                // its headers.
                if (headers != null
                    && size > 0
                    && string.IsNullOrEmpty(www.error)
                    && www.texture != null
                    // Unity不支持GIF资源
                    && !HEADERVALUE_GIF.Equals(contentType))
                {
                    // The texture is cached before the callbacks run, so a callback that asks
                    // GetCache or DownloadTexture for the same URL already finds it.
                    Texture2D texture = www.texture;
                    //加入缓存
                    SetCache(url, texture);

                    //完成回调
                    DoCallbacks(data, true, texture, headers);
                }
                else
                {
                    DoCallbacks(data, false, null, headers);

                    if (LogDebug)
                    {
                        WICore.GeneralWarning(string.Format("download texture fail, status: {0}, content type: {1}, error: {2}, url: {3}",
                            status, contentType, error, url));
                    }
                }
                receivedlist.Add(url);
            }
        }

        // Cleanup runs after all callbacks, so data.url is still set while they run; afterwards
        // the WWW goes to the recycle pool and the data object is emptied.
        int count = receivedlist == null ? 0 : receivedlist.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                url = receivedlist[i];
                if (data != null)
                {
                    data.callbackList.Clear();
                    wwwRecyclePool.Add(data.www);
                    data.www = null;
                    data.url = null;
                    data.createTimeStamp = 0;
                }
            }
        }

        return downloadhits;
    }

    /// <summary>
    /// 通知网络下载Texture完成
    /// </summary>
    protected void DoCallbacks(NetworkTextureData data
        , bool isSuccess, Texture2D texture, Dictionary<string, string> headers)
    {
        if (data == null)
        {
            return;
        }
        if ((data.callbackList != null)
            && (data.callbackList.Count > 0))
        {
            // Iterates over a copy so a callback that changes callbackList does not disturb this
            // loop.
            List<NetworkTextureManager.DownloadTextureCallback> callbacks =
                new List<NetworkTextureManager.DownloadTextureCallback>(data.callbackList);
            int count = callbacks.Count;
            for (int i = 0; i < count; i++)
            {
                NetworkTextureManager.DownloadTextureCallback callback = callbacks[i];
                if (callback != null)
                {
                    callback(data.url, isSuccess, texture, headers);
                }
            }
        }
    }

    /// <summary>
    /// 获取Int类型的Header
    /// </summary>
    /// <returns></returns>
    protected int GetHeaderInt(string key, Dictionary<string, string> headers)
    {
        string str = null;
        if ((headers != null)
            && headers.ContainsKey(key))
        {
            str = headers[key];
        }
        return StringUtil.ConvertStringToInt(str, 0);
    }

    /// <summary>
    /// 获取String类型的Header
    /// </summary>
    /// <returns></returns>
    protected string GetHeaderString(string key, Dictionary<string, string> headers)
    {
        string str = null;
        if ((headers != null)
            && headers.ContainsKey(key))
        {
            str = headers[key];
        }
        return str;
    }

    // 下面是删、改、查和刷新Cache的接口
    /// <summary>
    /// 获取缓存Texture
    /// </summary>
    public Texture2D GetCache(string url)
    {
        // A hit refreshes the entry's hit record through CacheHits, which OptimizeCache later
        // reads; a miss returns null without queuing a download.
        if (textureCaches.ContainsKey(url))
        {
            textureCaches[url].CacheHits();
            return textureCaches[url].texture;
        }
        return null;
    }

    /// <summary>
    /// 添加缓存Texture
    /// </summary>
    public bool SetCache(string url, Texture2D texture)
    {
        if (texture == null || string.IsNullOrEmpty(url))
        {
            return false;
        }
        // An existing entry keeps its record; only its texture reference is replaced.
        if (textureCaches.ContainsKey(url))
        {
            // 替换存在的url
            textureCaches[url].texture = texture;
        }
        else
        {
            textureCaches.Add(url, new CacheTextureData(url, texture));
        }
        return true;
    }

    /// <summary>
    /// 取消下载
    /// </summary>
    /// <param name="url"></param>
    /// <param name="targetCallback"></param>
    /// <returns></returns>
    public bool CancelDownTexture(string url,
        NetworkTextureManager.DownloadTextureCallback targetCallback)
    {
        //减少一个引用计数
        RemoveReference(url);
        // The reference is dropped even when nothing matches; only a download still in
        // networkTextureDict can lose a callback, and its URL stays queued or downloading even if
        // the list becomes empty. Returns true only when the callback was found and removed.
        if (networkTextureDict.ContainsKey(url))
        {
            //回调表中查找，并移除回调
            NetworkTextureData data = networkTextureDict[url];
            if (data != null)
            {
                if (data.callbackList != null)
                {
                    if (data.callbackList.Contains(targetCallback))
                    {
                        data.callbackList.Remove(targetCallback);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 添加对某网址的引用计数
    /// </summary>
    /// <param name="url"></param>
    public void AddReference(string url)
    {
        if (EnableCacheCounter)
        {
            WICore.GeneralLog("AddReference " + url);
            int oldCount = 0;
            // TryGetValue leaves oldCount at 0 for an unknown URL, so the first request stores 1.
            urlReferenceCounter.TryGetValue(url, out oldCount);
            urlReferenceCounter[url] = oldCount + 1;
        }
    }

    /// <summary>
    /// 减少对某网址的引用计数
    /// </summary>
    /// <param name="url"></param>
    public void RemoveReference(string url)
    {
        if (EnableCacheCounter)
        {
            int oldCount = 0;
            urlReferenceCounter.TryGetValue(url, out oldCount);
            WICore.GeneralLog("RemoveReference " + url);
            // Example: two requests store 2; the first cancel writes back 1, the second reaches 0,
            // removes the counter and destroys and uncaches the texture. A URL never counted goes
            // to -1 and takes the same removal path.
            if (--oldCount <= 0)
            {
                urlReferenceCounter.Remove(url);

                // 删除cache
                CacheTextureData cacheTextureData = null;
                if (textureCaches.TryGetValue(url, out cacheTextureData))
                {
                    if (cacheTextureData.texture != null)
                    {
                        GameObject.Destroy(cacheTextureData.texture);
                    }
                    textureCaches.Remove(url);
                }
            }
            else
            {
                urlReferenceCounter[url] = oldCount;
            }
        }
    }

    /// <summary>
    /// 清除所有Texture
    /// </summary>
    /// <returns></returns>
    public bool Clear()
    {
        // Destroys every cached texture, empties the cache, then asks Unity to unload unused
        // assets and runs a garbage collection; queued and running downloads are left as they are.
        foreach (KeyValuePair<string, CacheTextureData> kvp in textureCaches)
        {
            CacheTextureData value = kvp.Value;
            if (value.texture != null)
            {
                GameObject.Destroy(value.texture);
                value.texture = null;
            }
        }
        textureCaches.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        return true;
    }

    /// <summary>
    /// 优化
    /// </summary>
    /// <param name="optimizeHitsBelow"></param>
    /// <param name="optimizeSecondsAbove"></param>
    public void OptimizeCache(int optimizeHitsBelow = 3, int optimizeSecondsAbove = 10)
    {
        float now = Time.realtimeSinceStartup;
        List<string> keysNeedOptimized = new List<string>();
        // Keys are collected first and removed afterwards because removing from a Dictionary while
        // enumerating it throws. An entry goes when it has fewer than optimizeHitsBelow hits and
        // its lastTimeStamp is more than optimizeSecondsAbove seconds behind realtimeSinceStartup;
        // with the defaults, an entry with 2 hits last stamped at 5 s is removed at 16 s.
        foreach (string url in textureCaches.Keys)
        {
            CacheTextureData data = textureCaches[url];
            if (data != null)
            {
                if (data.hits < optimizeHitsBelow &&
                    (now - data.lastTimeStamp) > optimizeSecondsAbove)
                {
                    keysNeedOptimized.Add(url);
                    data.Reset();
                }
            }
        }
        int count = keysNeedOptimized.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                string url = keysNeedOptimized[i];
                if (textureCaches.ContainsKey(url))
                {
                    textureCaches.Remove(url);
                }
            }
        }
        keysNeedOptimized.Clear();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (LogDebug) WICore.GeneralLog(string.Format("try to recycle NetworkTexture Cache that Hits {0} times below and lastHit {1} seconds ago, {2} Objects recycled.",
            optimizeHitsBelow, optimizeSecondsAbove, count));
    }

    /// <summary>
    /// 优化
    /// </summary>
    public void OptimizeFiles(int optimizeSizeAbove = 0)
    {
    }

    /// <summary>
    /// 打印状态
    /// </summary>
    public void PrintStats()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(string.Format("{0} Texture Cached, {1} Hits, {2} Miss\r\n", textureCaches.Count,
            cacheHits, cacheMiss));
        sb.Append(string.Format("Pendding Count: {0}", pendingNetworkTextureDataList.Count));
        WICore.GeneralLog(sb.ToString());
    }
}
