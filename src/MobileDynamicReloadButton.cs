/*
 * Fades the reload button images according to whether the active weapon on the sibling
 * ChangeOfWeapons can reload. The images go back to the first image's starting alpha when it can
 * and drop to zero when it can't, either instantly or, with SmoothHide, in MoveTowards steps each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ChangeOfWeapons))]
public class MobileDynamicReloadButton : MonoBehaviour
{
    private ChangeOfWeapons MainChangeOfWeapons;

    public bool SmoothHide;
    public Image[] ImageReloadButton;
    private float StartTransparency;

    [Space(5)]
    public float HideSpeed = 0.02f;

    void Start()
    {
        MainChangeOfWeapons = GetComponent<ChangeOfWeapons>();
        // The first image's starting alpha becomes the shown level for every image, so the array
        // needs at least one entry.
        StartTransparency = ImageReloadButton[0].color.a;
    }

    void Update()
    {
        if (MainChangeOfWeapons.Weapons[MainChangeOfWeapons.ActiveWeapon].CanReload)
        {           
            // The step is scaled by deltaTime times 75, so HideSpeed 0.02 at 60 fps moves alpha by
            // about 0.025 per frame.
            SetImageButtonTransparency(StartTransparency, HideSpeed * Time.deltaTime * 75f);
        }
        else
        {
            SetImageButtonTransparency(0f, HideSpeed * Time.deltaTime * 75f);
        }
    }
    /// <summary>
    /// Sets the transparency of the reload button images, moving towards it smoothly when SmoothHide is on
    /// </summary>
    void SetImageButtonTransparency(float Transparency, float Speed)
    {
        foreach (Image I in ImageReloadButton)
        {
            if (SmoothHide)
            {
                I.color = new Color(I.color.r, I.color.g, I.color.b, Mathf.MoveTowards(I.color.a, Transparency, Speed));
            }
            else
            {
                I.color = new Color(I.color.r, I.color.g, I.color.b, Transparency);
            }
        }
    }
}
