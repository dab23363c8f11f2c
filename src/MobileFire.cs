/*
 * Runs an on-screen fire pad. While pressed, Update sends FireMessage to every TargetMessage
 * object each frame and moves the pad toward the mouse, clamped to MovementRange around the base's
 * anchored position. The pad follows the mouse only while Fire1 is held, and release returns it to
 * the position it had at Start. DistToBase is recomputed at the end of each Update, so
 * RestrictPosition and the clamp act on the previous frame's value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class MobileFire : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float MovementRange = 100f;
    public string FireMessage = "Fire";

    [Space(5)]
    public Image FirePadBase;
    public Image FirePad;
    public float DistToBase;

    [Space(10)]
    public GameObject[] TargetMessage;

    private bool Shooting;
    private bool SetPadPos;
    private Vector2 ActualPosition;
    private Vector2 PressPosition;
    private Vector2 Difference;
    
    private bool SetStartPos;
    private Vector2 StartPos;

    private void Start()
    {       
        // StartPos is the rest position that both release and the Fire1-up branch restore.
        StartPos = FirePad.rectTransform.anchoredPosition;
    }

    private void Update()
    {       
        RestrictPosition();

        if (Shooting)
        {
            SendMessageToObjects(FireMessage);

            SetPadPosition();
        }

        DistToBase = Vector2.Distance(FirePadBase.rectTransform.anchoredPosition, Input.mousePosition);    
    }

    private void RestrictPosition()
    {
        if (DistToBase <= MovementRange)
        {
            ActualPosition = FirePad.rectTransform.anchoredPosition;
        }
        else
        {
            FirePad.rectTransform.anchoredPosition = ActualPosition;
        }
    }

    private void SetPadPosition()
    {
        if (Input.GetButton("Fire1"))
        {
            Difference = new Vector2(Input.mousePosition.x - PressPosition.x, Input.mousePosition.y - PressPosition.y);

            if (DistToBase <= MovementRange)
            {
                FirePad.rectTransform.anchoredPosition = Input.mousePosition;
            }
            else
            {
                float NormMovement = Difference.magnitude;

                // Puts the pad on the MovementRange circle around PressPosition, pointing toward
                // the cursor; for example, range 100 and offset (0, 250) give PressPosition + (0,
                // 100). Clearing SetStartPos lets the pad return to rest once Fire1 is released.
                FirePad.rectTransform.anchoredPosition = new Vector2(MovementRange * Difference.x / NormMovement + PressPosition.x, MovementRange * Difference.y / NormMovement + PressPosition.y);

                SetStartPos = false;
            }
        }
        else
        {
            // SetStartPos stops the reset to rest from repeating on every frame after Fire1 goes
            // up.
            if (!SetStartPos)
            {
                FirePad.rectTransform.anchoredPosition = StartPos;

                SetStartPos = true;
            }
        }
    }

    private void SendMessageToObjects(string Message)
    {
        foreach (GameObject G in TargetMessage)
        {
            // DontRequireReceiver lets targets without a matching method skip the message instead
            // of producing an error.
            G.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        Shooting = true;
        // The clamp is centred on the base image's position, not on where the press landed.
        PressPosition = FirePadBase.rectTransform.anchoredPosition;
    }

    public void OnPointerUp(PointerEventData data)
    {
        Shooting = false;
        SetPadPos = false;

        // Also resetting ActualPosition stops RestrictPosition from pulling the pad back to its
        // last dragged spot.
        FirePad.rectTransform.anchoredPosition = StartPos;
        ActualPosition = StartPos;

        SetStartPos = true;
    }
}
