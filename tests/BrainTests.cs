/*
 * Drives the two brains through whole fights in the stub engine: the standard soldier from
 * Scene.Soldier, and a turret built here with its own bullet pool, muzzle and barrel. Each test
 * starts from Engine.Reset, places Health targets, runs the clock for some seconds and checks
 * position, health or facing. Several tests call Engine.Reset part way through to begin a fresh
 * case, so nothing from the case before stays in the scene.
 */
using SilverAI.Core;
using UnityEngine;
using Xunit;

public class BrainTests
{
    public BrainTests() { Engine.Reset(); }

    [Fact]
    public void StandardBrainChasesThenShootsTheTargetDown()
    {
        Brain_StandardCombatAI soldier = Scene.Soldier(new Vector3(0, 1, 0));
        // At 34 units the target is first too far to shoot, so two seconds of chasing move the
        // soldier past z 3 with no damage yet.
        Health target = Scene.Target(new Vector3(0, 1, 34));

        Engine.Run(2);
        Assert.True(soldier.transform.position.z > 3);
        Assert.Equal(100, target.health);

        Engine.Run(6);
        Assert.True(target.health < 100);

        // a target already in range is shot from where it stands: no chase while the attack waits its delay
        Engine.Reset();
        soldier = Scene.Soldier(new Vector3(0, 1, 0));
        Scene.Target(new Vector3(0, 1, 20));
        for (int frame = 0; frame < 25; frame++)
        {
            Engine.Step();
            Assert.False(soldier.isChasing);
        }
        Assert.True(soldier.isShooting);
    }

    [Fact]
    public void StandardBrainMeleesWithinMeleeRange()
    {
        Scene.Soldier(new Vector3(0, 1, 0));
        Health target = Scene.Target(new Vector3(0, 1, 2));

        Engine.Run(4);
        Assert.True(target.health < 100);
    }

    [Fact]
    public void StandardBrainUnderOverrideOrDeadHoldsFireAndAnswersHelpCalls()
    {
        Brain_StandardCombatAI soldier = Scene.Soldier(new Vector3(0, 1, 0));
        soldier.GetComponent<BrainBase>().brainOverride = true;
        Health target = Scene.Target(new Vector3(0, 1, 20));
        Engine.Run(5);
        Assert.Equal(100, target.health);
        Assert.Equal(0, soldier.transform.position.z);

        Engine.Reset();
        soldier = Scene.Soldier(new Vector3(0, 1, 0));
        // the brain's own dead check, without the death effects
        soldier.GetComponent<DeathEffectsBasic>().enabled = false;
        target = Scene.Target(new Vector3(0, 1, 15));
        // 1000 health keeps the target standing through the fire, so each later drop would still
        // show.
        target.health = 1000;
        Engine.Run(4);
        Assert.True(target.health < 1000);
        // Damage far above any health kills the soldier; two seconds pass before the target's
        // health is recorded, and three more must leave it unchanged.
        soldier.GetComponent<Health>().takeDamage(9999);
        Engine.Run(2);
        float health = target.health;
        Engine.Run(3);
        Assert.Equal(health, target.health);

        // no target: a help call sends it to the caller's point
        Engine.Reset();
        soldier = Scene.Soldier(new Vector3(0, 1, 0));
        // One frame first, so the receiver has run Start before it gets a destination and the help
        // message.
        Engine.Step();
        soldier.GetComponent<AISignalReceiver>().setDestination(new Vector3(8, 1, 0));
        soldier.GetComponent<AISignalReceiver>().addMessage("help");
        Engine.Run(6);
        // Compared to two decimal places, so the soldier must end at x 8, neither short of it nor
        // past it.
        Assert.Equal(8, soldier.transform.position.x, 2);
    }

    // fires from a muzzle of its own, so that only the brain turns the turret object
    static Brain_SimpleTurretAI Turret()
    {
        GameObject bullet = Scene.Bullet();
        Scene.Pool(bullet, 20);
        GameObject turret = new GameObject("Turret") { tag = "Enemy" };
        Brain_SimpleTurretAI brain = turret.AddComponent<Brain_SimpleTurretAI>();
        RangedAttackBasic gun = turret.AddComponent<RangedAttackBasic>();
        gun.BulletPosition = Scene.Child(turret, "Muzzle", new Vector3(0, 1, 0));
        gun.bulletToFire = bullet;
        turret.GetComponent<Awareness>().targetTags = new[] { "Player" };
        return brain;
    }

    [Fact]
    public void TurretTurnsTowardTheTargetAndFires()
    {
        // From the barrel at (0, 1, 0) this target lies along (10, 0, 10), 45 degrees off the +z
        // an unturned transform faces, so passing the 5-degree check needs a turn.
        Health target = Scene.Target(new Vector3(10, 1, 10));
        Brain_SimpleTurretAI brain = Turret();
        brain.turretObject = Scene.Child(brain.gameObject, "Barrel", new Vector3(0, 1, 0));

        Engine.Run(4);
        Transform barrel = brain.turretObject;
        Assert.True(Vector3.Angle(barrel.forward, target.transform.position - barrel.position) < 5);
        Assert.True(target.health < 100);

        // turns to a nearer target that awareness switches to, and holds still once none is in range
        Health nearer = Scene.Target(new Vector3(-5, 1, 5));
        Engine.Run(3);
        Assert.True(Vector3.Angle(barrel.forward, nearer.transform.position - barrel.position) < 10);
        target.transform.position = new Vector3(100, 1, 0);
        nearer.transform.position = new Vector3(0, 1, -100);
        Engine.Run(0.2f);
        Vector3 facing = barrel.forward;
        Engine.Run(2);
        // Vector3 has no Equals of its own here, so the comparison is field by field and exact:
        // any turn at all would fail it.
        Assert.Equal(facing, barrel.forward);
    }

    [Fact]
    public void TurretWithoutTurretObjectLogsAndNeverFires()
    {
        Health target = Scene.Target(new Vector3(10, 1, 10));
        Turret();

        Assert.Contains("missing the Turret Object reference", Scene.Log(() => Engine.Run(4)));
        Assert.Equal(100, target.health);
    }
}
