/*
 * Exercises CatController on Level6 with a near plant at x 3, which alone has a PlantTrigger
 * carrying PlantCatCollision, and a far plant at x -8. Build pins every random range the cat draws
 * from by setting min equal to max, so fixed Host.Run steps fall on known phases: warning, entry,
 * wandering, knocking, flight and return.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CatTests : Scene
{
    CatController cat;
    PlantController near, far;

    void Build(float catX, System.Action extra = null) => Load("Level6", () =>
    {
        LevelBasics();
        near = Plant("Near", 3, 0);
        far = Plant("Far", -8, 0);
        Add<PlantCatCollision>(Trigger(near.gameObject, "PlantTrigger").gameObject);
        GameObject go = Make("Cat", "Cat", x: catX, y: 0);
        Add<Animator>(go);
        Add<SpriteRenderer>(go);
        Add<BoxCollider2D>(go).size = new Vector2(0.2f, 0.2f);
        Trigger(go, "CatTrigger", 1f);
        cat = Add<CatController>(go);
        // With both bounds equal the waits are fixed at 0.5 s, so the checks at 0.8 s and 1.3 s
        // fall on either side of the cat's entry.
        cat.minInitialWait = cat.maxInitialWait = 0.5f;
        cat.catWarningTime = 0.5f;
        cat.starting_pos = new Vector2(catX, 0);
        cat.min_wander_amount = cat.max_wander_amount = 1;
        cat.min_cat_wait_time = cat.max_cat_wait_time = 1;
        cat.min_respawn_time = cat.max_respawn_time = 1;
        cat.wander_variation = new Vector2(1.5f, 0.1f);
        cat.minimum_wander_distance = 0.5f;
        cat.collision_offset_modifier = 1f;
        extra?.Invoke();
    });

    [Fact]
    public void CatEntersWandersKnocksTheNearestPlantFleesAndComesBack()
    {
        Build(-1f);
        Host.Run(0.8f);
        Assert.True(Posted("Cat_Warning"));
        Assert.False(Posted("Cat_Enter"));
        Host.Run(0.5f);
        Assert.True(Posted("Cat_Enter"));
        Host.Run(3.5f);
        Assert.True(near.knocked);
        Assert.False(far.knocked);
        Assert.True(cat.fleeing);
        Assert.True(Posted("Cat_Pissed"));
        float x = cat.transform.position.x;
        Host.Run(0.5f);
        // More than 2 units to the left within 0.5 s shows the cat is moving away from the plant.
        Assert.True(cat.transform.position.x < x - 2f);
        Host.Run(4.5f);
        // A second Cat_Warning within the next 4.5 s shows a new round began after the cat had
        // left.
        Assert.Equal(2, AkSoundEngine.posted.Count(e => e == "Cat_Warning"));
        Assert.False(cat.fleeing);
        Assert.False(cat.animator.GetBool("IsFleeing"));
        Assert.Equal(1f, cat.animator.GetFloat("speed"));
    }

    [Fact]
    public void CatChecksThePathToThePlantFromWhereItStands()
    {
        // A wall blocks the way from the entry point only; the cat has wandered past it, and a
        // wander towards the plant would stop short at the second wall.
        Build(-1f, () =>
        {
            // EntryWall is on layer 9, seen only by chase_mask; the other two walls are on layer
            // 10, seen only by wander_mask.
            cat.chase_mask = 1 << 9;
            cat.wander_mask = 1 << 10;
            Solid("EntryWall", "Untagged", -0.75f, 0, 0.1f, 9);
            Solid("LeftWall", "Untagged", -1.5f, 0, 0.5f, 10);
            Solid("PlantWall", "Untagged", 2f, 0, 1f, 10);
        });
        Host.Run(3.3f);
        Assert.True(cat.transform.position.x > -0.75f);
        Assert.False(near.knocked);
        Host.Run(1.2f);
        Assert.True(near.knocked);
    }

    [Fact]
    public void CatRunningIntoAPlantKnocksItOverAndRunsOff()
    {
        // Starting at x 3, on the near plant itself, lets contact knock it over within the first
        // 0.1 s, before any wandering.
        Build(3f);
        Host.Run(0.1f);
        Assert.True(near.knocked);
        Assert.True(cat.fleeing);
    }

    [Fact]
    public void BroomOverTheCatSendsItOffAndAMissIsGoneToo()
    {
        GameObject hit = null, miss = null;
        Build(-1f, () =>
        {
            hit = Trigger(Make("Broom", x: -1f)).gameObject;
            Add<BroomCatCollision>(hit);
            miss = Trigger(Make("Miss", x: 10f)).gameObject;
            Add<BroomCatCollision>(miss);
        });
        Host.Run(0.1f);
        Assert.True(cat.fleeing);
        // A destroyed object converts to false: the broom over the cat is gone after 0.1 s, the
        // one at x 10 only by 0.3 s.
        Assert.False(hit);
        Assert.True(miss);
        Host.Run(0.2f);
        Assert.False(miss);
    }
}
