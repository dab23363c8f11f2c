/*
 * Writes the description for the current language into the sibling TrophyItem on every frame,
 * choosing among three serialized strings by TranslationManager.language. It does not check the
 * updatingLanguage flag, so a language change shows on the next frame.
 */
using UnityEngine;

[RequireComponent(typeof(TrophyItem))]
public class TrophyItemTranslation : MonoBehaviour
{
    [SerializeField, Header("English"), TextArea(1, 5)] private string EnglishDescription;
    [Space(10), SerializeField, Header("Spanish"), TextArea(1, 5)] private string SpanishDescription;
    [Space(10), SerializeField, Header("Chinese"), TextArea(1, 5)] private string ChineseDescription;

    private TrophyItem mainTrophyItem;

    // Start is called before the first frame update
    void Start()
    {
        // Fetched once; RequireComponent ensures the TrophyItem exists on this object.
        mainTrophyItem = GetComponent<TrophyItem>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (TranslationManager.language)
        {
            case Language.English:
                mainTrophyItem.Description = EnglishDescription;
                break;
            case Language.Spanish:
                mainTrophyItem.Description = SpanishDescription;
                break;
            case Language.Chinese:
                mainTrophyItem.Description = ChineseDescription;
                break;
        }
    }
}
