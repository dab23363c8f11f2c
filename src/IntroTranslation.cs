/*
 * Copies one of three inspector-set messages into the sibling SmoothIntroGame's message, chosen by
 * TranslationManager.language. Start caches the component and applies it once, and Update
 * reapplies it every frame, so a language change shows without any event.
 */
using UnityEngine;
using UnityEngine.UI;

// Works as an adapter between the translate manager, and the Intro "new game text" manager
[RequireComponent(typeof(SmoothIntroGame))]
public class IntroTranslation : MonoBehaviour
{
    SmoothIntroGame SIG;

    [SerializeField]
    string EnglishMessage = string.Empty;

    [SerializeField]
    string SpanishMessage = string.Empty;

    [SerializeField]
    string ChineseMessage = string.Empty;

    void Start()
    {
        // SIG must be cached before SetLanguage runs, since the switch writes through it.
        SIG = GetComponent<SmoothIntroGame>();

        SetLanguage();
    }

    void Update()
    {
        SetLanguage();
    }

    void SetLanguage()
    {
        // Any language other than these three leaves the current message untouched.
        switch ((Language)TranslationManager.language)
        {
            case Language.English:
                SIG.message = EnglishMessage;
                break;
            case Language.Spanish:
                SIG.message = SpanishMessage;
                break;
            case Language.Chinese:
                SIG.message = ChineseMessage;
                break;
        }
    }
}
