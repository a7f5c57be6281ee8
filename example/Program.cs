/*
 * Builds one scene: a player with 300 health, a soldier with a combat brain, and a turret, both
 * targeting the player and firing one inactive bullet object, with a camera following the soldier.
 * Engine.Reset runs before any object is created. The loop then advances the engine one second at
 * a time and prints a line each second. It stops after the requested number of whole seconds, or
 * as soon as the player's health component reports it is no longer alive.
 */
using System;
using System.Globalization;
using SilverAI.Core;
using UnityEngine;

// The host's part, which Unity plays in a game: builds one scene from the components, runs it and prints what happens.
public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument is parsed with the invariant culture, so "12.5" reads the same in
        // every locale; with no argument the run is 30 seconds.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        Engine.Reset();

        GameObject bullet = new GameObject("Bullet");
        // The bullet stays inactive and only serves as the object handed to the pool and to both
        // guns.
        bullet.SetActive(false);
        SphereCollider bulletCollider = bullet.AddComponent<SphereCollider>();
        bulletCollider.isTrigger = true;
        bulletCollider.radius = 0.2f;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Projectile>();
        bullet.AddComponent<DamageOnImpact>().destroyOnImpact = true;

        ObjectPool pool = new GameObject("Object Pool").AddComponent<ObjectPool>();
        pool.objectsToPool = new[] { bullet };
        pool.poolAmountEachObj = 20;

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 1, 35);
        player.AddComponent<CapsuleCollider>();
        Health playerHealth = player.AddComponent<Health>();
        playerHealth.health = 300;

        GameObject soldier = new GameObject("Soldier") { tag = "Enemy" };
        soldier.transform.position = new Vector3(0, 1, 0);
        soldier.AddComponent<CapsuleCollider>();
        soldier.AddComponent<Rigidbody>();
        Brain_StandardCombatAI brain = soldier.AddComponent<Brain_StandardCombatAI>();
        // Awareness and RangedAttackBasic are looked up rather than added, so this relies on
        // adding the brain having already put them on the soldier.
        soldier.GetComponent<Awareness>().targetTags = new[] { "Player" };
        RangedAttackBasic soldierGun = soldier.GetComponent<RangedAttackBasic>();
        soldierGun.BulletPosition = Child(soldier, "Muzzle", new Vector3(0, 1, 1));
        soldierGun.bulletToFire = bullet;

        GameObject turret = new GameObject("Turret") { tag = "Enemy" };
        turret.transform.position = new Vector3(15, 1, 30);
        turret.AddComponent<CapsuleCollider>();
        turret.AddComponent<Rigidbody>();
        Brain_SimpleTurretAI turretBrain = turret.AddComponent<Brain_SimpleTurretAI>();
        turretBrain.turretObject = Child(turret, "Barrel", new Vector3(0, 1.5f, 0));
        RangedAttackBasic turretGun = turret.AddComponent<RangedAttackBasic>();
        // Bullets start from the barrel, the same transform the turret brain gets as turretObject.
        turretGun.BulletPosition = turretBrain.turretObject;
        turretGun.bulletToFire = bullet;
        turret.GetComponent<Awareness>().targetTags = new[] { "Player" };
        turret.GetComponent<AttackBase>().meleeAttackEnabled = false;

        CameraSmoothFollow follow = new GameObject("Main Camera").AddComponent<CameraSmoothFollow>();
        follow.target = soldier.transform;

        // The counter is a whole number, so an argument of 2.5 runs two seconds.
        for (int second = 1; second <= seconds; second++)
        {
            Engine.Run(1);
            // The order sets priority: if the brain is both shooting and chasing, the line says
            // "shooting".
            string doing = brain.isMelee ? "melee" : brain.isShooting ? "shooting" : brain.isChasing ? "chasing" : "idle";
            Console.WriteLine($"{second,3}s  soldier {Show(soldier.transform.position)} {doing,-8}  player health {playerHealth.health,5:0}  camera {Show(follow.transform.position)}");
            if (!playerHealth.alive)
            {
                Console.WriteLine($"{second,3}s  the player is dead");
                return;
            }
        }
    }

    static Transform Child(GameObject parent, string name, Vector3 offset)
    {
        Transform child = new GameObject(name).transform;
        // The world position is set before parenting, so the soldier at (0, 1, 0) gets its muzzle
        // at (0, 2, 1).
        child.position = parent.transform.position + offset;
        child.parent = parent.transform;
        return child;
    }

    static string Show(Vector3 v)
    {
        // Fixed widths and one decimal keep the columns aligned from line to line.
        return string.Format(CultureInfo.InvariantCulture, "({0,6:0.0} {1,5:0.0} {2,6:0.0})", v.x, v.y, v.z);
    }
}
