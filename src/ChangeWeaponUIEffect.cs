/*
 * Slides two UI panels to their center positions for a while each time the player switches weapon.
 * FixedUpdate first fetches the player's PlayerIAnimations through GameManagerIsometric, then
 * watches its Switch flag. When Switch turns on, WaitToReset sets State for EffectDuration
 * seconds. Each step moves both panels toward their center or start positions, according to State.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChangeWeaponUIEffect : MonoBehaviour
{
    [Space(5)]
    public RectTransform PanelA;
    public RectTransform PanelB;

    [Space(10)]
    public Rect StartRectA;
    public Rect centerRectA;
    public Rect StartRectB;
    public Rect centerRectB;

    private GameManagerIsometric GMI;
    private PlayerIAnimations AnimPlayer;

    private bool SetEffect;
    private bool State;

    public float MoveSpeed = 20;
    public float EffectDuration = 1;

    // Use this for initialization
    void Start ()
    {
        GMI = GameManagerIsometric.GManagerI;
    }

    void FixedUpdate()
    {
        if(!AnimPlayer)
        {
            AnimPlayer = GMI.Player.GetComponent<PlayerIAnimations>();
        }
        else
        {
            if (AnimPlayer.Switch)
            {
                // SetEffect stays true until Switch turns off, so one switch starts one timer
                // however many steps it lasts.
                if (!SetEffect)
                {
                    StartCoroutine(WaitToReset());

                    SetEffect = true;
                }
            }
            else
            {
                SetEffect = false;
            }

            if (State)
            {
                // MoveSpeed is in anchored units per physics step, not per second, and only each
                // Rect's position is used, not its size.
                PanelA.anchoredPosition = Vector2.MoveTowards(PanelA.anchoredPosition, centerRectA.position, MoveSpeed);
                PanelB.anchoredPosition = Vector2.MoveTowards(PanelB.anchoredPosition, centerRectB.position, MoveSpeed);
            }
            else
            {
                PanelA.anchoredPosition = Vector2.MoveTowards(PanelA.anchoredPosition, StartRectA.position, MoveSpeed);
                PanelB.anchoredPosition = Vector2.MoveTowards(PanelB.anchoredPosition, StartRectB.position, MoveSpeed);
            }
        }
    }

    IEnumerator WaitToReset ()
    {
        State = true;

        yield return new WaitForSeconds(EffectDuration);

        State = false;
    }
}
