using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the completed text for language.
/// <para>- Attach at Progress text.</para>
/// </summary>
public class TrophyTranslation : MonoBehaviour {

	TrophyManager TManager;

	/// <summary>
	/// The string for show give English language.
	/// </summary>
	[SerializeField]
	string EnglishText = "Completed";

	/// <summary>
	/// The string for show give Spanish language.
	/// </summary>
	[SerializeField]
	string SpanishText = "Completado";

	/// <summary>
	/// The string for show give Chinese language.
	/// </summary>
	[SerializeField]
	string ChineseText = string.Empty; 

	void Awake () 
	{
		// Awake, so the first language update, raised from TranslationManager.Start, is not missed.
		// Never unsubscribed.
		TranslationManager.OnLanguageUpdate += UpdateLanguage;
	}

	void UpdateLanguage()
	{
		TManager = TrophyManager.TManager;
		switch (TranslationManager.language)
		{
		case Language.English: TManager.Prefix = EnglishText;break;
		case Language.Spanish: TManager.Prefix = SpanishText;break;
		// Empty by default, so Chinese shows only the number unless this is set.
		case Language.Chinese: TManager.Prefix = ChineseText;break;
		}
	}
}
