/*
 * Saves a score for level 4, optionally marks door 2 as opened before, then loads LevelSelect with
 * a gate whose DoorScript has a 1 s opening_delay. Just before and just after that delay it checks
 * the lock, the sprite, the three children, the saved Door2 flag and the Opening_Gates event
 * against whether the row expects the gate to open.
 */
using UnityEngine;
using Xunit;

public class DoorTests : Scene
{
    [Theory]
    [InlineData(0.6f, false, true)]
    [InlineData(0.3f, false, false)]
    [InlineData(0.3f, true, true)]
    [InlineData(0.6f, true, true, 0)]
    public void GateOpensWhenTheLevelBeforeIsPassedOrItWasOpenedBefore(float score, bool openedBefore, bool opens, int levelsNeeded = 5)
    {
        SaveLevels((4, score));
        if (openedBefore) PlayerPrefs.SetInt("Door2", 1);
        DoorScript door = null;
        Load("LevelSelect", () =>
        {
            Add<LevelSelectController>(Make("GameController", "GameController"));
            for (int index = 4; index <= 5; index++)
                Add<LevelPlantController>(Make("Level" + index, "LevelPlant")).level_index = index;
            GameObject gate = Make("Gate");
            Add<SpriteRenderer>(gate);
            for (int child = 0; child < 3; child++) Make("Open" + child, parent: gate).SetActive(child != 0);
            door = Add<DoorScript>(gate);
            door.door_id = 2;
            door.levels_needed = levelsNeeded;
            door.opening_delay = 1f;
        });
        Host.Run(0.9f);
        Assert.True(door.locked);
        // Child 1 starts active, so finding it off at 0.9 s shows the gate hid its open children
        // before the delay ran out.
        Assert.False(door.transform.GetChild(1).gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.Equal(!opens, door.locked);
        Assert.Equal(!opens, door.GetComponent<SpriteRenderer>().enabled);
        for (int child = 0; child < 3; child++) Assert.Equal(opens, door.transform.GetChild(child).gameObject.activeSelf);
        Assert.Equal(opens ? 1 : 0, PlayerPrefs.GetInt("Door2"));
        Assert.Equal(opens, Posted("Opening_Gates"));
    }
}
