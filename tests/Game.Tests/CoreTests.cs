using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The core services the battle rests on: the conversion between logical positions and the
/// engine's, through which touches become commands and units are shown; the pool that the
/// battle's effects are spawned from and returned to.
/// </summary>
public class CoreTests
{
    [Fact]
    public void ACellCentreShownInTheEngineIsPickedBackAsTheSameCell()
    {
        HundredfoldIntPosition centre = LogicalCore.ConvertBaseGridToHundredfoldIntegerCoordinates(12, 34);

        Vector3 shown = WICore.HundredfoldIntCoordToUnityCoord(centre);

        // Picked back exactly, on the same doubled cell, and on the area-map cell the soldiers
        // read for it (S / 100 as engine X, R / 100 as engine Z).
        Assert.Equal(centre, WICore.UnityCoordToHundredfoldIntCoord(shown));
        Assert.Equal(LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(centre), WICore.UnityCoordToDoubledGrid(shown));
        Assert.Equal(centre.S / LogicalCore.BaseGridScale, (int)shown.x);
        Assert.Equal(centre.R / LogicalCore.BaseGridScale, (int)shown.z);
    }

    /// <summary>
    /// The game's pool with one cache of one instance of a prefab, as Init builds it from its cache
    /// list; it stands as ClientObjectPool.Instance until disposed.
    /// </summary>
    private class OnePrefabPool : ClientObjectPool, IDisposable
    {
        private readonly ClientObjectPool shared = Instance;

        public OnePrefabPool(GameObject prefab)
        {
            ObjectCache cache = new ObjectCache(this) { prefab = prefab, ID = 100000003, cacheSize = 1 };
            cache.Initialize();
            caches = new List<ObjectCache> { cache };
            activeCachedObjects = new Hashtable();
            Instance = this;
        }

        public void Dispose()
        {
            Reset();
            Instance = shared;
        }
    }

    [Fact]
    public void AnEffectSpawnedAgainFromThePoolIsScaledFromThePrefabsSize()
    {
        GameObject prefab = new GameObject("Explosion");
        using (OnePrefabPool pool = new OnePrefabPool(prefab))
        {
            // A boss's death effect, 2.5 times its size, twice from the same instance.
            GameObject first = pool.Spawn(prefab, Vector3.zero, Quaternion.identity, 2.5f);
            pool.Destroy(first);
            GameObject again = pool.Spawn(prefab, Vector3.zero, Quaternion.identity, 2.5f);

            Assert.Same(first, again);
            Assert.Equal(new Vector3(2.5f, 2.5f, 1f), again.transform.localScale);
        }
        UnityEngine.Object.DestroyImmediate(prefab);
    }

    [Fact]
    public void AnEffectReturnedBeforeItsDelayedDestroyStaysShownWhenSpawnedAgain()
    {
        GameObject prefab = new GameObject("Explosion");
        using (OnePrefabPool pool = new OnePrefabPool(prefab))
        {
            // Queued to go back in two seconds, returned at once (a unit's skill effect removed),
            // then spawned again before the two seconds are over.
            GameObject first = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
            pool.DelayDestroy(first, Time.time + 2f);
            pool.Destroy(first);
            GameObject again = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
            Program.Frames(90);
            pool.Update();

            Assert.Same(first, again);
            Assert.True(again.activeSelf);
        }
        UnityEngine.Object.DestroyImmediate(prefab);
    }
}
