/*
 * Exercises the pooling, timed destroy and camera follow components, each test in a freshly reset
 * Engine scene. The pool tests build a switched-off bullet prefab, pool copies of it, and check
 * which copies come back, which are made new and which get destroyed.
 */
using SilverAI.Core;
using UnityEngine;
using Xunit;

public class GeneralTests
{
    public GeneralTests() { Engine.Reset(); }

    [Fact]
    public void PoolHandsOutCopiesAndTakesThemBack()
    {
        GameObject prefab = Scene.Bullet();
        ObjectPool pool = Scene.Pool(prefab, 2);
        Engine.Step();

        GameObject first = pool.retrieveObject(prefab);
        // Passing the clone rather than the prefab still yields a bullet, and a distinct one.
        GameObject second = pool.retrieveObject(first);
        Assert.Equal("Bullet(Clone)", first.name);
        Assert.NotSame(first, second);

        pool.returnObject(first);
        // The returned copy is the only free one now, so it is the one handed out.
        Assert.Same(first, pool.retrieveObject(prefab));
    }

    [Fact]
    public void PoolWhenEmptyAndForUnknownNames()
    {
        GameObject prefab = Scene.Bullet();
        ObjectPool pool = Scene.Pool(prefab, 1);
        Engine.Step();

        GameObject pooled = pool.retrieveObject(prefab);
        // With an amount of 1 the pool is already empty, so this copy is made on demand while
        // autoInstantiateIfFull keeps its default.
        GameObject extra = pool.retrieveObject(prefab);
        Assert.NotNull(extra);
        Assert.NotSame(pooled, extra);
        // the extra copy works as a bullet
        Health target = Scene.Target(new Vector3(0, 0, 20));
        extra.transform.position = target.transform.position;
        Engine.Step();
        // On the step after it is placed on the target, the bullet's DamageOnImpact takes 15 from
        // the target's 100.
        Assert.Equal(100 - 15, target.health);
        // back from the hit, it is not one of the pool's: it is gone
        Assert.True(extra == null);
        pool.autoInstantiateIfFull = false;
        Assert.Null(pool.retrieveObject(prefab));

        GameObject stranger = new GameObject("Stranger");
        // An object matching no pooled prefab yields null, and returning such an object destroys
        // it, which shows only after a step.
        Assert.Null(pool.retrieveObject(stranger));
        pool.returnObject(stranger);
        Engine.Step();
        Assert.True(stranger == null);
    }

    [Fact]
    public void TimedAutoDestroyRemovesTheObjectAfterItsTime()
    {
        GameObject shell = new GameObject("Shell");
        shell.AddComponent<TimedAutoDestroy>().destroyTime = 1;
        // 0.9 seconds is under destroyTime = 1, and the total of 1.1 seconds is past it.
        Engine.Run(0.9f);
        Assert.False(shell == null);
        Engine.Run(0.2f);
        Assert.True(shell == null);
    }

    [Fact]
    public void CameraSettlesBehindTheTargetLookingAtIt()
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(10, 0, 10);
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        CameraSmoothFollow follow = new GameObject("Camera").AddComponent<CameraSmoothFollow>();
        follow.target = target.transform;

        // The target stands at (10,0,10) facing +x, so the settled camera at (0,5,10) is 10 units
        // behind it and 5 above, turned to within a degree of looking at it.
        Engine.Run(5);
        Vector3 at = follow.transform.position;
        Assert.Equal(0, at.x, 2);
        Assert.Equal(5, at.y, 2);
        Assert.Equal(10, at.z, 2);
        Assert.True(Vector3.Angle(follow.transform.forward, target.transform.position - at) < 1);
    }
}
