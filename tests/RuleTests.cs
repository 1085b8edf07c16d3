/*
 * Checks pool reuse and a pointer-driven stick's capped delta, with each test starting from a
 * reset Engine state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this reset runs before every test.
    /// </summary>
    public RuleTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void PoolReusesAReleasedCopyAndGrowsWhenNoneIsFree()
    {
        GameObject prefab = Engine.RegisterPrefab("Test/Thing", go => { });
        PoolManager.WarmPool(prefab, 1);
        GameObject first = PoolManager.SpawnObject(prefab);
        // The warmed pool's single copy is already taken, so this spawn creates a new one.
        GameObject second = PoolManager.SpawnObject(prefab);
        Assert.NotSame(first, second);

        PoolManager.ReleaseObject(first);
        Assert.False(first.activeSelf);
        // The released copy is the only free one, so it comes back and is active again.
        Assert.Same(first, PoolManager.SpawnObject(prefab));
        Assert.True(first.activeSelf);
    }

    [Fact]
    public void StickDeltaIsAtMostOneAndZeroOnceReleased()
    {
        var stick = new GameObject("Stick").AddComponent<Stick>();
        stick.transform.position = new Vector3(50, 50);

        Engine.Pointer(stick.gameObject, "down", new Vector2(100, 50));
        Assert.Equal(0.5f, stick.delta.x, 3);
        // A 450-unit downward offset still gives a delta of length 1.
        Engine.Pointer(stick.gameObject, "drag", new Vector2(50, -400));
        Assert.Equal(new Vector2(0, -1).ToString(), stick.delta.ToString());
        Engine.Pointer(stick.gameObject, "up", new Vector2(50, -400));
        Assert.Equal(0f, stick.delta.magnitude);
    }
}
