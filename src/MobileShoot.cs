/*
 * Turns a joystick into a fire control. While it is pressed, Update sends ShootingMessage each
 * frame to every non-null target; otherwise it sends NoShootingMessage. It also copies the pressed
 * state into GameManager.Shooting every frame. Start removes axis control from this joystick and
 * restores it on OtherPad. The first frame of a press swaps that around, and the first frame after
 * release swaps it back, with SetShooting making each swap run once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Image), typeof(Joystick))]
public class MobileShoot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private GameManager GM;

    public GameObject[] TargetMesage;

    [Space(10)]
    public TouchPad OtherPad;

    private bool Shooting;

    private Joystick MainJoystick;
    private bool SetShooting;

    public string ShootingMessage = "Fire";
    public string NoShootingMessage = "NoFire";

    void Start()
    {
        MainJoystick = GetComponent<Joystick>();
        MainJoystick.RemoveAxis();

        OtherPad.RestoreAxis();

        GM = GameManager.GManager;
    }

    void Update()
    {
        // Written on every frame, so the manager's flag always matches this control's current
        // state.
        GM.Shooting = Shooting;
        if (Shooting)
        {
            foreach (GameObject G in TargetMesage)
            {
                if (G != null)
                {
                    G.SendMessage(ShootingMessage, SendMessageOptions.DontRequireReceiver);
                }
            }

            if (!SetShooting)
            {
                OtherPad.RemoveAxis();
                MainJoystick.RestoreAxis();

                SetShooting = true;
            }
        }
        else
        {
            // NoShootingMessage goes out on every idle frame, not just on the frame of release.
            foreach (GameObject G in TargetMesage)
            {
                if (G != null)
                {
                    G.SendMessage(NoShootingMessage, SendMessageOptions.DontRequireReceiver);
                }
            }

            if (SetShooting)
            {
                MainJoystick.RemoveAxis();
                OtherPad.RestoreAxis();

                SetShooting = false;
            }
        }
    }


    public void OnPointerDown(PointerEventData data)
    {
        Shooting = true;
    }
    
    public void OnPointerUp(PointerEventData data)
    {
        Shooting = false;
    }
}
