/*
 * Drives an on-screen pad from pointer events. Pressing moves the base image to the press point
 * and snaps the pad image there once per press. While held, Update shows both images and moves the
 * pad to the mouse or the first touch, clamped to a circle of MovementRange around the press
 * point. DistToBase, measured from the base's anchored position to the mouse, decides both the
 * clamp and whether RestrictPosition keeps or restores the last in-range pad position. Releasing
 * hides both images; no messages are sent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MaskJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Space(5)]
    public Image FirePadBase;
    public Image FirePad;
    public float MovementRange = 100f;

    private bool Shooting;
    private float DistToBase;

    private bool SetPadPos;

    private Vector2 ActualPosition;

    private Vector2 PressPosition;
    private Vector2 Difference;

    private void Start()
    {

    }

    private void Update()
    {
        RestrictPosition();

        if (Shooting)
        {
            SetPadPosition();
        }

        // The distance is measured after the pad moves, so RestrictPosition and SetPadPosition act
        // on the previous frame's value.
        DistToBase = Vector2.Distance(FirePadBase.rectTransform.anchoredPosition, Input.mousePosition);

        FirePadBase.enabled = Shooting;
        FirePad.enabled = Shooting;
    }

    /// <summary>
    /// Records the pad position while the pointer was within range and pulls the pad back to that
    /// last in-range spot otherwise.
    /// </summary>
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
        if (Input.GetButton("Fire2"))
        {
            Difference = new Vector2(Input.mousePosition.x - PressPosition.x, Input.mousePosition.y - PressPosition.y);

            if (DistToBase <= MovementRange)
            {
                FirePad.rectTransform.anchoredPosition = Input.mousePosition;
            }
            else
            {
                float NormMovement = Difference.magnitude;

                // Scales the offset from the press point to length MovementRange: with range 100
                // and offset (300, 400), magnitude 500, the pad lands at PressPosition + (60, 80).
                FirePad.rectTransform.anchoredPosition = new Vector2(MovementRange * Difference.x / NormMovement + PressPosition.x, MovementRange * Difference.y / NormMovement + PressPosition.y);
            }
        }

        // Touch uses the same clamp, and because this branch runs after the mouse branch, the
        // touch position wins when both are present.
        if (Input.touchCount > 0)
        {
            Touch T = Input.GetTouch(0);

            Difference = new Vector2(T.position.x - PressPosition.x, T.position.y - PressPosition.y);

            if (DistToBase <= MovementRange)
            {
                FirePad.rectTransform.anchoredPosition = T.position;
            }
            else
            {
                float NormMovement = Difference.magnitude;

                FirePad.rectTransform.anchoredPosition = new Vector2(MovementRange * Difference.x / NormMovement + PressPosition.x, MovementRange * Difference.y / NormMovement + PressPosition.y);
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        Shooting = true;

        FirePadBase.rectTransform.anchoredPosition = data.pressPosition;

        // SetPadPos is cleared on release, so the pad snaps only on the first down event of a
        // press.
        if (!SetPadPos)
        {
            FirePad.rectTransform.anchoredPosition = data.pressPosition;
            SetPadPos = true;
        }

        PressPosition = data.pressPosition;
    }

    public void OnPointerUp(PointerEventData data)
    {
        Shooting = false;
        SetPadPos = false;
    }
}
