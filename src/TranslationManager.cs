/*
 * Holds the current language as static state, persists it through SerializationManager and
 * switches listed UI Text elements between three sentence arrays. Awake publishes the instance,
 * and Start captures the language, loads any saved one and applies it. SetLanguage only writes the
 * static field. Update notices the difference from lastLanguage, reapplies the texts, raises
 * OnLanguageUpdate, sets the updatingLanguage flag that other components poll, and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[SerializeField]
public class TranslationManager : MonoBehaviour
{
    private static TranslationManager TransManager;
    private static bool UpdatingLanguage;
    [SerializeField] private static Language LanguageType = Language.English;
    private Language lastLanguage;
    [Space(10), SerializeField] private bool FindTexts;
    [Space(10), SerializeField] private string[] Sentences;
    [SerializeField] private string[] SpanishSentences;
    [SerializeField] private string[] ChineseSentences;
    [Space(10), SerializeField] private Text[] sceneTexts;
    private string SavePath = "TranslationData";
    [Space(10), SerializeField] private bool AssingText;

    public static TranslationManager transManager { get { return TransManager; } }
    public static bool updatingLanguage { get { return UpdatingLanguage; } }
    public static Language language { get { return LanguageType; } }

    public static event UnityAction OnLanguageUpdate;

    void Awake()
    {
        TransManager = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // This is captured before LoadData, so a saved language that differs from the default
        // makes the first Update take the change path, raising the event and flag and saving
        // again.
        lastLanguage = LanguageType;
        LoadData();
        UpdateLanguage(LanguageType);
    }

    // Update is called once per frame
    void Update()
    {
        if (lastLanguage != LanguageType)
        {
            UpdateLanguage(LanguageType);
            CallEvent();
            // The flag is set after UpdateLanguage, which clears it, so it reads true once this
            // change has been applied.
            UpdatingLanguage = true;
            SaveData();
            lastLanguage = LanguageType;
        }
    }

    void CallEvent()
    {
        if (OnLanguageUpdate != null)
            OnLanguageUpdate();
    }

    private void OnDrawGizmos()
    {
        if (AssingText)
        {
            // Runs when gizmos are drawn: toggling AssingText in the inspector rebuilds the
            // English array from the scene Texts' current content, then clears the toggle so the
            // copy happens once.
            Sentences = new string[sceneTexts.Length];
            for (int i = 0; i < sceneTexts.Length; i++)
            {
                Sentences[i] = sceneTexts[i].text;
            }
            AssingText = false;
        }
    }

    void SaveData()
    {
        SerializationManager.SaveData(LanguageType, SavePath);
    }

    void LoadData()
    {
        if (SerializationManager.DataExist(SavePath))
        {
            LanguageType = (Language)SerializationManager.LoadData(LanguageType, SavePath);
            Debug.Log("Data loaded");
        }
        CallEvent();
    }

    public void UpdateLanguage(Language language)
    {
        for (int i = 0; i < sceneTexts.Length; i++)
        {
            if (language == Language.English)
            {
                sceneTexts[i].text = Sentences[i];
            }
            else if (language == Language.Spanish)
            {
                sceneTexts[i].text = SpanishSentences[i];
            }
            else if (language == Language.Chinese)
            {
                sceneTexts[i].text = ChineseSentences[i];
            }
        }
        UpdatingLanguage = false;
    }

    public void SetLanguage(Language lang)
    {
        LanguageType = lang;
    }
}
