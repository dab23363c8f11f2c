/*
 * Every frame, writes the current language's loading tips and loading message into the sibling
 * LoadPanel. Each language has three tip arrays, one per map index 0 to 2, and
 * LoadPanel.CurrentMap selects which of the panel's Tips, Tips1 or Tips2 slots is refreshed. Start
 * caches the LoadPanel, which Update then reads.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(LoadPanel))]
public class LoadPanelTranslation : MonoBehaviour
{
    private TranslationManager TManager;

    /// <summary>
    /// The first array of each language feeds map 0 (Tips), the second map 1 (Tips1) and the third
    /// map 2 (Tips2); the Spanish and Chinese groups follow the same order.
    /// </summary>
    [TextArea(2,10)]
    [SerializeField]
    private string[] TipsEnglish;
    [TextArea(2, 10)]
    [SerializeField]
    private string[] Tips2English;
    [TextArea(2, 10)]
    [SerializeField]
    private string[] Tips3English;

    [Space(10)]
    [TextArea(2, 10)]
    [SerializeField]
    private string[] TipsSpanish;
    [TextArea(2, 10)]
    [SerializeField]
    private string[] Tips2Spanish;
    [TextArea(2, 10)]
    [SerializeField]
    private string[] Tips3Spanish;

    [Space(10)]
    [TextArea(2, 10)]
    [SerializeField]
    private string[] TipsChinese;
    [TextArea(2, 10)]
    [SerializeField]
    private string[] Tips2Chinese;
    [TextArea(2, 10)]
    [SerializeField]
    private string[] Tips3Chinese;

    LoadPanel mainLoadPanel;

    [Space(15)]
    [Header("Loading")]
    [SerializeField]
    private string EnglishLoadMessage = "Loading...";
    [SerializeField]
    private string SpanishLoadMessage = "Cargando...";
    [SerializeField]
    private string ChineseLoadMessage = string.Empty;

    // Use this for initialization
    void Start()
    {
        TManager = TranslationManager.transManager;
        mainLoadPanel = GetComponent<LoadPanel>();

    }

    // Update is called once per frame
    void Update()
    {
        // Only the slot for the current map is assigned; the other two keep their earlier
        // contents. For example, with Spanish and CurrentMap 1, Tips1 becomes Tips2Spanish and
        // LoadingMessage becomes "Cargando...".
        if (TranslationManager.language == Language.English)
        {
            // A CurrentMap outside 0 to 2 updates no tips, but the loading message below still
            // changes.
            switch (mainLoadPanel.CurrentMap)
            {
                case 0:
                    mainLoadPanel.Tips = TipsEnglish;
                    break;
                case 1:
                    mainLoadPanel.Tips1 = Tips2English;
                    break;
                case 2:
                    mainLoadPanel.Tips2 = Tips3English;
                    break;
            }

            mainLoadPanel.LoadingMessage = EnglishLoadMessage;
        }
        else if (TranslationManager.language == Language.Spanish)
        {
            switch (mainLoadPanel.CurrentMap)
            {
                case 0:
                    mainLoadPanel.Tips = TipsSpanish;
                    break;
                case 1:
                    mainLoadPanel.Tips1 = Tips2Spanish;
                    break;
                case 2:
                    mainLoadPanel.Tips2 = Tips3Spanish;
                    break;
            }

            mainLoadPanel.LoadingMessage = SpanishLoadMessage;
        }
        else if (TranslationManager.language == Language.Chinese)
        {
            switch (mainLoadPanel.CurrentMap)
            {
                case 0:
                    mainLoadPanel.Tips = TipsChinese;
                    break;
                case 1:
                    mainLoadPanel.Tips1 = Tips2Chinese;
                    break;
                case 2:
                    mainLoadPanel.Tips2 = Tips3Chinese;
                    break;
            }

            mainLoadPanel.LoadingMessage = ChineseLoadMessage;
        }
    }
}
