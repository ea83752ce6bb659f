/*
 * Drives AchievementManager on a freshly loaded Level1 scene and checks which achievement names
 * end up in SteamUserStats.Stored. Build puts the manager on a Steam-tagged object, with
 * SteamManager beside it unless told otherwise, and Levels makes the score lists each call
 * receives, so one theory can step a world from incomplete to completed to perfect.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using Xunit;

public class AchievementTests : Scene
{
    AchievementManager achievements;

    void Build(bool steam = true) => Load("Level1", () =>
    {
        UnityEngine.GameObject go = Make("Steam", "Steam");
        if (steam) Add<SteamManager>(go);
        achievements = Add<AchievementManager>(go);
    });

    /// <summary>
    /// Returns 40 fresh Level entries with count of them, from index from, set to score; Levels(4,
    /// 0.5f) scores entries 4 to 7 and leaves the rest at their defaults.
    /// </summary>
    static List<Level> Levels(int from, float score, int count = 4)
    {
        List<Level> levels = Enumerable.Range(0, 40).Select(i => new Level()).ToList();
        for (int i = from; i < from + count; i++) levels[i].score = score;
        return levels;
    }

    [Theory]
    [InlineData(2, 0, "NORMAL")]
    [InlineData(5, 4, "ANCIENT")]
    [InlineData(9, 8, "JUNGLE")]
    [InlineData(13, 12, "FUTURE")]
    [InlineData(18, 17, "HARD_NORMAL")]
    [InlineData(22, 21, "HARD_ANCIENT")]
    [InlineData(28, 25, "HARD_JUNGLE")]
    [InlineData(30, 28, "HARD_FUTURE")]
    public void WorldIsCompletedAtHalfAndPerfectAtFull(int index, int block, string world)
    {
        Build();
        List<Level> levels = Levels(block, 0.5f);
        // Lowering the last level of the block to 0.4 must keep the world from counting as
        // completed, so nothing is stored until the whole block reaches 0.5.
        levels[block + 3].score = 0.4f;
        achievements.NormalLevelCompleted(index, levels);
        Assert.Empty(SteamUserStats.Stored);
        achievements.NormalLevelCompleted(index, Levels(block, 0.5f));
        Assert.Equal(new[] { world }, SteamUserStats.Stored);
        achievements.NormalLevelCompleted(index, Levels(block, 1f));
        Assert.Contains(world + "_PERFECTLY", SteamUserStats.Stored);
    }

    [Fact]
    public void FinishingALevelChecksOnlyItsOwnWorld()
    {
        Build();
        List<Level> levels = Levels(0, 1f);
        // Level 6 lies outside the fully scored block 0 to 3, so a perfect first world stays
        // unreported.
        achievements.NormalLevelCompleted(6, levels);
        Assert.Empty(SteamUserStats.Stored);
    }

    [Fact]
    public void HellLevelStoresItsAchievements()
    {
        Build();
        achievements.NormalLevelCompleted(16, Levels(16, 66f, 1));
        // Sorting makes the check independent of the order in which the names were stored.
        Assert.Equal(new[] { "GETXHELL", "GOTOHELL" }, SteamUserStats.Stored.OrderBy(a => a));
    }

    [Fact]
    public void PetSkinsHellScoreAndTutorialAreStored()
    {
        Build();
        for (int skin = 0; skin <= 4; skin++) achievements.UnlockedSkin(skin);
        achievements.HellMaxScore();
        achievements.TutorialCompleted();
        achievements.DogPetted();
        Assert.Equal(new[] { "DOG", "HELL_MAX_SCORE", "SKIN_ANCIENT", "SKIN_FUTURE", "SKIN_JUNGLE", "TUTORIAL" }, SteamUserStats.Stored.OrderBy(a => a));
    }

    [Fact]
    public void WithoutSteamNothingIsSet()
    {
        Build(steam: false);
        achievements.DogPetted();
        achievements.NormalLevelCompleted(16, Levels(16, 70f, 1));
        // Passes when GetAchievement fails or reports the achievement as not yet earned.
        Assert.False(SteamUserStats.GetAchievement("GOTOHELL", out bool got) && got);
        Assert.Empty(SteamUserStats.Stored);
    }
}
