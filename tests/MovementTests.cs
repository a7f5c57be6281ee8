/*
 * Drives MovementMotor and PatrolAndWander on a bare object with a capsule at the origin, made
 * anew with a reset Engine for each test because xUnit builds a new class instance per test. Each
 * test gives a move, crouch, turn or wander order, runs the clock, and then reads the transform or
 * the capsule.
 */
using SilverAI.Core;
using UnityEngine;
using Xunit;

public class MovementTests
{
    readonly GameObject ai;

    public MovementTests()
    {
        Engine.Reset();
        ai = new GameObject("AI");
        ai.AddComponent<CapsuleCollider>();
    }

    [Fact]
    public void MotorMovesToThePointAndStops()
    {
        MovementMotor motor = ai.AddComponent<MovementMotor>();
        Engine.Step();

        motor.moveTo(new Vector3(6, 0, 0));
        Engine.Run(5);
        // Five seconds is enough to cover the 6 units and stop on the point.
        Assert.Equal(6, ai.transform.position.x, 3);

        motor.moveTo(new Vector3(30, 0, 0));
        Engine.Run(1);
        motor.stopMoving();
        float x = ai.transform.position.x;
        // stopMoving holds the body where it was, so one more second changes nothing.
        Engine.Run(1);
        Assert.True(x > 6);
        Assert.Equal(x, ai.transform.position.x);
    }

    [Fact]
    public void MotorCrouchesTurnsSetsSpeedAndTestsPaths()
    {
        MovementMotor motor = ai.AddComponent<MovementMotor>();
        CapsuleCollider capsule = ai.GetComponent<CapsuleCollider>();
        Engine.Step();

        // Crouching halves the capsule height from 2 to 1 within 1.5 seconds, and standing brings
        // it back to 2.
        motor.goCrouch();
        Engine.Run(1.5f);
        Assert.Equal(1, capsule.height);
        motor.stopCrouch();
        Engine.Run(1.5f);
        Assert.Equal(2, capsule.height);

        // turns to face a point to its side, level; a turn cut short stays where it stopped
        motor.rotateTo(new Vector3(-5, 3, 0));
        Engine.Run(1);
        Assert.True(Vector3.Angle(ai.transform.forward, new Vector3(-1, 0, 0)) < 0.1f);
        Assert.False(motor.isRotating);
        // One step into this turn it is still rotating, and stopRotating freezes the facing part
        // way round.
        motor.rotateTo(new Vector3(0, 0, 5));
        Engine.Step();
        Assert.True(motor.isRotating);
        motor.stopRotating();
        Vector3 facing = ai.transform.forward;
        Engine.Run(1);
        Assert.Equal(facing, ai.transform.forward);

        // 2 units a second at first
        motor.setSpeed(5);
        motor.moveTo(new Vector3(100, 0, 0));
        Engine.Run(2);
        // At 2 units a second it would cover only 4 units, so more than 8 shows the set speed of 5
        // taking effect during the run.
        Assert.True(ai.transform.position.x > 8);

        // testPath reports that the point (10,0,10) can be reached.
        Assert.True(motor.testPath(new Vector3(10, 0, 10)));
    }

    [Fact]
    public void WanderWalksToRandomPointsNearby()
    {
        ai.AddComponent<PatrolAndWander>().wanderDistance = 5;
        // With wanderDistance 5 the object leaves the origin but stays within 5 on both x and z.
        Engine.Run(5);
        Vector3 at = ai.transform.position;
        Assert.True(at.sqrMagnitude > 0);
        Assert.InRange(at.x, -5, 5);
        Assert.InRange(at.z, -5, 5);
    }

    [Fact]
    public void NoWanderOnStartOrAnEnemyInRangeKeepsItStill()
    {
        ai.AddComponent<PatrolAndWander>().wanderOnStart = false;
        Engine.Run(8);
        Assert.Equal(0, ai.transform.position.sqrMagnitude);

        // Reset clears the first scene; the guard's PatrolAndWander comes with Awareness, and it
        // must stay at the origin for 8 seconds with a Player-tagged target 10 ahead.
        Engine.Reset();
        GameObject guard = new GameObject("Guard");
        guard.AddComponent<CapsuleCollider>();
        guard.AddComponent<PatrolAndWander>();
        guard.GetComponent<Awareness>().targetTags = new[] { "Player" };
        Scene.Target(new Vector3(0, 0, 10));
        Engine.Run(8);
        Assert.Equal(0, guard.transform.position.sqrMagnitude);
    }
}
