/*
 * Checks what happens once a combat soldier's Health reaches zero. Each object is killed by a
 * takeDamage far above its health, and Engine time is run before the test reads position,
 * component switches and Unity's null check, which turns true once an object is destroyed. A
 * revive chance of 0 keeps a death final, and 100 makes the revive certain.
 */
using SilverAI.Core;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DeathEffectsTests
{
    public DeathEffectsTests() { Engine.Reset(); }

    [Fact]
    public void DeathStopsTheAIAndRemovesIt()
    {
        Brain_StandardCombatAI soldier = Scene.Soldier(new Vector3(0, 1, 0));
        DeathEffectsBasic death = soldier.GetComponent<DeathEffectsBasic>();
        death.chanceOfRevive = 0;
        death.waitBeforeDestroy = 2;
        // a ragdoll with neither Animator nor Rigidbody, moved only by its agent
        DeathEffectsBasic bare = new GameObject("Bare").AddComponent<DeathEffectsBasic>();
        bare.gameObject.AddComponent<NavMeshAgent>();
        bare.useRagdoll = true;
        bare.chanceOfRevive = 0;
        bare.waitBeforeDestroy = 2;
        // One step first lets the newly added components start before the soldier is told to walk
        // toward z = 50.
        Engine.Step();
        soldier.GetComponent<MovementMotor>().moveTo(new Vector3(0, 1, 50));
        Engine.Run(1);

        soldier.GetComponent<Health>().takeDamage(9999);
        bare.GetComponent<Health>().takeDamage(9999);
        Engine.Run(0.5f);
        // The position is sampled half a second after death and compared half a second later, so a
        // body still drifting toward its goal would fail the equality.
        float z = soldier.transform.position.z;
        Engine.Run(0.5f);
        Assert.Equal(z, soldier.transform.position.z);
        Assert.False(soldier.GetComponent<MovementMotor>().enabled);
        Assert.False(soldier.GetComponent<Awareness>().enabled);
        Assert.False(soldier.GetComponent<CapsuleCollider>().enabled);
        Assert.False(soldier == null);

        // This brings the time since the hit to 3 seconds, past waitBeforeDestroy of 2, so both
        // are removed, the bare one too though it has no Animator or Rigidbody.
        Engine.Run(2);
        Assert.True(soldier == null);
        Assert.True(bare == null);
    }

    [Fact]
    public void CorpseStaysAndFullChanceRevives()
    {
        Brain_StandardCombatAI corpse = Scene.Soldier(new Vector3(0, 1, 0));
        corpse.GetComponent<DeathEffectsBasic>().chanceOfRevive = 0;
        corpse.GetComponent<DeathEffectsBasic>().leaveCorpse = true;
        Brain_StandardCombatAI revived = Scene.Soldier(new Vector3(10, 1, 0));
        revived.GetComponent<DeathEffectsBasic>().chanceOfRevive = 100;
        Engine.Step();

        corpse.GetComponent<Health>().takeDamage(9999);
        revived.GetComponent<Health>().takeDamage(9999);
        // After five seconds the dead corpse is still there, and the revived soldier is alive at
        // its full 100.
        Engine.Run(5);
        Assert.False(corpse == null);
        Assert.False(corpse.GetComponent<Health>().alive);
        Assert.True(revived.GetComponent<Health>().alive);
        Assert.Equal(100, revived.GetComponent<Health>().health);
    }
}
