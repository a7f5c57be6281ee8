/*
 * Checks both attack components against a Health target: a ranged shooter that fires pooled
 * bullets, or, with no pool in the scene, logs a message naming the Object Pool and switches its
 * AttackBase off, and a melee fighter that hurts only within its damage distance. Each test starts
 * from an empty scene; the no-pool case needs just one Step, while the others take one Step so
 * Start has run, then order the attack through AttackBase and run the clock for three seconds.
 */
using SilverAI.Core;
using UnityEngine;
using Xunit;

public class AttackTests
{
    public AttackTests() { Engine.Reset(); }

    static RangedAttackBasic Gun()
    {
        GameObject shooter = new GameObject("Shooter");
        shooter.transform.position = new Vector3(0, 1, 0);
        shooter.AddComponent<Awareness>().targetTags = new[] { "Player" };
        RangedAttackBasic gun = shooter.AddComponent<RangedAttackBasic>();
        gun.BulletPosition = shooter.transform;
        gun.bulletToFire = Scene.Bullet();
        return gun;
    }

    [Fact]
    public void RangedAttackFiresPooledBulletsAtTheTarget()
    {
        RangedAttackBasic gun = Gun();
        Scene.Pool(gun.bulletToFire, 20);
        Health target = Scene.Target(new Vector3(0, 1, 15));
        Engine.Step();

        gun.GetComponent<AttackBase>().executeRangedAttack();
        Engine.Run(3);
        Assert.True(target.health < 100);
    }

    [Fact]
    public void RangedAttackWithoutPoolLogsAndSwitchesAttackBaseOff()
    {
        RangedAttackBasic gun = Gun();
        Assert.Contains("Object Pool", Scene.Log(() => Engine.Step()));
        Assert.False(gun.GetComponent<AttackBase>().enabled);
    }

    static MeleeAttackBasic Fighter(Health target)
    {
        MeleeAttackBasic melee = new GameObject("Fighter").AddComponent<MeleeAttackBasic>();
        Engine.Step();
        melee.GetComponent<AttackBase>().executeMeleeAttack(target.gameObject);
        Engine.Run(3);
        return melee;
    }

    [Fact]
    public void MeleeHitsTargetWithinDamageDistance()
    {
        Health target = Scene.Target(new Vector3(0, 0, 2));
        MeleeAttackBasic melee = Fighter(target);
        // Targets start at 100 health, so one landed blow already brings it to 100 minus damage or
        // lower.
        Assert.True(target.health <= 100 - melee.damage);
    }

    [Fact]
    public void MeleeStopsForTargetPastDamageDistance()
    {
        Health target = Scene.Target(new Vector3(0, 0, 5));
        Fighter(target);
        Assert.Equal(100, target.health);
    }
}
