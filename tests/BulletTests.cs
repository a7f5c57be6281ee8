using SilverAI.Core;
using UnityEngine;
using Xunit;

public class BulletTests
{
    readonly GameObject prefab;
    readonly ObjectPool pool;

    public BulletTests()
    {
        Engine.Reset();
        prefab = Scene.Bullet();
        pool = Scene.Pool(prefab, 1);
        // With one bullet and no extra copies, retrieveObject returns null while the bullet is
        // out, which tells the tests whether it has come back.
        pool.autoInstantiateIfFull = false;
    }

    // hands out the pool's one bullet and sends it from the origin along +z or -z
    GameObject Fire(float direction)
    {
        GameObject bullet = pool.retrieveObject(prefab);
        bullet.transform.position = new Vector3(0, 1, 0);
        // A force of 800 along z; direction -1 sends the bullet away from the target.
        bullet.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, 800 * direction));
        return bullet;
    }

    [Fact]
    public void BulletDamagesHealthAndGoesBackToThePool()
    {
        Health target = Scene.Target(new Vector3(0, 1, 5));
        Engine.Step();

        GameObject bullet = Fire(1);
        Engine.Run(1);
        // One hit takes 15: 100 -> 85.
        Assert.Equal(85, target.health);
        // Getting the same object back shows the impact returned it to the pool.
        Assert.Same(bullet, pool.retrieveObject(prefab));

        // one not destroyed on impact passes through, hurting once
        pool.returnObject(bullet);
        Fire(1).GetComponent<DamageOnImpact>().destroyOnImpact = false;
        Engine.Run(1);
        // It passes through and hurts only once: 85 -> 70.
        Assert.Equal(70, target.health);
    }

    [Fact]
    public void InstantKillAndBackToThePoolOnEveryImpact()
    {
        Health target = Scene.Target(new Vector3(0, 1, 5));
        target.gameObject.AddComponent<InstantKillHitArea>();
        Engine.Step();

        GameObject bullet = Fire(1);
        Engine.Run(1);
        Assert.False(target.alive);

        // the same bullet, handed out and back a second time, is handed out a third
        Assert.Same(bullet, Fire(1));
        Engine.Run(1);
        Assert.Same(bullet, pool.retrieveObject(prefab));
    }

    [Fact]
    public void AutoDestroyReturnsTheBulletAfterItsTimeInEachUse()
    {
        prefab.GetComponent<DamageOnImpact>().secondsToSelfDestruct = 1;
        Scene.Target(new Vector3(0, 1, 5));
        Engine.Step();

        // Fired away from the target, it comes back only on its timer: still out at 0.8 s, back by
        // 1.2 s.
        GameObject bullet = Fire(-1);
        Engine.Run(0.8f);
        Assert.Null(pool.retrieveObject(prefab));
        Engine.Run(0.4f);
        Assert.Same(bullet, pool.retrieveObject(prefab));

        // back early from a hit and used again, the earlier use's time does not cut the new one short
        pool.returnObject(bullet);
        Fire(1);
        Engine.Run(0.5f);
        // This second use starts 0.5 s after the first; at 1.3 s after the first it is still out,
        // so its timer began anew.
        Fire(-1);
        Engine.Run(0.8f);
        Assert.Null(pool.retrieveObject(prefab));
        Engine.Run(0.4f);
        Assert.Same(bullet, pool.retrieveObject(prefab));
    }
}
