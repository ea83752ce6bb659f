/*
 * Shows an integer as digit sprites, two digits through SetScore2 and three through SetScore. inUI
 * chooses between SpriteRenderers in the world and UI Image components.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreToImage : MonoBehaviour
{
    /// <summary>
    /// Two-digit display used by SetScore2 when inUI is false; index 0 is the tens digit.
    /// </summary>
    public SpriteRenderer[] digits2 = new SpriteRenderer[2];
    /// <summary>
    /// Three-digit display used by SetScore when inUI is false; index 0 is the hundreds digit.
    /// </summary>
    public SpriteRenderer[] digits = new SpriteRenderer[3];    //three digits
    /// <summary>
    /// UI counterparts of digits2 and digits, used instead of them when inUI is true.
    /// </summary>
    public Image[] digits2Alt = new Image[2];
    public Image[] digitsAlt = new Image[3];    //three digits
    /// <summary>
    /// Indexed by digit value, so it must hold the ten digit sprites in order from 0 to 9.
    /// </summary>
    public Sprite[] numbers = new Sprite[10];
    public bool inUI;

    int score;
    int total_score;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Accepts 0 to 99 and pads single digits with a leading zero. For example, 7 becomes "07", so
    /// slot 0 gets numbers[0] and slot 1 gets numbers[7]. The value is stored even when it is out
    /// of range.
    /// </summary>
    public void SetScore2(int score)
    {
        this.score = score;
        Debug.Log("Score2: " + score);
        // Negative values fail this test as well, so the minus sign never reaches the switch.
        if (score >= 0 && score <= 99)
        {
            string score_string = score.ToString();

            if(score_string.Length < 2)
            {
                score_string = "0" + score_string;
            }
            // The padded string always has exactly two characters here, matching the two slots.
            for (int i = 0; i < score_string.Length; i++)
            {
                // Each case assigns the sprite whose index equals the character's digit value.
                switch (score_string[i])
                {
                    case '0':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[0];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[0];
                        }
                        break;
                    case '1':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[1];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[1];
                        }
                        break;
                    case '2':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[2];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[2];
                        }
                        break;
                    case '3':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[3];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[3];
                        }
                        break;
                    case '4':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[4];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[4];
                        }
                        break;
                    case '5':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[5];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[5];
                        }
                        break;
                    case '6':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[6];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[6];
                        }
                        break;
                    case '7':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[7];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[7];
                        }
                        break;
                    case '8':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[8];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[8];
                        }
                        break;
                    case '9':
                        if(inUI)
                        {
                            digits2Alt[i].sprite = numbers[9];
                        }
                        else
                        {
                            digits2[i].sprite = numbers[9];
                        }
                        break;
                    // Not reached for valid input, since the string holds only digits after the
                    // range check.
                    default: //INVALID INPUT
                        break;
                }
            }
        }
        else //score is 101
        {
            // Out-of-range values only log a warning; the sprites keep their previous digits.
            Debug.LogWarning("WRONG NUMBER: " + score);
        }
    }

    /// <summary>
    /// Accepts 0 to 999 and pads to three characters. For example, 42 becomes "042", giving
    /// numbers[0], numbers[4] and numbers[2] in slots 0 to 2.
    /// </summary>
    public void SetScore(int score)
    {
        total_score = score;
        Debug.Log("Score: " + score);
        if (score >= 0 && score <= 999)
        {
            // Without padding, a one- or two-digit score would fill the leftmost slots and leave
            // the rightmost showing the previous sprites.
            string score_string = score.ToString();
            
            if(score_string.Length == 2)
                score_string = "0" + score_string;
            else if(score_string.Length == 1)
                score_string = "00" + score_string;

            // The padded string always has three characters, one for each slot of digits or
            // digitsAlt.
            for (int i = 0; i < score_string.Length; i++)
            {
                // Same digit-to-sprite mapping as in SetScore2, written into the three-slot
                // arrays.
                switch (score_string[i])
                {
                    case '0':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[0];
                        }
                        else
                        {
                            digits[i].sprite = numbers[0];
                        }
                        break;
                    case '1':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[1];
                        }
                        else
                        {
                            digits[i].sprite = numbers[1];
                        }
                        break;
                    case '2':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[2];
                        }
                        else
                        {
                            digits[i].sprite = numbers[2];
                        }
                        break;
                    case '3':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[3];
                        }
                        else
                        {
                            digits[i].sprite = numbers[3];
                        }
                        break;
                    case '4':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[4];
                        }
                        else
                        {
                            digits[i].sprite = numbers[4];
                        }
                        break;
                    case '5':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[5];
                        }
                        else
                        {
                            digits[i].sprite = numbers[5];
                        }
                        break;
                    case '6':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[6];
                        }
                        else
                        {
                            digits[i].sprite = numbers[6];
                        }
                        break;
                    case '7':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[7];
                        }
                        else
                        {
                            digits[i].sprite = numbers[7];
                        }
                        break;
                    case '8':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[8];
                        }
                        else
                        {
                            digits[i].sprite = numbers[8];
                        }
                        break;
                    case '9':
                        if(inUI)
                        {
                            digitsAlt[i].sprite = numbers[9];
                        }
                        else
                        {
                            digits[i].sprite = numbers[9];
                        }
                        break;
                    default: //INVALID INPUT
                        break;
                }
            }
        }
        else //score is 101 or -1
        {
            // total_score is already updated, but the displayed digits stay as they were.
            Debug.LogWarning("WRONG NUMBER: " + score);
        }
    }
}
