using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// La Clase para el manejo de los paneles del personaje.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GeneralCharacterMenu : MonoBehaviour 
{
    public static GeneralCharacterMenu GCMenu; //Instancia estática.

    private bool State;//Estado del panel.
    public bool state { get { return State; } }

    private AudioSource Audio; //Reproductor de audios.
    private GeneralMenu GMnu;  //Instancia del GeneralMenu.

    public int[] IndexButtonsLeft; //Indice de los botones que no se van a activar.

    [Space(10)]
    [Header("Panels")]
    public DynamicPanel[] CharacterPanels;

    [Space(10)]
    [Header("Buttons")]
    public Button CharacterButton;
    public Button BackButton;

    public int IndexCameraPos = 1; //Posicion de la camara por defecto.

    [Space(10)]
    public AudioClip ActionSound; //Sonido que se reproduce al activar el panel.

    void Awake()
    {
        GCMenu = this;
    }

    void Start()
    {
        GMnu = GeneralMenu.GMenu;

        CharacterButton.onClick.AddListener(() => SetCharacterPanels());
        BackButton.onClick.AddListener(() => BackCharcterP());

        Audio = GetComponent<AudioSource>();

    }

    void Update()
    {
        //Se activan o desactivan los paneles.
        foreach (DynamicPanel panel in CharacterPanels)
        {
            // The open or closed state is pushed to every panel each frame, so calls made
            // elsewhere to open these panels are undone on the next frame.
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

    /// <summary>
    /// Establece los botones de abajo a la derecha en falso
    /// y se activa el panel del personaje y el sonido.
    /// </summary>
    void SetCharacterPanels()
    {
        State = true;
        if (ActionSound)
            Audio.PlayOneShot(ActionSound);

        GMnu.SetCameraPos(true, IndexCameraPos);

        // CharacterPanels[0] is the reference panel, so it is skipped while the five general
        // panels are all closed.
        GMnu.SetPanels(CharacterPanels[0], false, false, false, false, false);
        GMnu.SetPanel(true);

        // The listed left-hand buttons are hidden while the panel is open and shown again in
        // BackCharcterP.
        for (int i = 0; i < IndexButtonsLeft.Length; i++)
        {
            GMnu.SetButtons(IndexButtonsLeft[i], false);
        }
    }

    /// <summary>
    /// Establece los botones de abajo a la derecha en verdadero
    /// y se desactiva el panel del personaje y el sonido.
    /// </summary>
    void BackCharcterP()
    {
        State = false;
        if (ActionSound)
            Audio.PlayOneShot(ActionSound);

        GMnu.SetPanel(false);
        // Passing false sends the camera back to StartTransform; the index is stored but not used
        // while the state is false.
        GMnu.SetCameraPos(false, IndexCameraPos);

        for (int i = 0; i < IndexButtonsLeft.Length; i++)
        {
            GMnu.SetButtons(IndexButtonsLeft[i], true);
        }
    }
}
