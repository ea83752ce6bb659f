/*
 * Checks that ScoreToImage shows numbers as digit sprites. The sprites are named 0 to 9, so
 * joining the names of the shown sprites spells out the number.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : Scene
{
    [Fact]
    public void DigitsShowTheScoreOnRenderersOrImages()
    {
        ScoreToImage score = null;
        Load("Level1", () =>
        {
            score = Add<ScoreToImage>(Make("Score"));
            // With an empty prefix, Sprites names the sprites "0" to "9", so each index matches
            // its digit.
            score.numbers = Sprites("", 10);
            score.digits = Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>(Make("Digit" + i))).ToArray();
            score.digits2 = Enumerable.Range(0, 2).Select(i => Add<SpriteRenderer>(Make("Digit2" + i))).ToArray();
            score.digitsAlt = Enumerable.Range(0, 3).Select(i => Add<Image>(Make("Image" + i))).ToArray();
        });
        // 42 is padded to three digits, giving "042".
        score.SetScore(42);
        Assert.Equal("042", string.Concat(score.digits.Select(d => d.sprite.name)));
        score.SetScore2(7);
        Assert.Equal("07", string.Concat(score.digits2.Select(d => d.sprite.name)));
        // 1000 does not fit in three digits, so the old digits stay and a warning is logged.
        score.SetScore(1000);
        Assert.Equal("042", string.Concat(score.digits.Select(d => d.sprite.name)));
        Assert.Contains("Warning: WRONG NUMBER: 1000", Debug.logged);

        // With inUI set, the digits go to the Image array instead of the renderers.
        score.inUI = true;
        score.SetScore(905);
        Assert.Equal("905", string.Concat(score.digitsAlt.Select(d => d.sprite.name)));
    }
}
