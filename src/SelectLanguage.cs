using UnityEngine;
using UnityEngine.UI;

//This one sets the language from the dropdown between the 3 posibles languages
public class SelectLanguage : MonoBehaviour 
{
    private TranslationManager TManager;

    [SerializeField]
    /*This is a custom drop down, because the new system has many bugs while changing the scale (used for menu scaling between platforms)*/
    CustomDropDown DropDown;

    /// <summary>
    /// This gives other scripts read-only access to the dropdown assigned in the Inspector.
    /// </summary>
    public CustomDropDown dropDown
    {
        get { return DropDown; }
    }

    void Start()
    {
        TManager = TranslationManager.transManager;

        DropDown.OnValueChange += ValueChanged;
    }

    void ValueChanged(int Index)
    {
        // Dropdown indices must follow the order English, Spanish, Chinese. Any other index is
        // ignored.
        switch (Index)
        {
            case 0:
                // Each choice calls SetLanguage and then UpdateLanguage with the same value.
                TManager.SetLanguage(Language.English);
                TManager.UpdateLanguage(Language.English);
                break;
            case 1:
                TManager.SetLanguage(Language.Spanish);
                TManager.UpdateLanguage(Language.Spanish);
                break;
            case 2:
                TManager.SetLanguage(Language.Chinese);
                TManager.UpdateLanguage(Language.Chinese);
                break;
        }
    }
}
