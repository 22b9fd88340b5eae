/*
 * Tests SimplePool, which hands out instances of a prefab and takes them back for reuse. Creating
 * an instance triggers IOnPool once, each spawn activates it and triggers IOnSpawn, and each
 * despawn deactivates it and triggers IOnDespawn, with a PoolMember tracking whether it is out.
 * Timed despawns, ClearPool, objects from no pool and an enum-keyed BasePoolController are covered
 * too. Each test starts with Engine.Reset, and Hooks.Pooled is static, so it is zeroed wherever it
 * is counted.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Pooling;
using UnityEngine;
using Xunit;

public class PoolingTests
{
    public class Hooks : MonoBehaviour, IOnSpawn, IOnDespawn, IOnPool
    {
        /// <summary>
        /// Static, so it counts creations over every instance of the prefab; spawned and despawned
        /// are per instance.
        /// </summary>
        public static int Pooled;
        public int spawned, despawned;
        void IOnSpawn.OnSpawn() => spawned++;
        void IOnDespawn.OnDespawn() => despawned++;
        void IOnPool.OnPool() => Pooled++;
    }

    public enum Fruit { None, Apple, Pear }
    [System.Serializable] public class FruitData : BasePoolData<Fruit> { }
    public class FruitPool : BasePoolController<FruitData, Fruit> { }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<Hooks>();
        return prefab;
    }

    [Fact]
    public void SpawnDespawnReusesInstanceAndCallsHooks()
    {
        Engine.Reset();
        Hooks.Pooled = 0;
        var prefab = Prefab("Gem");
        var parent = new GameObject("Board").transform;

        var first = SimplePool.Spawn(prefab, parent);
        var hooks = first.GetComponent<Hooks>();
        Assert.True(first.activeInHierarchy);
        Assert.Same(parent, first.transform.parent);
        Assert.Equal((1, 1, 0), (Hooks.Pooled, hooks.spawned, hooks.despawned));

        // Despawning by component and then by GameObject reaches the same instance twice, yet the
        // despawn hook counts only one.
        SimplePool.Despawn(hooks);
        SimplePool.Despawn(first);
        Assert.False(first.activeSelf);
        Assert.False(first.GetComponent<PoolMember>().IsSpawned);
        Assert.Equal(1, hooks.despawned);

        // Spawning by a component of the prefab returns the matching component on the reused
        // instance. No new instance is made, so Pooled stays 1 while spawned reaches 2.
        var again = SimplePool.Spawn(prefab.GetComponent<Hooks>());
        Assert.Same(hooks, again);
        Assert.Equal((1, 2), (Hooks.Pooled, hooks.spawned));
        Assert.True(again.GetComponent<PoolMember>().IsSpawned);
    }

    [Fact]
    public void TimedDespawnClearPoolAndForeignObjects()
    {
        Engine.Reset();
        var prefab = Prefab("Particle");
        // The last argument is a lifetime: after 0.6 s the instance is still active, and by 1.2 s
        // it has been despawned.
        var spawned = SimplePool.Spawn(prefab, Vector3.up, Quaternion.identity, 1f);
        Assert.Equal(Vector3.up, spawned.transform.position);
        Engine.RunFrame(0.6f);
        Assert.True(spawned.activeSelf);
        Engine.RunFrame(0.6f);
        Assert.False(spawned.activeSelf);

        SimplePool.ClearPool(prefab);
        // ClearPool destroys the pooled instance, and Unity's overloaded == reports a destroyed
        // object as null. The next spawn therefore has to build a new one.
        Assert.True(spawned == null);
        Assert.NotSame(spawned, SimplePool.Spawn(prefab));

        var foreign = new GameObject("NotPooled");
        // An object that came from no pool is destroyed rather than kept.
        SimplePool.Despawn(foreign);
        Assert.True(foreign == null);
    }

    [Fact]
    public void AnInstanceSpawnedAgainIsReturnedAfterItsFullSeconds()
    {
        Engine.Reset();
        var prefab = new GameObject("Spark");
        TestGame.Set(prefab.AddComponent<ReturnToPoolAfterSeconds>(), "seconds", 1f);
        var spark = SimplePool.Spawn(prefab);
        // The timer restarts on the second spawn. The instance is despawned 0.8 s into its first
        // life and respawned as the same object. It is still active 0.4 s later (1.2 s since the
        // first spawn) and is returned once 1.1 s of the second life have passed.
        Engine.RunFrame(0.8f);
        SimplePool.Despawn(spark);
        Assert.Same(spark, SimplePool.Spawn(prefab));

        Engine.RunFrame(0.4f);
        Assert.True(spark.activeSelf);
        Engine.RunFrame(0.7f);
        Assert.False(spark.activeSelf);
    }

    [Fact]
    public void PoolControllerMapsEnumsToPreloadedPrefabs()
    {
        Engine.Reset();
        Hooks.Pooled = 0;
        var apple = Prefab("Apple");
        var host = new GameObject("Pools");
        // The host stays inactive while the private data list is injected by reflection, so the
        // controller starts only once its entries are in place.
        host.SetActive(false);
        var controller = host.AddComponent<FruitPool>();
        // Two entries share Fruit.Apple and one uses Fruit.None. The checks below show a single
        // mapping kept (the first Apple prefab) and three instances created during preload.
        var data = new List<FruitData> { Data(apple, Fruit.Apple, 2), Data(Prefab("Other"), Fruit.Apple, 1), Data(Prefab("No"), Fruit.None, 0) };
        typeof(BasePoolController<FruitData, Fruit>).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, data);
        host.SetActive(true);

        Assert.Same(controller, SimplePool.GetPoolController<Fruit>());
        Assert.Equal(1, controller.Count);
        Assert.Same(apple, controller.GetPrefab(Fruit.Apple));
        Assert.Null(controller.GetPrefab(Fruit.Pear));
        Assert.Equal(3, Hooks.Pooled);
        SimplePool.Spawn(controller.GetPrefab(0));
        SimplePool.Spawn(apple);
        // Neither spawn builds a new instance, so the creation count is still 3.
        Assert.Equal(3, Hooks.Pooled);

        Object.Destroy(host);
        // After the host is destroyed, no controller is registered for Fruit.
        Assert.Null(SimplePool.GetPoolController<Fruit>());
    }

    static FruitData Data(GameObject prefab, Fruit type, int preload)
    {
        var data = new FruitData();
        foreach (var (name, value) in new (string, object)[] { ("prefab", prefab), ("type", type), ("preloadAmount", preload) })
            typeof(BasePoolData<Fruit>).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, value);
        return data;
    }
}
