using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// La clase para el manejo de los caps genericos por proceso.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GenericProcessor : MonoBehaviour
{
    /// <summary>
    /// Su configuración.
    /// </summary>
    [Serializable]
    public class Settings
    {
        [SerializeField]
        private bool SmoothShowing = false; //Aparición suavizada del cap.
        public bool smoothS { get { return SmoothShowing; } }

        [SerializeField]
        private bool PlayShowAudio; //Reproducir en audio del cap.
        public bool pSAudio { get { return PlayShowAudio; } }

        [SerializeField]
        private AudioClip ShowSound;
        public AudioClip showSound { get { return ShowSound; } }

        [SerializeField]
        private float SmoothSpeed = 0.02f; //Velocidad de suavidad.
        public float sSpeed { get { return SmoothSpeed; } }
    }

    /// <summary>
    /// Set in Awake but private with no getter, so other scripts reach this component only through
    /// a direct reference.
    /// </summary>
    private static GenericProcessor GProcessor; //Su instancia estatica.

    [SerializeField]
    private DynamicPanel ProcessorPanel; //El panel del cap.

    [SerializeField]
    private CanvasRenderer[] ProcessorData; //Los datos/componentes que se utilizan

    [Space(10)]
    [SerializeField]
    private Image BackgroundImage; //El fondo del cap.

    [Space(5)]
    [SerializeField]
    private Settings ProcessorSettings; //Configuración general.

    [SerializeField]
    private Message DataMessage; //Mensajes del cap.

    [Space(10)]
    [SerializeField]
    private Button ButtonAccept; //Botón para aceptar el proceso.

    [SerializeField]
    private Button ButtonCancel; //Botón para cancelar el proceso.

    //Características generales.
    public bool isSmoothShow { get { return ProcessorSettings.smoothS; } }
    public float smoothSpeed { get { return ProcessorSettings.sSpeed; } }
    public bool isAudioEnabled { get { return ProcessorSettings.pSAudio; } }

    public bool processorState { get { return State; } }

    private AudioSource Audio; //El reproductor de audios.
    private bool State; //El estado del panel del cap.

    void Awake()
    {
        GProcessor = this;
    }

    void Start()
    {
        Audio = GetComponent<AudioSource>();

        ButtonAccept.onClick.AddListener(() => AcceptProcess());
        ButtonCancel.onClick.AddListener(() => CancelProcess());
    }

    void Update()
    {

        // The background follows the dialog state every frame, with no fade.
        if (BackgroundImage)
            BackgroundImage.gameObject.SetActive(State);

        if (State)
        {
            // The smooth path moves the alpha a fixed step each frame; the non-smooth path snaps
            // to the target.
            if (isSmoothShow)
                SetAlpha(1, true);
            else
                SetAlpha(1, false);

            ProcessorPanel.OpenPanel();
        }
        else
        {
            if (isSmoothShow)
                SetAlpha(0, true);
            else
                SetAlpha(0, false);

            ProcessorPanel.ClosePanel();
        }

    }

    /// <summary>
    /// Establece el valor de transparencia del panel del cap.
    /// </summary>
    /// <param name="alpha">El valor de transparencia.</param>
    /// <param name="Smooth">Aplica la suavizacion de la trasnparencia.</param>
    void SetAlpha(float alpha, bool Smooth)
    {
        foreach (CanvasRenderer renderer in ProcessorData)
        {
            if (Smooth)
                renderer.SetAlpha(Mathf.MoveTowards(renderer.GetAlpha(), alpha, smoothSpeed * Time.deltaTime * 75));
            else
                renderer.SetAlpha(alpha);
        }
    }

    public void StartProcess()
    {
        State = true;
    }

    void AcceptProcess()
    {
        // The dialog result goes out as true for accept and false for cancel; having no receiver
        // is allowed.
        DataMessage.SendMessage(SendMessageOptions.DontRequireReceiver, true);
        PlayAudio();
        // State is cleared last, so the panel closes on the next Update after the message and the
        // sound.
        State = false;
    }

    void CancelProcess()
    {
        DataMessage.SendMessage(SendMessageOptions.DontRequireReceiver, false);
        PlayAudio();
        State = false;
    }

    void PlayAudio()
    {
        if (isAudioEnabled && ProcessorSettings.showSound)
            Audio.PlayOneShot(ProcessorSettings.showSound);
    }
}
