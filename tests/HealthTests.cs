using SilverAI.Core;
using UnityEngine;
using Xunit;

// the scene is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HealthTests
{
    [Fact]
    public void TakeDamageLessArmorAndDiesAtZero()
    {
        Engine.Reset();
        Health health = new GameObject("Target").AddComponent<Health>();
        health.armor = 5;
        health.healthRegenRate = 0;
        Engine.Step();

        health.takeDamage(30);
        Assert.Equal(75, health.health);
        Assert.True(health.alive);

        health.takeDamage(80);
        Assert.False(health.alive);
    }
}
