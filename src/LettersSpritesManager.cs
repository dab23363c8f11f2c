/*
 * Maps the sixteen letters used by letter pickups to indexes and sprites, with a static instance
 * set in Awake and cleared in OnDestroy. GetIndexLetter, GetOffLetter and GetOnLetter share one
 * fixed order, J A K E R M Y B S O V I T C N U. SpriteOffLetters and SpriteOnLetters must
 * therefore list their sprites in that order, with at least sixteen entries. Matching ignores case
 * because each letter is upper-cased before the switch.
 */
using UnityEngine;

public class LettersSpritesManager : MonoBehaviour {
    /// <summary>
    /// Null before Awake runs and again after OnDestroy, so callers reading it at those times get
    /// null.
    /// </summary>
    public static LettersSpritesManager LSManager = null;
    public Sprite[] SpriteOffLetters;
    public Sprite[] SpriteOnLetters;

    [Space(10)]
   public LetterObject[] LetterPrefabs;
    private void Awake()
    {
        LSManager = this;
    }



    public int GetIndexLetter(char letter)
    {
        // Example: 'a' becomes "A" and returns 1. Letters not listed return 0, the same as J, so
        // the result alone cannot tell J from an unknown letter.
        switch (letter.ToString().ToUpper())
        {
            case "J":
                return 0;
            case "A":
                return 1;
            case "K":
                return 2;
            case "E":
                return 3;
            case "R":
                return 4;
            case "M":
                return 5;
            case "Y":
                return 6;
            case "B":
                return 7;
            case "S":
                return 8;
            case "O":
                return 9;
            case "V":
                return 10;
            case "I":
                return 11;
            case "T":
                return 12;
            case "C":
                return 13;
            case "N":
                return 14;
            case "U":
                return 15;

            default:
                return 0;
        }
    }

    public LetterObject GetPrefab(int index)
    {
        return LetterPrefabs[index];
    }

    public Sprite GetOffLetter(char letter)
    {
        switch (letter.ToString().ToUpper())
        {
            case "J":
                return SpriteOffLetters[0];
            case "A":
                return SpriteOffLetters[1];
            case "K":
                return SpriteOffLetters[2];
            case "E":
                return SpriteOffLetters[3];
            case "R":
                return SpriteOffLetters[4];
            case "M":
                return SpriteOffLetters[5];
            case "Y":
                return SpriteOffLetters[6];
            case "B":
                return SpriteOffLetters[7];
            case "S":
                return SpriteOffLetters[8];
            case "O":
                return SpriteOffLetters[9];
            case "V":
                return SpriteOffLetters[10];
            case "I":
                return SpriteOffLetters[11];
            case "T":
                return SpriteOffLetters[12];
            case "C":
                return SpriteOffLetters[13];
            case "N":
                return SpriteOffLetters[14];
            case "U":
                return SpriteOffLetters[15];
            default:
                // Letters that are not listed get null.
                return null;
        }
    }
    public Sprite GetOnLetter(char letter)
    {
        // Same mapping as GetOffLetter, reading from the on sprites instead.
        switch (letter.ToString().ToUpper())
        {
            case "J":
                return SpriteOnLetters[0];
            case "A":
                return SpriteOnLetters[1];
            case "K":
                return SpriteOnLetters[2];
            case "E":
                return SpriteOnLetters[3];
            case "R":
                return SpriteOnLetters[4];
            case "M":
                return SpriteOnLetters[5];
            case "Y":
                return SpriteOnLetters[6];
            case "B":
                return SpriteOnLetters[7];
            case "S":
                return SpriteOnLetters[8];
            case "O":
                return SpriteOnLetters[9];
            case "V":
                return SpriteOnLetters[10];
            case "I":
                return SpriteOnLetters[11];
            case "T":
                return SpriteOnLetters[12];
            case "C":
                return SpriteOnLetters[13];
            case "N":
                return SpriteOnLetters[14];
            case "U":
                return SpriteOnLetters[15];
            default:
                return null;
        }
    }

    private void OnDestroy()
    {
        // Clears the static handle so callers do not keep reaching a destroyed manager.
        LSManager = null;
    }
}
