using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// La clase para el manejo los paneles de las armas.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GeneralWeaponMenu : MonoBehaviour 
{
    public static GeneralWeaponMenu GWeaponM; //Instancia estatica.

    private bool State;//Estado del panel.
    public bool state { get { return State; } }

    private AudioSource Audio; //Reproductor de audio.
    private GeneralMenu GMnu; //Instancia del GeneralMenu.

    public int[] IndexButtonsLeft; //Indice de los botones que no se van a activar.

    [Space(10)]
    [Header("Panels")]
    public DynamicPanel[] WeaponsPanels;

    [Space(10)]
    [Header("Buttons")]
    public Button WeaponsButton;
    public Button BackButton;

    public int IndexCameraPos = 1; //Posicion de la camara por defecto.

    [Space(10)]
    public AudioClip ActionSound; //Sonido que se reproduce al activar el panel.

    void Awake()
    {
        GWeaponM = this;
    }

    void Start()
    {
        GMnu = GeneralMenu.GMenu;

        WeaponsButton.onClick.AddListener(() => SetWeaponPanels());
        BackButton.onClick.AddListener(() => BackWeapons());

        Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        //Activa o desactiva los paneles
        foreach (DynamicPanel panel in WeaponsPanels)
        {
            // The panels follow State each frame, overriding any change made to them elsewhere.
            if (State == true)
            {
                panel.OpenPanel();
            }
            else
            {
                panel.ClosePanel();
            }
        }
    }

    public bool IsEnabled()
    {
        return State;
    }

    /// <summary>
    /// Establece los botones de abajo a la derecha en falso y se activa
    /// el panel de las armas.
    /// </summary>
    void SetWeaponPanels()
    {
        State = true;

        if (ActionSound)
            Audio.PlayOneShot(ActionSound);

        // PanelState is set before the camera moves and the panels change, so GeneralButtons hides
        // its buttons on the next frame.
        GMnu.SetPanel(true);
        GMnu.SetCameraPos(true, IndexCameraPos);

        // WeaponsPanels[0] is the reference panel and is skipped while the five main panels are
        // closed.
        GMnu.SetPanels(WeaponsPanels[0], false, false, false, false, false);

        for (int i = 0; i < IndexButtonsLeft.Length; i++)
        {
            GMnu.SetButtons(IndexButtonsLeft[i], false);
        }
    }

    /// <summary>
    /// Establece los botones de abajo a la derecha en verdadero y se
    /// desactiva el panel de las armas.
    /// </summary>
    void BackWeapons()
    {
        State = false;
        if (ActionSound)
            Audio.PlayOneShot(ActionSound);

        GMnu.SetPanel(false);
        GMnu.SetCameraPos(false, IndexCameraPos);

        for (int i = 0; i < IndexButtonsLeft.Length; i++)
        {
            GMnu.SetButtons(IndexButtonsLeft[i], true);
        }
    }
}
