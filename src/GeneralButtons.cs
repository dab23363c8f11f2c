using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// La clase para el manejo de los botones generales del menu.
/// </summary>
public class GeneralButtons : MonoBehaviour 
{
    GeneralMenu GM; //Referencia al GeneralMenu.
    GeneralWeaponMenu GWM; //Referencia al GeneralWeaponMenu.
    GeneralCharacterMenu GCM; //Referencia al GeneralCharacterMenu.

    [SerializeField]
    private Button ButtonWeapon;
    [SerializeField]
    private Button ButtonCharacter;

    [Space(10)]
    [SerializeField]
    private Button ButtonBackWeapons; //Boton para regresar el panel.
    [SerializeField]
    private Button ButtonBackCharacters;

    SelectMapMenu SMM; //Referencia estatica al SelectedMenu

    [Space(10)]
    [SerializeField]
    private DynamicPanel DPanel;
	
    void Start()
    {
        //Define la referencia de los scripts.
        GM = GeneralMenu.GMenu;
        GCM = GeneralCharacterMenu.GCMenu;
        GWM = GeneralWeaponMenu.GWeaponM;
        SMM = SelectMapMenu.SMMenu;

        //Asigna a los botones la respectiva acción para cerrar o abrir los paneles.
        ButtonWeapon.onClick.AddListener(() => ClosePanel());
        ButtonCharacter.onClick.AddListener(() => ClosePanel());

        ButtonBackWeapons.onClick.AddListener(() => OpenPanel());
        ButtonBackCharacters.onClick.AddListener(() => OpenPanel());
    }

    void Update()
    {
        //Verifica si los otros paneles no están activados
        //para activar el botón de abrir paneles del personaje y las armas.
        //Caso contrario se desactiva.

        ButtonWeapon.gameObject.SetActive(!GCM.state && !GWM.state && !GM.PanelState && !SMM.state);
        ButtonCharacter.gameObject.SetActive(!GCM.state && !GWM.state && !GM.PanelState && !SMM.state);

    }

    /// <summary>
    /// Método para cerrar los paneles.
    /// </summary>
    void ClosePanel()
    {
        // Both front buttons hide the same DPanel, and both back buttons show it again.
        DPanel.ClosePanel();
    }

    /// <summary>
    /// Método para abrir los paneles.
    /// </summary>
    void OpenPanel()
    {
        DPanel.OpenPanel();
    }
}
