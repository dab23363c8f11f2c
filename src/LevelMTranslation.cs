/*
 * Sets the sibling LevelManager's levelPrefix to one of three inspector strings, picked by
 * TranslationManager.language. It does not poll; it changes only when OnLanguageUpdate fires.
 */
using UnityEngine;

//This is for translate some level text
[RequireComponent(typeof(LevelManager))]
public class LevelMTranslation : MonoBehaviour
{

    [SerializeField]
    string EnglishLevel;
    [SerializeField]
    string SpanishLevel;
    [SerializeField]
    string ChineseLevel;
    LevelManager LManager;

    // Use this for initialization
    void Awake()
    {
        LManager = GetComponent<LevelManager>();
        // The handler is private and is only reached through this event, so levelPrefix keeps
        // LevelManager's own value until the first language update.
        TranslationManager.OnLanguageUpdate += LanguageUpdateHandler;
    }

    // Called when the language changes
    void LanguageUpdateHandler()
    {
        // A language outside these three cases leaves the prefix unchanged.
        switch ((Language)TranslationManager.language)
        {
            case Language.English:
                LManager.levelPrefix = EnglishLevel;
                break;
            case Language.Spanish:
                LManager.levelPrefix = SpanishLevel;
                break;
            case Language.Chinese:
                LManager.levelPrefix = ChineseLevel;
                break;
        }
    }
}
