/*
 * Each frame, sets the sibling WaveSystemUI's Prefix to the serialized string for
 * TranslationManager.language. A change of language or of an inspector value therefore shows on
 * the next frame without the updatingLanguage flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(WaveSystemUI))]
public class WSUITranslation : MonoBehaviour
{
    private WaveSystemUI WSUI;
    [SerializeField] private string EnglishPrefix = "Wave";
    [SerializeField] private string SpanishPrefix = "Oleada";
    [SerializeField] private string ChinesePrefix = "ÁñÉ£";

    // Start is called before the first frame update
    void Start()
    {
        // Cached once; RequireComponent guarantees the WaveSystemUI exists.
        WSUI = GetComponent<WaveSystemUI>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (TranslationManager.language)
        {
            case Language.English:
                WSUI.Prefix = EnglishPrefix;
                break;
            case Language.Spanish:
                WSUI.Prefix = SpanishPrefix;
                break;
            case Language.Chinese:
                WSUI.Prefix = ChinesePrefix;
                break;
        }
    }
}
