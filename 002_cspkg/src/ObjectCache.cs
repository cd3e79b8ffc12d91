/*
 * Pre-instantiates pools of game objects listed in a JSON config and hands them out instead of
 * creating new ones. ClientObjectPool.Instance parses the config on its first Init and builds one
 * ObjectCache per accepted entry, each holding a fixed array of inactive copies of an AssetStore
 * prefab. Spawn finds the cache by prefab, takes its next inactive copy or reclaims an active one,
 * then places it, activates it and records it in activeCachedObjects. Destroy deactivates recorded
 * objects instead of destroying them. Update works through timed destroys and timed Animator
 * triggers, and Reset and Shutdown destroy every cached instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using JsonFx.Json;

// controls the caching of game objects
public class ObjectCacheMetaData
{
    /// <summary>
    /// One config entry: the AssetStore ID of a prefab and how many instances to create in advance.
    /// </summary>
    public int ID;
    public int Num;
}

public class ObjectCacheData
{
    public ObjectCacheMetaData[] CacheList;
}

public class ClientObjectPool : WISubsystem
{
    protected ClientObjectPool()
    {
    }

    protected bool bInitConfig = false;

    protected ObjectCacheData objCacheDataConfig = null;
    
    protected List<ObjectCache> caches = null;
    /// <summary>
    /// Maps each handed-out instance to its ObjectCache so Destroy can return it.
    /// </summary>
    protected Hashtable activeCachedObjects = null;
    public static ClientObjectPool Instance = new ClientObjectPool();
    
    protected bool enableObjPool = true;
    /// <summary>
    /// Write-only switch. Set to false before Init, it makes Init do nothing, so caches stay null
    /// and every Spawn falls back to Instantiate.
    /// </summary>
    public bool EnableObjPool
    {
        set { enableObjPool = value; }
    }

    public override void Init()
    {
        if (!enableObjPool)
        {
            return;
        }

        // The config file is read only once. The flag stays set after Reset, so a later Init
        // rebuilds the caches from the parsed data without reading the file again.
        if (!bInitConfig)
        {
            bInitConfig = true;
            ParseObjectCacheData();
        }
        if (objCacheDataConfig == null)
        {
            return;
        }


        // Caches are built only when none exist, so repeated Init calls do nothing until Reset
        // clears them.
        if (caches == null && objCacheDataConfig.CacheList.Length > 0)
        {
            caches = new List<ObjectCache>();

            int totalNum = 0;
            for (int i = 0; i < objCacheDataConfig.CacheList.Length; i++)
            {
                var tObjCacheValue = objCacheDataConfig.CacheList[i];
                // Only IDs strictly between 100000001 and 111000002, with counts from 1 to 999,
                // are accepted; a skipped entry only logs a warning.
                if (tObjCacheValue.ID <= 100000001 || tObjCacheValue.ID >= 111000002)
                {
                    WICore.InternalWarning(string.Format("ClientObjectPool Init, {0} is invalid ID", tObjCacheValue.ID));
                    continue;
                }
                if (tObjCacheValue.Num <= 0 || tObjCacheValue.Num > 999)
                {
                    WICore.InternalWarning(string.Format("ClientObjectPool Init, {0} cache num is {1}, skip", tObjCacheValue.ID, tObjCacheValue.Num));
                    continue;
                }
                var tGameObject = AssetStore.Instance.FindAsset(tObjCacheValue.ID);

                if (tGameObject == null)
                {
                    WICore.InternalWarning(string.Format("ClientObjectPool Init, can't find game object with id {0} in AssetStore", tObjCacheValue.ID));
                    continue;
                }

                var cache = new ObjectCache(this);
                cache.prefab = tGameObject;
                cache.ID = tObjCacheValue.ID;

                int size = tObjCacheValue.Num;
                cache.cacheSize = size;
                cache.Initialize();
                totalNum += cache.cacheSize;

                caches.Add(cache);
            }
            // The table of active objects is sized to the total number of instances across all
            // caches.
            activeCachedObjects = new Hashtable(totalNum);
        }
    }

    /// <summary>
    /// Timed entries for destroys and animation triggers, handled on each Update. Their times are
    /// absolute Time.time values, not delays.
    /// </summary>
    public List<DefferedToDelObj> deferredToDestroyList = new List<DefferedToDelObj>();
    protected List<DefferedToDelObj> deferredToRemoveList = new List<DefferedToDelObj>();
    public List<DelayToPlayAnimationObj> delayToPlayAnimationObjList = new List<DelayToPlayAnimationObj>();

    public override void Update()
    {
        FinishDelayedTasks();
    }

    private void FinishDelayedTasks()
    {
        if (deferredToDestroyList.Count > 0)
        {
            for (int i = 0; i < deferredToDestroyList.Count; i++)
            {
                DefferedToDelObj o = deferredToDestroyList[i];
                if (o.destroyTime <= Time.time)
                {
                    Instance.Destroy(o.targetObj);

                    // Due entries are collected here and removed after the loop, because removing
                    // from the list being walked would shift its indices.
                    deferredToRemoveList.Add(o);
                    
                }
            }
            if (deferredToRemoveList.Count > 0)
            {
                for (int i = 0; i < deferredToRemoveList.Count; i++)
                {
                    DefferedToDelObj o = deferredToRemoveList[i];
                    deferredToDestroyList.Remove(o);
                }
                deferredToRemoveList.Clear();
            }
        }

        if (delayToPlayAnimationObjList.Count > 0)
        {
            for (int i = 0; i < delayToPlayAnimationObjList.Count; i++)
            {
                // An entry fires once its time has passed: the flag marks it, the first Animator
                // in the target's children gets the "flick" trigger, and the second loop removes
                // marked entries. An entry added with the flag already true never fires.
                if (delayToPlayAnimationObjList[i].delayTime < Time.time && !delayToPlayAnimationObjList[i].isTriggerTargetAnimation)
                {
                    delayToPlayAnimationObjList[i].isTriggerTargetAnimation = true;
                    if (delayToPlayAnimationObjList[i].targetObj != null && delayToPlayAnimationObjList[i].targetObj.GetComponentInChildren<Animator>() != null)
                    {
                        delayToPlayAnimationObjList[i].targetObj.GetComponentInChildren<Animator>().SetTrigger("flick");
                    }
                }
            }
            for (int i = 0; i < delayToPlayAnimationObjList.Count; i++)
            {
                if (delayToPlayAnimationObjList[i].isTriggerTargetAnimation)
                {
                    delayToPlayAnimationObjList[i].isTriggerTargetAnimation = false;
                    delayToPlayAnimationObjList.RemoveAt(i);
                }
            }
        }
    }

    public override void Reset()
    {
        // Work that is already due runs first; then the lists are cleared and every cache's
        // instances are destroyed at once.
        FinishDelayedTasks();
        // destroy all the cached objects
        deferredToDestroyList.Clear();
        deferredToRemoveList.Clear();
        if (activeCachedObjects != null)
        {
            activeCachedObjects.Clear();
            activeCachedObjects = null;
        }
        if (caches != null)
        {
            foreach (var cache in caches)
            {
                cache.DestroyAll();
            }
            caches.Clear();
            caches = null;
        }
    }

    public override void Shutdown()
    {
        Reset();
    
        WICore.GeneralLog(string.Format("ClientObjectPool Shutdown...", new object[]{}));
    }

    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, float scale = 1, bool bInitTransInfo = true)
    {
        // Caches are matched by prefab reference. A prefab with no cache, or any prefab while
        // caches is null, is instantiated fresh and a warning is logged.
        ObjectCache cache = null;
        if (caches != null)
        {
            for (int i = 0, size = caches.Count; i < size; ++i)
            {
                ObjectCache objectCache = caches[i];
                if (objectCache.prefab == prefab)
                {
                    cache = objectCache;
                    if (cache != null)
                    {
                        break;
                    }
                }
            }
        }

        if (cache == null)
        {
            WICore.InternalWarning(string.Format("ClientObjectPool can't find gameobject {0}", prefab.ToString()));
            if (bInitTransInfo)
            {
                return UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
            }
            return UnityEngine.Object.Instantiate(prefab) as GameObject;
        }

        GameObject go = cache.GetNextObjectInCache();
        // A delayed destroy still pending for an instance returned early is dropped, so its timer
        // cannot disable the instance handed out again here.
        deferredToDestroyList.RemoveAll(o => o.targetObj == go);
        if (bInitTransInfo)
        {
            go.transform.position = position;
            go.transform.rotation = rotation;

            Vector3 defaultScale = cache.prefab.transform.localScale;
            // The scale multiplies the prefab's own localScale on x and y only, and z stays the
            // prefab's, so a reused object does not keep the scale it was given before.
            go.transform.localScale = new Vector3(defaultScale.x * scale, defaultScale.y * scale, defaultScale.z);
        }

        // Rigidbody motion is cleared only for cache IDs strictly between 100000001 and 100000136.
        if (go.rigidbody && cache.ID > 100000001 && cache.ID < 100000136)
        {
            go.rigidbody.velocity = Vector3.zero;
            go.rigidbody.angularVelocity = Vector3.zero;
        }

        go.SetActive(true);
        // When GetNextObjectInCache took back an active object, Destroy already lowered inUseCount
        // and nulled its entry, so these lines restore both.
        activeCachedObjects[go] = cache;
        cache.inUseCount++;

        return go;
    }

    /// <summary>
    /// Returns a cached instance to its cache by deactivating and unparenting it; any object not
    /// recorded in activeCachedObjects is destroyed by Unity.
    /// </summary>
    public void Destroy(GameObject objectToDestroy)
    {
        if (objectToDestroy == null)
        {
            return;
        }

        GameObject emitter = null;
        var objTrans = objectToDestroy.transform;
        if (objTrans.childCount > 0)
        {
            GameObject childObj = objTrans.GetChild(0).gameObject;
            if (childObj.name == "VFX")
            {
                emitter = childObj;
            }
        }
        if (emitter != null)
        {
            // particle emitter needs a clear call to flush out all the particles associated with it
            emitter.particleSystem.Clear();
        }
        
        if (activeCachedObjects != null && activeCachedObjects.ContainsKey(objectToDestroy))
        {
            var cache = activeCachedObjects[objectToDestroy] as ObjectCache;

            // see if this instance is in the list of active cache objects
            objectToDestroy.SetActive(false); // inactive
            if (objectToDestroy.transform != null)
            {
                objectToDestroy.transform.parent = null; // remove parent
            }
            // The key stays in the table with a null value. A second Destroy of the same object
            // deactivates it again but finds no cache, so inUseCount is not lowered twice.
            activeCachedObjects[objectToDestroy] = null; // remove from table
            if (cache != null)
            {
                cache.inUseCount--; // mark as available
            }
        }
        else
        {
            // it's not one of our cached objects, so have Unity destroy it
            // NOTE: THIS GENERATES GARBAGE. Make sure that ClientObjectPool manages all spawns!
            UnityEngine.Object.Destroy(objectToDestroy);
        }
    }

    /// <summary>
    /// inTime is stored as the absolute destroy time: passing Time.time + 2 destroys the object
    /// about two seconds later, while passing 2 destroys it at the first Update after game time 2.
    /// </summary>
    public void DelayDestroy(GameObject objectToDestroy, float inTime)
    {
        DefferedToDelObj newObj = new DefferedToDelObj(objectToDestroy, inTime);
        deferredToDestroyList.Add(newObj);
    }

    public class DefferedToDelObj
    {
        public float destroyTime;
        public GameObject targetObj;
        public DefferedToDelObj(GameObject inTargetObj, float inDestroyTime)
        {
            destroyTime = inDestroyTime;
            targetObj = inTargetObj;
        }
    }

    /// <summary>
    /// inDelayTime is also an absolute Time.time value; the trigger fires on the first Update after
    /// that time.
    /// </summary>
    public void DelayToPlayAnimation(GameObject inTargetObj, float inDelayTime, bool inIsTriggerTargetAnimation = false)
    {
        DelayToPlayAnimationObj newObj = new DelayToPlayAnimationObj(inTargetObj, inDelayTime, inIsTriggerTargetAnimation);
        delayToPlayAnimationObjList.Add(newObj);
    }

    public class DelayToPlayAnimationObj
    {
        public GameObject targetObj;
        public float delayTime;
        public bool isTriggerTargetAnimation;
        public DelayToPlayAnimationObj(GameObject inTargetObj, float inDelayTime, bool inIsTriggerTargetAnimation)
        {
            targetObj = inTargetObj;
            delayTime = inDelayTime;
            isTriggerTargetAnimation = inIsTriggerTargetAnimation;
        }
    }

    /// <summary>
    /// Builds one "name : inUse/size" line per cache, plus the total in use, and writes it to the
    /// Unity log.
    /// </summary>
    private void LogEffects()
    {
        string log = string.Empty;
        int totalInUse = 0;
        foreach (var cache in caches)
        {
            log = log + cache.log() + "\n";
            totalInUse += cache.inUseCount;
        }
        log += string.Format("total: {0}", totalInUse);
        Debug.Log(log);
    }

    /// <summary>
    /// A fixed ring of instances for a single prefab. inUseCount tracks how many are handed out,
    /// and _cacheIndex is where the next search starts.
    /// </summary>
    protected class ObjectCache
    {
        protected ClientObjectPool Owner;

        public int cacheSize = 10;
        public int ID = -1;

        public ObjectCache(ClientObjectPool inOwner)
        {
            Owner = inOwner;
        }

        public GameObject prefab = null;
        private GameObject[] _objects = null;
        private int _cacheIndex = 0;

        public int inUseCount = 0;

        public string log()
        {
            return string.Format("{0} : {1}/{2}", prefab.name, inUseCount, cacheSize);
        }

        /// <summary>
        /// Instances are created inactive and renamed with "_Cache_" and their slot number, for
        /// example Name(Clone)_Cache_0.
        /// </summary>
        public void Initialize()
        {
            _objects = new GameObject[cacheSize];
            for (int i = 0; i < cacheSize; ++i)
            {
                _objects[i] = UnityEngine.Object.Instantiate(prefab) as GameObject; // create the gameobject
                _objects[i].SetActive(false); // mark it as non-active

                _objects[i].name = _objects[i].name + "_Cache_" + i;
            }
            inUseCount = 0;
        }

        /// <summary>
        /// Valid only after Initialize has created the array. Slots are nulled, so the search below
        /// skips them.
        /// </summary>
        public void DestroyAll()
        {
            // iterate through all the cache objects and destroy immediately
            for (int i = 0; i < cacheSize; ++i)
            {
                if (_objects[i] != null)
                {
                    UnityEngine.Object.DestroyImmediate(_objects[i]);
                    _objects[i] = null;
                }
            }
        }

        /// <summary>
        /// Scans at most cacheSize slots from _cacheIndex for an inactive instance. If every slot
        /// is active, go ends as the last slot checked, and that active object is taken back
        /// through Owner.Destroy before it is returned. The index then moves past the returned
        /// slot, so the next search starts after it.
        /// </summary>
        public GameObject GetNextObjectInCache()
        {
            GameObject go = null;
            for (int i = 0; i < cacheSize; ++i)
            {
                go = _objects[_cacheIndex];
                if (go && !go.activeSelf) // check if the object is active
                {
                    break;
                }
                _cacheIndex = (_cacheIndex + 1) % cacheSize; // increment loop
            }

            // this statement indicates that it's an "active" object we're reclaiming
            if (go != null && go.activeSelf)
            {
                // before destroying it, we need to find out whether there are objects of this kind already added to Destroydelay queue
                if (Owner.deferredToDestroyList.Count > 0)
                {
                    // Drops the first pending delayed destroy for this object, so it cannot
                    // deactivate the instance after it is handed out again.
                    for (int i = Owner.deferredToDestroyList.Count - 1, j = 0; j <= i; ++j)
                    {
                        DefferedToDelObj delayObj = Owner.deferredToDestroyList[j];
                        if (delayObj.targetObj == go)
                        {
                            Owner.deferredToDestroyList.Remove(delayObj);
                            break;
                        }
                    }
                }
                Owner.Destroy(go); // destroy the old object
            }

            _cacheIndex = (_cacheIndex + 1) % cacheSize; // increment loop
            return go;
        }
    }

    protected void ParseObjectCacheData()
    {
        // Reads the JSON config at this app-data path. A missing file or a parse exception is
        // logged and leaves objCacheDataConfig null, so Init builds no caches.
        var fullPath = "Maps/ClientObjectPool";
        TextReader reader = null;
        WICore.GetTextReaderFromAppData(out reader, null, fullPath);
        if (reader == null)
        {
            WICore.InternalWarning(string.Format("ParseObjectCacheData failed, can't find file {0}", fullPath));
            return;
        }

        string data = reader.ReadToEnd();
        reader.Close();

        try
        {
            // JsonFx fills ObjectCacheData by field name, so the text must be an object with a
            // CacheList array of entries holding ID and Num.
            objCacheDataConfig = JsonReader.Deserialize<ObjectCacheData>(data);
        }
        catch (System.Exception ex)
        {
            WICore.GeneralLog(ex.ToString());
            return;
        }

        if (objCacheDataConfig == null)
        {
            WICore.InternalWarning(string.Format("ParseObjectCacheData failed, objCacheDataConfig == null", new object[] { }));
        }
    }
}
