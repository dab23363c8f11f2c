/*
 * Shows the overheat state of the player's active weapon on the HUD, checked every frame. Update
 * finds the weapon through the player's ChangeOfWeapons and reads its WeaponOverheating flags. It
 * then tints every ImageItems entry and toggles TargetScaler. The locked and immediate-cooling
 * states each spawn one timed effect through AdvancedGameAction, and CloneEffect holds the single
 * live effect, which ClearCopy removes before a new one spawns or when the weapon changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverheatEffect : MonoBehaviour
{
    private GameManagerIsometric GMI;
    private ChangeOfWeapons CH;
    private WeaponOverheating WO;
    private Weapon WP;

    private AdvancedGameAction AGA;

    [SerializeField]
    private Vector2 OverheatCoords = new Vector2(-100, 150);
    [SerializeField]
    private ScaleFrequencyTrigger TargetScaler;

    [Space(10)]
    [SerializeField]
    private ImageColors[] ImageItems;

    /// <summary>
    /// SetAction marks the overheat effect as spawned for the current lock, and SetActionC does the
    /// same for cooling; each state clears the other's flag, so entering a state again spawns its
    /// effect anew.
    /// </summary>
    private bool SetAction;
    private bool SetActionC;

    /// <summary>
    /// Starts at 0, so a player who begins on weapon 0 causes no clear on the first frame.
    /// </summary>
    private int LastActiveWeapon;

    private GameObject CloneEffect;

    private void Start()
    {
        GMI = GameManagerIsometric.GManagerI;
        AGA = AdvancedGameAction.AGAction;
    }

    private void Update()
    {
        if (GMI)
        {
            // GMI.Player may not exist yet, so the lookup is retried each frame until a
            // ChangeOfWeapons is cached.
            if (!CH && GMI.Player)
            {
                CH = GMI.Player.GetComponent<ChangeOfWeapons>();
            }
            if (CH)
            {
                // Read again every frame so a weapon switch is picked up without any event.
                WP = CH.Weapons[CH.ActiveWeapon];
                WO = CH.Weapons[CH.ActiveWeapon].GetComponent<WeaponOverheating>();

                if (LastActiveWeapon != CH.ActiveWeapon)
                {
                    ClearCopy();

                    LastActiveWeapon = CH.ActiveWeapon;
                }
            }
        }

        if (WO)
        {
            TargetScaler.SetScale(WO.isLoked);

            // The spawn checks sit inside this loop, so an empty ImageItems array spawns no
            // effect, while with several items the flags let only the first pass spawn.
            for (int i = 0; i < ImageItems.Length; i++)
            {
                if (WO.isLoked)
                {
                    ImageItems[i].image.color = ImageItems[i].overheatColor;

                    if(!SetAction)
                    {
                        ClearCopy();

                        CloneEffect = AGA.SetAdvancedAction("Overheat", OverheatCoords, WO.CoolingTime, Color.red);

                        SetAction = true;
                    }

                    SetActionC = false;
                }
                else if(!WO.isImmediateCooling)
                {
                    ImageItems[i].image.color = ImageItems[i].normalColor;

                    SetAction = false;
                    SetActionC = false;
                }
                else
                {
                    SetAction = false;
                    ImageItems[i].image.color = ImageItems[i].coolingColor;

                    if(!SetActionC)
                    {
                        ClearCopy();

                        // Cooling passes half of CoolingTime, so a CoolingTime of 4 gives 2 here
                        // against 4 for the overheat effect.
                        CloneEffect = AGA.SetAdvancedAction("Cooling", OverheatCoords, WO.CoolingTime / 2f, Color.blue);

                        SetActionC = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when no effect has been spawned.
    /// </summary>
    private void ClearCopy()
    {
        if(CloneEffect)
            Destroy(CloneEffect);
    }

    /// <summary>
    /// Per-image colors set in the Inspector; Update chooses overheat, normal or cooling by the
    /// weapon state.
    /// </summary>
    [System.Serializable]
    public class ImageColors
    {
        [SerializeField]
        private Image Image;
        [SerializeField]
        private Color OverheatColor = Color.white;
        [SerializeField]
        private Color NormalColor = Color.white;
        [SerializeField]
        private Color CoolingColor = Color.blue;

        public Image image { get { return Image; } }
        public Color overheatColor { get { return OverheatColor; } }
        public Color normalColor { get { return NormalColor; } }
        public Color coolingColor { get { return CoolingColor; } }
    }
}
