/*
 * Copies localized map names, map descriptions and a requirement prefix into the sibling
 * SelectMapMenu while TranslationManager reports a language update. Start fetches the menu once.
 * Each frame, Update checks the static flag and, by the current language, overwrites the menu's
 * arrays element by element and its prefix from one of three serialized sets.
 */
using UnityEngine;

[RequireComponent(typeof(SelectMapMenu))]
public class SelectMapTranslation : MonoBehaviour
{
    [SerializeField] private string[] MapsNameEnglish;
    [SerializeField] private string[] MapsNameSpanish;
    [SerializeField] private string[] MapsNameChinese;
    [Space(10)]
    [SerializeField, TextArea(2, 10)] private string[] MapsDescriptionEnglish;
    [SerializeField, TextArea(2, 10)] private string[] MapsDescriptionSpanish;
    [SerializeField, TextArea(2, 10)] private string[] MapsDescriptionChinese;
    [Space(10)]
    [SerializeField] private string PrefixRequireEnglish;
    [SerializeField] private string PrefixRequireSpanish;
    [SerializeField] private string PrefixRequireChinese;

    private SelectMapMenu SMapM;
    // Start is called before the first frame update
    void Start()
    {
        SMapM = GetComponent<SelectMapMenu>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag gates the copy, so the arrays are rewritten only around a language change
        // rather than on every frame.
        if (TranslationManager.updatingLanguage)
        {
            switch (TranslationManager.language)
            {
                case Language.English:
                    // The loop runs over the menu's length, so each language's name and
                    // description arrays, and SMapM.MapDescriptions, must be at least as long as
                    // SMapM.MapsNames, or indexing throws.
                    for (int i = 0; i < SMapM.MapsNames.Length; i++)
                    {
                        SMapM.MapsNames[i] = MapsNameEnglish[i];
                        SMapM.MapDescriptions[i] = MapsDescriptionEnglish[i];
                    }
                    SMapM.PrefixRequire = PrefixRequireEnglish;
                    break;
                case Language.Spanish:
                    for (int i = 0; i < SMapM.MapsNames.Length; i++)
                    {
                        SMapM.MapsNames[i] = MapsNameSpanish[i];
                        SMapM.MapDescriptions[i] = MapsDescriptionSpanish[i];
                    }
                    SMapM.PrefixRequire = PrefixRequireSpanish;
                    break;
                case Language.Chinese:
                    for (int i = 0; i < SMapM.MapsNames.Length; i++)
                    {
                        SMapM.MapsNames[i] = MapsNameChinese[i];
                        SMapM.MapDescriptions[i] = MapsDescriptionChinese[i];
                    }
                    SMapM.PrefixRequire = PrefixRequireChinese;
                    break;
            }
        }
    }
}
