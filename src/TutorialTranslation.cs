/*
 * Gives TutorialManager's missions their speech text in the current language whenever
 * TranslationManager raises OnLanguageUpdate. Start caches the manager's static instance and
 * subscribes. The handler writes mission i's speech from sentence i of the chosen array. While the
 * tutorial is on mission zero, it also pushes the first sentence straight into the dialog. The
 * three arrays are exposed through getter-only properties.
 */
using UnityEngine;

public class TutorialTranslation : MonoBehaviour
{
    private TutorialManager TManager;
    [SerializeField, TextArea(2, 10)] private string[] EnglishSentences;
    [Space(5), SerializeField, TextArea(2, 10)] private string[] SpanishSentences;
    [Space(5), SerializeField, TextArea(2, 10)] private string[] ChineseSentences;

    public string[] englishSentences { get { return EnglishSentences; } }
    public string[] spanishSentences { get { return SpanishSentences; } }
    public string[] chineseSentences { get { return ChineseSentences; } }

    // Start is called before the first frame update
    void Start()
    {
        TManager = TutorialManager.tManager;
        // Subscribes in Start; the opening line may already be written when the language arrives,
        // so LanguageUpdate sets it directly through SetFirsLanguage.
        TranslationManager.OnLanguageUpdate += LanguageUpdate;
    }

    void LanguageUpdate()
    {
        switch (TranslationManager.language)
        {
            case Language.English:
                SetEnglishLanguage();
                break;
            case Language.Spanish:
                SetSpanishlanguage();
                break;
            case Language.Chinese:
                SetChineseLanguage();
                break;
        }

        if (TutorialManager.currentMission == 0)
        {
            SetFirsLanguage();
        }
    }

    /// <summary>
    /// Index 0 of the chosen array goes through SetTextImmediate, so each language needs at least
    /// one sentence.
    /// </summary>
    public void SetFirsLanguage()
    {
        switch (TranslationManager.language)
        {
            case Language.English:
                TManager.dialog.SetTextImmediate(EnglishSentences[0]);
                break;
            case Language.Spanish:
                TManager.dialog.SetTextImmediate(SpanishSentences[0]);
                break;
            case Language.Chinese:
                TManager.dialog.SetTextImmediate(ChineseSentences[0]);
                break; 
        }
    }

    void SetEnglishLanguage()
    {
        // Each sentence array must be at least as long as TManager.missions, or the copy throws;
        // the Spanish and Chinese loops have the same requirement.
        for (int i = 0; i < TManager.missions.Length; i++) 
        {
            TManager.missions[i].speech = EnglishSentences[i];
        }
    }

    void SetSpanishlanguage()
    {
        for (int i = 0; i < TManager.missions.Length; i++)
        {
            TManager.missions[i].speech = SpanishSentences[i];
        }
    }

    void SetChineseLanguage()
    {
        for (int i = 0; i < TManager.missions.Length; i++)
        {
            TManager.missions[i].speech = ChineseSentences[i];
        }
    }
}
