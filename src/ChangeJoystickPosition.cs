/*
 * Moves an on-screen joystick to wherever a press or touch begins, feeds the pointer position into
 * the Joystick as a drag, and returns both to their start places on release. Update reads
 * GMI.MobileInput each frame and then runs either the mouse path or the touch path, chosen by
 * WorkWithMouse. Both paths share the setPosition flag, which marks a drag in progress and makes
 * sure StartDrag and ADragEnd are each called once per drag. After either path, the panel is
 * snapped back whenever ScreenLimit rejects its current anchored position.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(RectTransform))]
public class ChangeJoystickPosition : MonoBehaviour
{
    GameManagerIsometric GMI;

    public MousePositionLimit ScreenLimit;

    /// <summary>
    /// The panel's own RectTransform; its anchoredPosition is set directly from screen-pixel
    /// pointer positions.
    /// </summary>
    RectTransform rectTransform;
    /// <summary>
    /// Anchored position captured in Start; every release or rejection puts the panel back here.
    /// </summary>
    Vector2 startPosition;
    bool MobileInput;

    public Joystick joystick;
    bool setPosition;
    /// <summary>
    /// World position of the joystick captured in Start; it is restored on every release and passed
    /// to ADragEnd.
    /// </summary>
    Vector2 savedPosition;

    [Space(10)]
    public bool WorkWithMouse;
    

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        GMI = GameManagerIsometric.GManagerI;
        startPosition = rectTransform.anchoredPosition;
        // Start reads GameManagerIsometric.GManagerI, so that instance must already exist when
        // this component starts, or Update will fail on GMI.
        savedPosition = joystick.transform.position;
    }
    
    void Update()
    {
        // Copied every frame, so a change to GMI.MobileInput takes effect on the next frame.
        MobileInput = GMI.MobileInput;
        
        if (WorkWithMouse)
        {
            MouseVersion();
        }
        else
        {
            TouchVersion();
        }


        // Runs after the input path, so a press placed in a spot that CheckAllowPosition rejects
        // is undone in the same frame: the panel goes back to startPosition and the joystick to
        // savedPosition. setPosition is left untouched here.
        if (!ScreenLimit.CheckAllowPosition(rectTransform.anchoredPosition))
        {
            rectTransform.anchoredPosition = startPosition;
            joystick.transform.position = savedPosition;
            joystick.UpdatePosition(startPosition);
        }
    }


    bool SetTouch;

    /// <summary>
    /// Uses the "Fire1" button and Input.mousePosition. Press starts a drag at the pointer, hold
    /// keeps dragging, and release ends it. When IsAllowPosition is false, only the release is
    /// handled, so a drag still running is always ended. When MobileInput is off, any drag is ended
    /// and the panel is reset on every frame.
    /// </summary>
    void MouseVersion()
    {
        if (MobileInput)
        {
            if (ScreenLimit.IsAllowPosition)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    Debug.Log("Executting Mouse version");
                    // The setPosition guard keeps a second press during a drag from restarting it.
                    if (!setPosition)
                    {
                        joystick.StartDrag();
                        // The pointer's screen pixels are written as the anchored position, so the
                        // panel appears under the cursor only when its anchor and the canvas scale
                        // line up with screen pixels.
                        rectTransform.anchoredPosition = Input.mousePosition;
                        joystick.UpdatePosition(Input.mousePosition);
                        setPosition = true;
                        joystick.ArtificialDrag(Input.mousePosition);
                    }

                }
                else if (Input.GetButton("Fire1"))
                {
                    if (setPosition)
                    {
                        joystick.ArtificialDrag(Input.mousePosition);
                        SetTouch = true;
                    }
                }
                else if (Input.GetButtonUp("Fire1"))
                {
                    if (setPosition)
                    {
                        joystick.ADragEnd(savedPosition);
                        joystick.transform.position = savedPosition;
                        setPosition = false;
                    }
                    rectTransform.anchoredPosition = startPosition;
                }
            }
            else
            {
                if (Input.GetButtonUp("Fire1"))
                {
                    if (setPosition)
                    {
                        joystick.ADragEnd(savedPosition);
                        joystick.transform.position = savedPosition;
                        setPosition = false;
                    }
                    rectTransform.anchoredPosition = startPosition;
                    SetTouch = false;
                }
            }
        }
        else
        {
            if (setPosition)
            {
                joystick.ADragEnd(savedPosition);
                joystick.transform.position = savedPosition;
                setPosition = false;
            }

            rectTransform.anchoredPosition = startPosition;
            SetTouch = false;
        }

    }




    bool TouchFinded;
    int SaveIndex;

    /// <summary>
    /// Tracks one touch through its phases. Until one is chosen (TouchFinded false), the loop keeps
    /// the last touch that ScreenLimit.GetAccess accepts. After that, it reads the touch at
    /// SaveIndex, provided the index is still below touchCount. When MobileInput is off, nothing
    /// happens at all, unlike the mouse path.
    /// </summary>
    void TouchVersion()
    {
        if (MobileInput)
        {
            Touch touch = new Touch();

            if (ScreenLimit.IsAllowPosition)
            {
                if (Input.touchCount > 0)
                {
                    for (int i = 0; i < Input.touches.Length; i++)
                    {
                        if (!TouchFinded)
                        {

                            if (ScreenLimit.GetAccess(Input.GetTouch(i)))
                            {
                                touch = Input.GetTouch(i);
                            }
                        }
                        else if (SaveIndex < Input.touchCount)
                        {
                            touch = Input.GetTouch(SaveIndex);
                        }
                    }

                    if (touch.phase == TouchPhase.Began)
                    {                       

                        if (!setPosition)
                        {
                            joystick.StartDrag();
                            rectTransform.anchoredPosition = touch.position;
                            joystick.UpdatePosition(touch.position);
                            setPosition = true;
                        }

                        // SaveIndex ends up as the last accepted index, and UseTouch is called for
                        // every accepted index. With touches 0 and 2 accepted, both are passed to
                        // UseTouch and SaveIndex is 2.
                        for (int i = 0; i < Input.touches.Length; i++)
                        {
                            if (ScreenLimit.GetAccess(Input.GetTouch(i)))
                            {
                                SaveIndex = i;
                                ScreenLimit.UseTouch(SaveIndex);
                            }
                        }

                        TouchFinded = true;

                        joystick.ArtificialDrag(touch.position);

                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        if (setPosition)
                        {
                            joystick.ArtificialDrag(touch.position);
                            SetTouch = true;
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        if (setPosition)
                        {
                            joystick.ADragEnd(savedPosition);
                            joystick.transform.position = savedPosition;
                            setPosition = false;
                        }
                        rectTransform.anchoredPosition = startPosition;
                        // Clearing TouchFinded lets the next frame search again for an accepted
                        // touch, and ClearTouch releases the index that was handed to UseTouch.
                        TouchFinded = false;
                        ScreenLimit.NonTouchedState();
                        ScreenLimit.ClearTouch(SaveIndex);

                    }
                }
                else
                {
                    // With no touches left, a touch still tracked has lifted without an Ended
                    // phase being seen, so it is released here.
                    if (TouchFinded)
                    {
                        if (setPosition)
                        {
                            joystick.ADragEnd(savedPosition);
                            joystick.transform.position = savedPosition;
                            setPosition = false;
                        }
                        SetTouch = false;
                        rectTransform.anchoredPosition = startPosition;
                        
                        TouchFinded = false;
                        ScreenLimit.NonTouchedState();
                        ScreenLimit.ClearTouch(SaveIndex);
                    }
                }
            }
        }
    }
}
