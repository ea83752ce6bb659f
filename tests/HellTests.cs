/*
 * Runs the Level17 random layout under eight seeds, resetting the host before each, with four
 * rocks on layer 10 as obstacles, borders at x -5 and 5 and y -3 and 3, and four prefabs tagged
 * Spawned. After 2 s each pass checks that exactly one game controller is on, one lava layout is
 * left, moved objects lie inside the borders and clear of rocks, and spawned objects keep their
 * distance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HellTests : Scene
{
    const int obstacles = 10;

    /// <summary>
    /// The Spawned tag lets the checks find every copy, and the checks expect copies named like
    /// "Fan(Clone)".
    /// </summary>
    static GameObject Prefab(string name) => Host.MakePrefab(Make(name, "Spawned"));

    [Fact]
    public void RandomLayoutPlacesEverythingOnFreeSpots()
    {
        int fans = 0;
        for (int seed = 1; seed <= 8; seed++)
        {
            Host.Reset();
            // Reseeding after the reset makes each pass's layout depend only on its seed.
            Random.InitState(seed);
            GameObject first = null, second = null, can = null, tap = null, mirror = null;
            Load("Level17", () =>
            {
                first = Make("GameController1");
                second = Make("GameController2");
                first.SetActive(false);
                second.SetActive(false);
                for (int i = 0; i < 3; i++) Make("Lava" + i, "LavaLayout");
                can = Make("Can", "WateringCan");
                tap = Make("Tap");
                mirror = Make("Mirror");
                for (int i = 0; i < 4; i++)
                {
                    // Rocks land at x -3, -1, 1 and 3 with y alternating -1 and 1.
                    GameObject rock = Make("Rock" + i, x: -3 + 2 * i, y: i % 2 == 0 ? -1 : 1);
                    rock.layer = obstacles;
                    Add<BoxCollider2D>(rock);
                }
                HellScript hell = Add<HellScript>(Make("Hell"));
                (hell.gameController1, hell.gameController2, hell.tap, hell.mirror) = (first, second, tap, mirror);
                hell.layerMask = 1 << obstacles;
                hell.BorderLeft = Make("Left", x: -5).transform;
                hell.BorderRight = Make("Right", x: 5).transform;
                hell.BorderBottom = Make("Bottom", y: -3).transform;
                hell.BorderTop = Make("Top", y: 3).transform;
                (hell.plantPrefab, hell.poisonPlantPrefab, hell.futurePlantPrefab, hell.fanPrefab) =
                    (Prefab("Plant"), Prefab("PoisonPlant"), Prefab("FuturePlant"), Prefab("Fan"));
            });
            Host.Run(2f);

            Assert.True(first.activeSelf ^ second.activeSelf);
            if (first.activeSelf) Assert.InRange(first.transform.position.y, -2.7f, 1.1f);
            else Assert.InRange(second.transform.position.y, 0.3f, 1.4f);
            Assert.Single(GameObject.FindGameObjectsWithTag("LavaLayout"));
            foreach (GameObject moved in new[] { can, tap, mirror })
            {
                Assert.InRange(moved.transform.position.x, -5f, 5f);
                Assert.InRange(moved.transform.position.y, -3f, 3f);
            }
            Assert.Equal(2f, tap.transform.position.y);
            // The tap sits exactly at y 2, and the point below it at y 1.3 must have no rock
            // within 0.25.
            Assert.Null(Physics2D.OverlapCircle(new Vector2(tap.transform.position.x, 1.3f), 0.25f, 1 << obstacles));
            Assert.Null(Physics2D.OverlapCircle(can.transform.position, 0.25f, 1 << obstacles));

            GameObject[] spawned = GameObject.FindGameObjectsWithTag("Spawned");
            Assert.Equal(3, spawned.Count(s => s.name != "Fan(Clone)"));
            int fan = spawned.Count(s => s.name == "Fan(Clone)");
            // A fan is spawned only alongside a poison plant, and then exactly one.
            Assert.Equal(spawned.Any(s => s.name == "PoisonPlant(Clone)") ? 1 : 0, fan);
            fans += fan;
            for (int i = 0; i < spawned.Length; i++)
            {
                Assert.Null(Physics2D.OverlapCircle(spawned[i].transform.position, 0.75f, 1 << obstacles));
                // Only neighbours in array order are checked for the 4-unit spacing.
                if (i > 0) Assert.True(Vector2.Distance(spawned[i].transform.position, spawned[i - 1].transform.position) >= 4f);
            }
        }
        // At least one of the eight seeds must place a poison plant with its fan, so that branch
        // is exercised.
        Assert.True(fans > 0);
    }
}
