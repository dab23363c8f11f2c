using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Clase para el manejo de las transiciones de transparencia (fade) de las imagenes.
/// </summary>
public class FadeManager : MonoBehaviour
{
    /// <summary>
    /// Obtener y establecer el FadeManager.
    /// </summary>
    public static FadeManager FManager { get; set; }

    /// <summary>
    /// El valor de transparencia de salida por defecto.
    /// </summary>
    [SerializeField]
    private float OutAlpha;

    /// <summary>
    /// Los componentes Image que se desvanecen.
    /// </summary>
    [Space(10)]
    [SerializeField]
    private Image[] Renderers;

    /// <summary>
    /// Indican si se hace la transición de entrada o de salida.
    /// </summary>
    private bool FIn, FOut;

    /// <summary>
    /// La velocidad de transición a la salida.
    /// </summary>
    [SerializeField]
    private float SmoothOut = 0.02f;

    /// <summary>
    /// Duración de la transición a la salida.
    /// </summary>
    [SerializeField]
    private float FadeOutDuration = 1;

    /// <summary>
    /// El color de salida por defecto.
    /// </summary>
    [SerializeField]
    public Color OutColor = Color.white;

    /// <summary>
    /// La velocidad de transición a la entrada.
    /// </summary>
    [Space(10)]
    [SerializeField]
    private float SmoothIn = 0.02f;

    /// <summary>
    /// El valor de transparencia de entrada por defecto.
    /// </summary>
    [SerializeField]
    private float InAlpha = 1;

    /// <summary>
    /// Duración de la transición a la entrada.
    /// </summary>
    [SerializeField]
    private float FadeInDuration = 1;

    /// <summary>
    /// El color de entrada por defecto.
    /// </summary>
    [SerializeField]
    private Color InColor = Color.white;

    /// <summary>
    /// El nombre de la propiedad del material de los componentes.
    /// </summary>
    [SerializeField]
    private string PropertyName = "_Color";

    /// <summary>
    /// Awake runs before any Start, so other scripts can read FManager from their own Start; a
    /// second FadeManager in the scene replaces the first.
    /// </summary>
    private void Awake()
    {
        FManager = this;
    }

    void Start()
    {
    }

    void Update()
    {
        // While FIn is set, the fade-in coroutine is started again every frame, so the flag clears
        // one FadeInDuration after the first of those coroutines ends, not after the last request.
        if (FIn)
        {
            StartCoroutine("FadeIn");
            // Each frame moves the alpha toward InAlpha by the SmoothIn step; the step is not
            // scaled by frame time here, so the fade speed depends on frame rate unless
            // SetAlphaColor does that.
            foreach (Image renderer in Renderers)
                renderer.color = Utilities.SetAlphaColor(renderer.color, InAlpha, SmoothIn);
        }
        else
            StopCoroutine("FadeIn");

        // Both blocks can run in the same frame, in which case the out step is applied after the
        // in step and the two pull the alpha against each other.
        if (FOut)
        {
            StartCoroutine("FadeOut");
            foreach (Image renderer in Renderers)
                renderer.color = Utilities.SetAlphaColor(renderer.color, OutAlpha, SmoothOut);
        }
        else
            StopCoroutine("FadeOut");
    }

    /// <summary>
    /// Establece el valor de transparencia del objeto.
    /// </summary>
    /// <param name="State">El estado que desea activar.</param>
    public void SetFade(bool State)
    {
        // This only raises a flag; nothing here lowers the opposite flag, so a fade already
        // running keeps going.
        if (State)
            FIn = true;
        else
            FOut = true;
    }

    /// <summary>
    /// Establece la entrada y salida del fade.
    /// </summary>
    public void SetInOutFade()
    {
        StartCoroutine(InOutFade());
    }

    /// <summary>
    /// Establece la salida y entrada del fade.
    /// </summary>
    public void SetOutInFade()
    {
        StartCoroutine(OutInFade());
    }

    /// <summary>
    /// Enumerador para establecer la entrada y la salida.
    /// </summary>
    /// <returns>Devuelve la espera.</returns>
    IEnumerator InOutFade()
    {
        FIn = true;
        // FOut is raised when FIn is expected to drop, giving a full fade in followed by a full
        // fade out.
        yield return new WaitForSeconds(FadeInDuration);
        FOut = true;
    }

    /// <summary>
    /// Enumerador para establecer la salida y la entrada.
    /// </summary>
    /// <returns>Devuelve la espera.</returns>
    IEnumerator OutInFade()
    {
        FOut = true;
        yield return new WaitForSeconds(FadeOutDuration);
        FIn = true;
    }

    IEnumerator FadeIn()
    {
        // Clearing the flag ends the per-frame alpha steps in Update, so the fade stops after this
        // duration even if the target alpha has not been reached.
        yield return new WaitForSeconds(FadeInDuration);
        FIn = false;
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(FadeOutDuration);
        FOut = false;
    }
}
