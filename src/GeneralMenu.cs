using UnityEngine;
using System;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

/// <summary>
/// Clase del menu general del juego.
/// </summary>
public class GeneralMenu : MonoBehaviour
{
    public static GeneralMenu GMenu; //Objeto de si mismo.

    [Serializable]
    public class PanelButton
    {
        public Button ActionButton; // El boton que abre el panel.
        public Button BackButton; //El boton que cierra el panel.

        [Space(5)]
        public bool ModifyButtons; //Espeficia si se desea cambiar todos los otros botones del array.
        public int[] IndexButton; //El grupo de botones a los que se desea cambiar.

        /// <summary>
        /// Espeficia si se abre o cierra el panel cuando se presiona el mismo boton de abrirPanel.
        /// </summary>
        public bool ActionButttonBackToo = true;
    }

    /// <summary>
    /// Las posiciones de la cámara.
    /// </summary>
    [Serializable]
    public class TransformInfo
    {
        public Vector3 pos;
        public Vector3 rot;
        public string PosName;
        public float MoveSpeed = 2;
        public float RotationSpeed = 10;
    }

    public bool PanelState { get; set; }

    public Blur CameraBlur; //El blur del canvas.
    public Transform cameraTransform; //Los componentes Transform de la camara.

    [Space(10)]
    public Text[] CoinsText; //El numero de monedas.
    public Text[] GemsText;

    [Space(10)]
    [Header("Buttons")]
    public PanelButton ManualButton; //El boton del manual de armas.
    public PanelButton SettingsButton; //El boton de las configuraciones.
    public PanelButton ShopButton; //El boton de las tiendas.
    public PanelButton SelectMapButton;
    public PanelButton DailyMissionButton;

    [Space(10)]
    public DynamicPanel ManualPanel;
    public DynamicPanel SettingsPanel;
    public DynamicPanel CharAndWeaponsPanel;
    public DynamicPanel ShopPanel;
    public DynamicPanel DailyMissionPanel;

    [Space(10)]
    public DynamicPanel[] PanelsButton; //Panels que estan a la izquierda de la pantalla

    [Space(10)]
    public TransformInfo StartTransform;
    public TransformInfo[] EventsTransform; //Grupo de transform de la camara.

    bool MakeMotion; //Hace la transición.

    int CurrentIndex; //Indice del transform a cambiar.
    bool CurrentState; //Saber si hace la transición hacia el primer o segundo transform.

    void Awake()
    {
        GMenu = this;
    }

    void Start()
    {
        ManualButton.ActionButton.onClick.AddListener(() => OpenCloseManual(true));
        ManualButton.BackButton.onClick.AddListener(() => OpenCloseManual(false));

        SettingsButton.ActionButton.onClick.AddListener(() => OpenCloseSettings(true));
        SettingsButton.BackButton.onClick.AddListener(() => OpenCloseSettings(false));

        ShopButton.ActionButton.onClick.AddListener(() => OpenCloseShop(true));
        ShopButton.BackButton.onClick.AddListener(() => OpenCloseShop(false));

        SelectMapButton.ActionButton.onClick.AddListener(() => OpenCloseMapSelect(true, 0));
        SelectMapButton.BackButton.onClick.AddListener(() => OpenCloseMapSelect(false, 0));

        DailyMissionButton.ActionButton.onClick.AddListener(() => OpenCloseDaily(true));
        DailyMissionButton.BackButton.onClick.AddListener(() => OpenCloseDaily(false));

        //Cambia por defecto la escala de los  botones del arreglo PanelButton.
        for (int i = 0; i < PanelsButton.Length; i++)
        {
            // At start every left-hand button is shown, so they begin in their open state.
            SetButtons(i, true);
        }
    }

    void Update()
    {
        //Actualiza la cantidad de monedas.
        foreach (Text text in CoinsText)
        {
            text.text = ItemsManager.Coins.ToString();
        }
        foreach (Text text in GemsText)
        {
            text.text = ItemsManager.Gems.ToString();
        }

        //Verifica continuamente si un panel está activado y habilita o deshabilita el Blur de la pantalla.
        CameraBlur.enabled = ManualPanel.IsOpen || SettingsPanel.IsOpen || CharAndWeaponsPanel.IsOpen || ShopPanel.IsOpen || DailyMissionPanel.IsOpen;

        //Hace la transición de la camara.
        if (CurrentState)
        {
            // CurrentIndex must be a valid index into EventsTransform; the camera keeps moving
            // toward the target every frame until the state changes.
            cameraTransform = Utilities.SetSmoothTransform(ref cameraTransform, EventsTransform[CurrentIndex].pos, EventsTransform[CurrentIndex].rot, EventsTransform[CurrentIndex].MoveSpeed, EventsTransform[CurrentIndex].RotationSpeed);
        }
        else
        {
            cameraTransform = Utilities.SetSmoothTransform(ref cameraTransform, StartTransform.pos, StartTransform.rot, StartTransform.MoveSpeed, StartTransform.RotationSpeed);
        }
    }

    /// <summary>
    /// Abre o cierra la seleccion de mapas.
    /// </summary>
    /// <param name="State">El estado que desea activar.</param>
    void OpenCloseMapSelect(bool State, int Index)
    {
        if (State)
        {
            if (SelectMapButton.ActionButttonBackToo)
            {
                // With ActionButttonBackToo, each press of the action button switches the camera
                // between the map view and the start view; PanelState stays false in both cases.
                CurrentState = !CurrentState;

                if (SelectMapButton.ModifyButtons)
                    SetArrayButtons(SelectMapButton, !CurrentState);

                PanelState = false;
            }
            else
            {
                CurrentState = true;
                if (SelectMapButton.ModifyButtons)
                    SetArrayButtons(SelectMapButton, true);

                PanelState = true;
            }
        }
        else
        {
            CurrentState = false;
            if (SelectMapButton.ModifyButtons)
                SetArrayButtons(SelectMapButton, true);

            PanelState = false;
        }

        // The index is set after the state, and both paths use it, so the map view always uses
        // EventsTransform at Index 0 from the shown listeners.
        CurrentIndex = Index;
    }

    /// <summary>
    /// Abre o cierra el panel del manual de amas.
    /// </summary>
    /// <param name="State">El estado que desea activar.</param>
    void OpenCloseManual(bool State)
    {
        if (State)
        {
            // A second press on the action button closes the panel only if ActionButttonBackToo is
            // set; otherwise it is ignored.
            if (!ManualPanel.IsOpen)
            {
                ManualPanel.OpenPanel();
                if (ManualButton.ModifyButtons)
                    SetArrayButtons(ManualButton, false);

                PanelState = true;
            }
            else
                if (ManualButton.ActionButttonBackToo)
                {
                    ManualPanel.ClosePanel();
                    if (ManualButton.ModifyButtons)
                        SetArrayButtons(ManualButton, true);

                    PanelState = false;
                }
        }
        else
        {
            ManualPanel.ClosePanel();
            if (ManualButton.ModifyButtons)
                SetArrayButtons(ManualButton, true);

            PanelState = false;
        }

        // Every other main panel is closed, so only one of the five stays open at a time; the
        // manual itself is skipped as the reference.
        SetPanels(ManualPanel, false, false, false, false, false);
    }

    void OpenCloseDaily(bool State)
    {
        if (State)
        {
            if (!DailyMissionPanel.IsOpen)
            {
                DailyMissionPanel.OpenPanel();

                if (DailyMissionButton.ModifyButtons)
                    SetArrayButtons(DailyMissionButton, false);

                PanelState = true;
            }
            else
                if (DailyMissionButton.ActionButttonBackToo)
                {
                    DailyMissionPanel.ClosePanel();

                    if (DailyMissionButton.ModifyButtons)
                        SetArrayButtons(DailyMissionButton, true);

                    PanelState = false;
                }
        }
        else
        {
            DailyMissionPanel.ClosePanel();
            if (DailyMissionButton.ModifyButtons)
                SetArrayButtons(DailyMissionButton, true);

            PanelState = false;
        }

        SetPanels(DailyMissionPanel, false, false, false, false, false);
    }

    void OpenCloseSettings(bool State)
    {
        if (State)
        {
            if (!SettingsPanel.IsOpen)
            {
                SettingsPanel.OpenPanel();
                if (SettingsButton.ModifyButtons)
                    SetArrayButtons(SettingsButton, false);

                PanelState = true;
            }
            else
                if (SettingsButton.ActionButttonBackToo)
                {
                    SettingsPanel.ClosePanel();
                    if (SettingsButton.ModifyButtons)
                        SetArrayButtons(SettingsButton, true);

                    PanelState = false;
                }
        }
        else
        {
            SettingsPanel.ClosePanel();
            if (SettingsButton.ModifyButtons)
                SetArrayButtons(SettingsButton, true);

            PanelState = false;
        }

        SetPanels(SettingsPanel, false, false, false, false, false);
    }

    /// <summary>
    /// Abre o cierra el panel de compras.
    /// </summary>
    /// <param name="State">El estado que desea activar.</param>
    void OpenCloseShop(bool State)
    {
        if (State)
        {
            if (!ShopPanel.IsOpen)
            {
                ShopPanel.OpenPanel();
                if (ShopButton.ModifyButtons)
                    SetArrayButtons(ShopButton, false);

                PanelState = true;
            }
            else
                if (ShopButton.ActionButttonBackToo)
                {
                    ShopPanel.ClosePanel();
                    if (ShopButton.ModifyButtons)
                        SetArrayButtons(ShopButton, true);

                    PanelState = false;
                }
        }
        else
        {
            ShopPanel.ClosePanel();
            if (ShopButton.ModifyButtons)
                SetArrayButtons(ShopButton, true);

            PanelState = false;
        }

        SetPanels(ShopPanel, false, false, false, false, false);
    }

    /// <summary>
    /// Establece todos los botones que estan en el grupo de un boton un estado.
    /// Ej ManualButton se establecen todos sus botones en el array.
    /// </summary>
    /// <param name="button">El panelButton que empleamos de referencia.</param>
    /// <param name="State">El estado que se desea aplicar</param>
    void SetArrayButtons(PanelButton button, bool State)
    {
        // The listed indexes must fall inside PanelsButton; SetButtons does not check bounds.
        foreach (int buttonA in button.IndexButton)
        {
            SetButtons(buttonA, State);
        }
    }

    /// <summary>
    /// Establece el panel en activo.
    /// </summary>
    /// <param name="state">El estado que desea activar.</param>
    public void SetPanel(bool state)
    {
        // GeneralButtons reads this flag to hide its buttons while a panel is open.
        PanelState = state;
    }

    /// <summary>
    /// Establece un grupo se panels en un estado y asigna un panel de referencia.
    /// El panel especificado en el referenceP no cambiara su estado.
    /// </summary>
    public void SetPanels(DynamicPanel referenceP, bool State1, bool State2, bool State3, bool State4, bool State5)
    {
        // Each panel other than referenceP is opened or closed according to its own flag; passing
        // a panel outside the five leaves all five changed.
        if (ManualPanel != referenceP)
        {
            if (State1) ManualPanel.OpenPanel();
            else ManualPanel.ClosePanel();
        }

        if (SettingsPanel != referenceP)
        {
            if (State2) SettingsPanel.OpenPanel();
            else SettingsPanel.ClosePanel();
        }

        if (CharAndWeaponsPanel != referenceP)
        {
            if (State3) CharAndWeaponsPanel.OpenPanel();
            else CharAndWeaponsPanel.ClosePanel();
        }

        if (ShopPanel != referenceP)
        {
            if (State4) ShopPanel.OpenPanel();
            else ShopPanel.ClosePanel();
        }

        if (DailyMissionPanel != referenceP)
        {
            if (State5) DailyMissionPanel.OpenPanel();
            else DailyMissionPanel.ClosePanel();
        }
    }

    /// <summary>
    /// Establece un boton en un indice es estado.
    /// </summary>
    /// <param name="Index">El indice del boton en el array.</param>
    /// <param name="State">El estado del boton.</param>
    public void SetButtons(int Index, bool State)
    {
        if (State)
        {
            // Empty slots in PanelsButton are skipped, so holes in the array are allowed.
            if (PanelsButton[Index])
                PanelsButton[Index].OpenPanel();
        }
        else
        {
            if (PanelsButton[Index])
                PanelsButton[Index].ClosePanel();
        }
    }

    /// <summary>
    /// Establece el indice del transform de la camara y la animacion.
    /// </summary>
    /// <param name="State">El estado de la animación.</param>
    /// <param name="Index">El indice del transform en el array.</param>
    public void SetCameraPos(bool State, int Index)
    {
        // The camera starts moving on the next Update; a later call replaces the current target.
        CurrentState = State;
        CurrentIndex = Index;
    }
}
