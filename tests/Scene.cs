/*
 * Builds the objects the tests share: damageable targets, a switched-off bullet prefab, an object
 * pool, a wired soldier, child transforms and a capture of console output. Soldier combines the
 * others. It gives each soldier its own bullet prefab and a pool of 20, then sets up the
 * Awareness, PatrolAndWander and RangedAttackBasic components that adding the brain places on the
 * object.
 */
using System;
using System.IO;
using SilverAI.Core;
using UnityEngine;

// the common pieces of a scene, joined as a game maker joins them
static class Scene
{
    public static Health Target(Vector3 position, string tag = "Player")
    {
        GameObject target = new GameObject("Target") { tag = tag };
        target.transform.position = position;
        target.AddComponent<CapsuleCollider>();
        Health health = target.AddComponent<Health>();
        // With regeneration off, health stays fixed between hits, so tests can compare exact
        // numbers.
        health.healthRegenRate = 0;
        return health;
    }

    // the prefab, switched off
    public static GameObject Bullet()
    {
        GameObject bullet = new GameObject("Bullet");
        bullet.SetActive(false);
        // The small trigger sphere and the Rigidbody let a copy's DamageOnImpact register touching
        // another collider.
        SphereCollider sphere = bullet.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.2f;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Projectile>();
        bullet.AddComponent<DamageOnImpact>().destroyOnImpact = true;
        return bullet;
    }

    public static ObjectPool Pool(GameObject prefab, int amount)
    {
        ObjectPool pool = new GameObject("Object Pool").AddComponent<ObjectPool>();
        pool.objectsToPool = new[] { prefab };
        pool.poolAmountEachObj = amount;
        return pool;
    }

    // faces +z, its muzzle in front; wander off, so that it moves only as its brain says
    public static Brain_StandardCombatAI Soldier(Vector3 position)
    {
        GameObject bullet = Bullet();
        Pool(bullet, 20);
        GameObject soldier = new GameObject("Soldier") { tag = "Enemy" };
        soldier.transform.position = position;
        soldier.AddComponent<CapsuleCollider>();
        soldier.AddComponent<Rigidbody>();
        Brain_StandardCombatAI brain = soldier.AddComponent<Brain_StandardCombatAI>();
        soldier.GetComponent<Awareness>().targetTags = new[] { "Player" };
        soldier.GetComponent<PatrolAndWander>().wanderOnStart = false;
        RangedAttackBasic gun = soldier.GetComponent<RangedAttackBasic>();
        // The muzzle sits 1 up and 1 ahead along +z, so bullets start in front of the body.
        gun.BulletPosition = Child(soldier, "Muzzle", new Vector3(0, 1, 1));
        gun.bulletToFire = bullet;
        return brain;
    }

    public static Transform Child(GameObject parent, string name, Vector3 offset)
    {
        Transform child = new GameObject(name).transform;
        // The world position is set before parenting, so the offset is measured from the parent,
        // and Unity keeps world position when the parent is assigned.
        child.position = parent.transform.position + offset;
        child.parent = parent.transform;
        return child;
    }

    // what Debug.Log wrote meanwhile
    public static string Log(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            // The console is restored in finally, so an action that throws does not leave later
            // output captured.
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
