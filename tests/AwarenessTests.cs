/*
 * Tests how Awareness picks currentTarget and sets its attack flags. A fresh Observer at height 1,
 * looking for Player tags, is built on an empty scene for each test; the test places Health
 * targets through Scene.Target, takes a Step so Awareness updates, and reads the result. Cases
 * cover the nearest target in sight at melee and ranged distances, several tags, a wall that hides
 * every target, and each selection mode set through sBT.
 */
using SilverAI.Core;
using UnityEngine;
using Xunit;

public class AwarenessTests
{
    readonly Awareness awareness;

    public AwarenessTests()
    {
        Engine.Reset();
        awareness = new GameObject("Observer").AddComponent<Awareness>();
        awareness.transform.position = new Vector3(0, 1, 0);
        awareness.targetTags = new[] { "Player" };
    }

    [Fact]
    public void NearestTargetInSightBecomesCurrentTarget()
    {
        // Distances from the observer are 10, 20 and 45, so near is the expected pick.
        Health near = Scene.Target(new Vector3(0, 1, 10));
        Scene.Target(new Vector3(20, 1, 0));
        Scene.Target(new Vector3(0, 1, -45));

        Engine.Step();
        Assert.Same(near.gameObject, awareness.currentTarget);
        Assert.True(awareness.canRangedAttack);
        Assert.False(awareness.canMeleeAttack);

        near.transform.position = new Vector3(0, 1, 2);
        Engine.Step();
        Assert.True(awareness.canMeleeAttack);
        Assert.False(awareness.canRangedAttack);

        // in sight but past shootRange: no attack of either kind
        awareness.shootRange = 5;
        near.transform.position = new Vector3(0, 1, 8);
        Engine.Step();
        Assert.Same(near.gameObject, awareness.currentTarget);
        Assert.False(awareness.canMeleeAttack);
        Assert.False(awareness.canRangedAttack);
        Assert.False(awareness.targetFound);
    }

    [Fact]
    public void SeveralTagsAndNoTargetBehindAnObstacle()
    {
        awareness.targetTags = new[] { "Player", "Bot" };
        Scene.Target(new Vector3(0, 1, 20));
        // The Bot at 10 is nearer than the Player at 20, so with both tags listed it wins.
        Health bot = Scene.Target(new Vector3(0, 1, 10), "Bot");
        Engine.Step();
        Assert.Same(bot.gameObject, awareness.currentTarget);

        GameObject wall = new GameObject("Wall");
        // The 4 by 4 by 1 box at z 5 sits on the line from the observer to both targets, so
        // neither is in sight.
        wall.transform.position = new Vector3(0, 1, 5);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        Engine.Step();
        Assert.Null(awareness.currentTarget);
        Assert.False(awareness.targetFound);
    }

    [Fact]
    public void SelectionModesPickAsTheirNamesSay()
    {
        // Distances 5, 10 and 15, weights 0.5, 0.9 and 0.2, health 80, 60 and 100, armor 3, 9 and
        // 0: each mode's expected pick is the extreme of one column, and only c is a Sniper, the
        // class actQQ names.
        GameObject a = Candidate(new Vector3(5, 1, 0), 80, 3, 0.5f, "Assault");
        GameObject b = Candidate(new Vector3(0, 1, 10), 60, 9, 0.9f, "Medic");
        GameObject c = Candidate(new Vector3(-15, 1, 0), 100, 0, 0.2f, "Sniper");
        awareness.actQQ = "Sniper";
        var picks = new (string mode, GameObject expected)[]
        {
            ("NearestDistance", a), ("HighestPriorityWeight", b), ("LowestPriorityWeight", c), ("HighestHealth", c),
            ("LowestHealth", b), ("HighestArmor", b), ("LowestArmor", c), ("CharacterClass", c),
        };
        foreach (var pick in picks)
        {
            awareness.sBT = pick.mode;
            Engine.Step();
            Assert.True(pick.expected == awareness.currentTarget, pick.mode);
        }
    }

    static GameObject Candidate(Vector3 position, float health, float armor, float weight, string charClass)
    {
        Health target = Scene.Target(position);
        target.health = health;
        target.armor = armor;
        target.gameObject.AddComponent<AssignWeight>().priorityWeight = weight;
        target.gameObject.AddComponent<Identity>().charClass = charClass;
        return target.gameObject;
    }
}
