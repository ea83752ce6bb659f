/*
 * Checks three small components: DontDestroy keeps its object through a scene load,
 * DeactivateOnStart hides its object after Awake has run on it, and CollisionZombie records the
 * last collision it received.
 */
using UnityEngine;
using Xunit;

public class SmallPartsTests : Scene
{
    // Records that Awake ran on its object.
    public class Woken : MonoBehaviour
    {
        public bool woken;
        void Awake() { woken = true; }
    }

    [Fact]
    public void KeptObjectSurvivesALoadAndDeactivatedOneHadAwake()
    {
        GameObject kept = null, hidden = null, gone = null;
        Host.RegisterScene("Level2", () => { });
        Load("Level1", () =>
        {
            Add<DontDestroy>(kept = Make("Music"));
            gone = Make("Other");
            hidden = Make("Menu");
            Add<DeactivateOnStart>(hidden);
            Add<Woken>(hidden);
        });
        Assert.False(hidden.activeSelf);
        Assert.True(hidden.GetComponent<Woken>().woken);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level2");
        Host.Frame();
        // Assert.True on a GameObject uses Unity's bool conversion, which is false once the object
        // is destroyed.
        Assert.True(kept);
        Assert.False(gone);
    }

    [Fact]
    public void CollisionZombieKeepsTheLastCollision()
    {
        CollisionZombie zombie = null;
        GameObject ball = null;
        Load("Level1", () =>
        {
            zombie = Add<CollisionZombie>(Make("Zombie"));
            Add<BoxCollider2D>(zombie.gameObject);
            ball = Make("Ball", x: 2);
            Add<CircleCollider2D>(ball);
            // Moving left at 4 units per second, the ball covers two units in the half second the
            // test runs, which reaches the box at the origin.
            Add<Rigidbody2D>(ball).velocity = new Vector2(-4, 0);
        });
        Assert.Null(zombie.collisionOut);
        Host.Run(0.5f);
        Assert.Equal(ball, zombie.collisionOut.gameObject);
    }
}
