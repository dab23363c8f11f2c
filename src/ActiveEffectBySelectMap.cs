/*
 * Drives a ChangeColorFrequency color effect for one entry of the map selection menu. Each frame
 * the effect runs only while SelectMapMenu's current map equals ActiveIndex and the menu is
 * selecting. Otherwise the effect stops and the sprite color eases toward UnactiveColor.
 */
using UnityEngine;

public class ActiveEffectBySelectMap : MonoBehaviour
{
    [SerializeField]
    private ChangeColorFrequency CColorFrecuency;
    [SerializeField]
    private int ActiveIndex;

    [Space(5)]
    [SerializeField]
    private Color UnactiveColor = Color.white;
    [SerializeField]
    private float SmoothSpeed = 0.1f;

    private Color StartColor;
    /// <summary>
    /// SetStart makes the sprite snap back to its starting color once per activation instead of
    /// every frame.
    /// </summary>
    private bool SetStart;

    private SelectMapMenu SMMenu;

    // Use this for initialization
    void Start()
    {
        StartColor = CColorFrecuency.currentRenderer.color;
        SMMenu = SelectMapMenu.SMMenu;
    }

    // Update is called once per frame
    void Update()
    {
        if (SelectMapMenu.CurrentMap == ActiveIndex)
        {
            if (SMMenu.isSelectingMap)
            {
                CColorFrecuency.SetEffect(true);

                if (!SetStart)
                {
                    CColorFrecuency.currentRenderer.color = StartColor;
                    SetStart = true;
                }
            }
            else
            {
                SetOff();
            }
        }
        else
        {
            SetOff();
        }
    }

    void SetOff ()
    {
        CColorFrecuency.SetEffect(false);

        SetStart = false;

        // Lerp by SmoothSpeed covers that fraction of the remaining gap each frame: at 0.1, one
        // frame moves 10% of the way, so the approach slows as it nears the target.
        CColorFrecuency.currentRenderer.color =
            Color.Lerp(CColorFrecuency.currentRenderer.color, 
            UnactiveColor, 
            SmoothSpeed);
    }
}
