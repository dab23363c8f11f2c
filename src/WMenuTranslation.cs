/*
 * Sets the clear, equip and buy labels of the shared WeaponsMenu to the words of the current
 * language whenever TranslationManager raises OnLanguageUpdate. Each language array is read by
 * index: 0 is clear, 1 is equip and 2 is buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class WMenuTranslation : MonoBehaviour {
    WeaponsMenu WMenu;

    [SerializeField]
    string[] EnglishWords = new[] { "Clear", "Equip", "Buy" };
    [SerializeField]
    string[] SpanishWords = new[] { "Quitar", "Equipar", "Comprar" };
    [SerializeField]
    string[] ChineseWords = new[] { string.Empty, string.Empty, string.Empty };

	// Use this for initialization
	void Awake () {
        SetStartValues();
	}

    void SetStartValues()
    {
        // Awake, so the first language update, raised from TranslationManager.Start, is not missed.
        TranslationManager.OnLanguageUpdate += LanguageUpdate;
    }

    void LanguageUpdate()
    {
        // Re-read on every call, so the labels go to whatever instance WeaponsMenu.WMenu holds at
        // that moment.
        WMenu = WeaponsMenu.WMenu;
        // A language without a case here leaves the menu words unchanged.
        switch(TranslationManager.language)
        {
            case Language.English:

                WMenu.ClearWord = EnglishWords[0];
                WMenu.EquipWord = EnglishWords[1];
                WMenu.BuyWord = EnglishWords[2];

                break;

            case Language.Spanish:

                WMenu.ClearWord = SpanishWords[0];
                WMenu.EquipWord = SpanishWords[1];
                WMenu.BuyWord = SpanishWords[2];

                break;

            case Language.Chinese:

                WMenu.ClearWord = ChineseWords[0];
                WMenu.EquipWord = ChineseWords[1];
                WMenu.BuyWord = ChineseWords[2];

                break;
        }
    }
}
