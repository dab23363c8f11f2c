/*
 * Sets each UI Text in a list to the sentence at the same index in the English, Spanish or Chinese
 * array chosen by TranslationManager.language. It applies once in Start and again in every frame
 * where the manager's updatingLanguage flag is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslationModule : MonoBehaviour
{
    [SerializeField] private Text[] TranslationTexts;
    [Space(15), SerializeField, Header("English"), TextArea(1, 10)] private string[] EnglishSentences;
    [Space(10), SerializeField, Header("Spanish"), TextArea(1, 10)] private string[] SpanishSentences;
    [Space(10), SerializeField, Header("Chinese"), TextArea(1, 10)] private string[] ChineseSentences;

    // Start is called before the first frame update
    void Start()
    {
        UpdateTexts();
    }

    // Update is called once per frame
    void Update()
    {
        if (TranslationManager.updatingLanguage)
            UpdateTexts();
    }

    void UpdateTexts()
    {
        for (int i = 0; i < TranslationTexts.Length; i++)
        {
            switch (TranslationManager.language)
            {
                case Language.English:
                    // Null entries in TranslationTexts are skipped, but each sentence array needs
                    // an entry at every index whose Text is assigned.
                    if (TranslationTexts[i])
                        TranslationTexts[i].text = EnglishSentences[i];
                    break;
                case Language.Spanish:
                    if (TranslationTexts[i])
                        TranslationTexts[i].text = SpanishSentences[i];
                    break;
                case Language.Chinese:
                    if(TranslationTexts[i])
                        TranslationTexts[i].text = ChineseSentences[i];
                    break;
            }
        }
    }
}
