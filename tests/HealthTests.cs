/*
 * Checks Health's damage, armor, god mode, hit flag, regeneration, healing and revive on a target
 * that starts at 100 with regeneration off.
 */
using SilverAI.Core;
using UnityEngine;
using Xunit;

// the scene is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HealthTests
{
    public HealthTests() { Engine.Reset(); }

    [Fact]
    public void TakeDamageLessArmorAndDiesAtZero()
    {
        Health health = Scene.Target(Vector3.zero);
        health.armor = 5;
        Engine.Step();

        // Armor comes off each hit: 30 - 5 = 25 leaves 75, and then 80 - 5 = 75 takes the last 75
        // to zero.
        health.takeDamage(30);
        Assert.Equal(75, health.health);
        Assert.True(health.alive);

        health.takeDamage(80);
        Assert.False(health.alive);
    }

    [Fact]
    public void GodModeRegenerationHealingReviveAndHits()
    {
        Health health = Scene.Target(Vector3.zero);
        Engine.Step();

        health.godMode = true;
        health.takeDamage(50);
        Assert.Equal(100, health.health);
        Assert.False(health.checkIfReceivingDamage());

        health.godMode = false;
        health.takeDamage(10);
        // The hit flag reads true once after a real hit, and that read clears it; the god-mode hit
        // raised no flag.
        Assert.True(health.checkIfReceivingDamage());
        Assert.False(health.checkIfReceivingDamage());
        Assert.Equal(90, health.getHealthPercentage());

        // each second, up to the start value
        health.healthRegenRate = 4;
        Engine.Run(1);
        Assert.Equal(94, health.health);
        // One second gives 90 + 4 = 94, and two more would reach 102 but stop at the start value
        // of 100.
        Engine.Run(2);
        Assert.Equal(100, health.health);

        health.takeDamage(30);
        // Healing 50 onto 70 would give 120, but it is capped at 100 as well.
        health.healHealth(50);
        Assert.Equal(100, health.health);

        health.takeDamage(500);
        Assert.Equal(0, health.getHealthPercentage());
        // Revive after an overkill restores the full 100.
        health.revive();
        Assert.True(health.alive);
        Assert.Equal(100, health.health);
    }
}
