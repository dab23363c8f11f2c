/*
 * Animates a UI panel between two rectangles. While open, its anchored position and size move
 * toward OpenRect each frame; otherwise they move toward StartRect. Optional fades change the
 * alpha of the listed CanvasRenderers and toggle container objects to match the state. OpenPanel,
 * ClosePanel, SetPanelState and OpenClose only change the open flag and play sounds, and Update
 * does all the movement.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(AudioSource))]
public class DynamicPanel : MonoBehaviour
{
    public RectTransform mainRect { get; set;}

    public Rect StartRect;

    public Rect OpenRect;

    public float moveSpeed { get { return MoveSpeed; } }

    public float smoothAlpha { get { return SmoothAlpha; } }

    [Space(5)]
    [SerializeField]
    private bool HideGraphicClose;

    [SerializeField]
    private bool ShowGraphicOpen;

    [Space(5)]
    [SerializeField]
    private CanvasRenderer[] PanelRenderers;

    [SerializeField]
    private GameObject[] PanelContainers;

    [Space(10)]
    [SerializeField]
    private float MoveSpeed = 30f;


    [SerializeField]
    private float SmoothAlpha = 0.01f;

    [SerializeField]
    [Space(10)]
    private AudioClip OpenSound;

    [SerializeField]
    private AudioClip CloseSound;


    [System.NonSerialized]
    private bool isOpen;

    public bool IsOpen { get { return isOpen; } }

    private AudioSource Audio;

    private bool SetSound;
    private bool SetOpen;

    private Vector2 Pos;
    private Vector2 Size;

    private Vector2 StartPos;
    private Vector2 StartSize;

    void Start()
    {
        mainRect = GetComponent<RectTransform>();
        Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Targets are re-read from the public rects every frame, so WordMission's rewrites of
        // StartRect and OpenRect take effect while the panel moves.
        Pos = new Vector2(OpenRect.x, OpenRect.y);
        Size = new Vector2(OpenRect.width,OpenRect.height);

        StartPos = new Vector2(StartRect.x, StartRect.y);
        StartSize = new Vector2(StartRect.width, StartRect.height);

        if (isOpen)
        {
            // The step is MoveSpeed * deltaTime * 75 units. At the default 30 and 60 fps that is
            // 30 * (1/60) * 75 = 37.5 units per frame, and the per-second speed stays the same at
            // other frame rates.
            mainRect.anchoredPosition = Vector2.MoveTowards(mainRect.anchoredPosition,Pos,MoveSpeed * Time.deltaTime * 75);
            mainRect.sizeDelta = Vector2.MoveTowards(mainRect.sizeDelta,Size,MoveSpeed * Time.deltaTime * 75);

            if (ShowGraphicOpen)
            {
                SetImages(1f, SmoothAlpha, true);
            }
        }
        else
        {
            mainRect.anchoredPosition = Vector2.MoveTowards(mainRect.anchoredPosition, StartPos, MoveSpeed * Time.deltaTime * 75);
            mainRect.sizeDelta = Vector2.MoveTowards(mainRect.sizeDelta, StartSize, MoveSpeed * Time.deltaTime * 75); 

            if (HideGraphicClose)
            {
                SetImages(0f, SmoothAlpha, false);
            }
        }
    }

    void SetImages(float targetAlpha, float Speed,bool State)
    {
        foreach (CanvasRenderer item in PanelRenderers)
        {
            // Only alpha changes and RGB is kept. SmoothAlpha 0.01 gives about 0.0125 per frame at
            // 60 fps, so a full fade from 0 to 1 takes about 80 frames.
            item.SetColor(new Color(item.GetColor().r, item.GetColor().g, item.GetColor().b, Mathf.MoveTowards(item.GetColor().a,targetAlpha,Speed * Time.deltaTime * 75)));
        }

        // PanelContainers may be null here, but PanelRenderers is iterated directly, so it must be
        // assigned whenever either fade flag is set.
        if (PanelContainers != null)
        {
            foreach (GameObject item in PanelContainers)
            {
                if (item != null)
                {
                    item.SetActive(State);
                }
            }
        }
    }

    public void OpenPanel()
    {
        isOpen = true;

        // SetSound stays true after an open, so repeated OpenPanel calls play the open sound once
        // until ClosePanel clears the flag.
        if (!SetSound)
        {
            if (OpenSound)
            {
                Audio.PlayOneShot(OpenSound);
            }
            SetSound = true;
        }

    }

    public void ClosePanel()
    {
        isOpen = false;

        if (SetSound)
        {
            if (CloseSound)
            {
                Audio.PlayOneShot(CloseSound);
            }
            SetSound = false;
        }
    }

    /// <summary>
    /// Toggles the state without touching SetSound and plays CloseSound in both directions.
    /// </summary>
    public void OpenClose()
    {
        isOpen = !isOpen;

        if (CloseSound)
        {
            Audio.PlayOneShot(CloseSound);
        }
    }

    public void SetPanelState(bool state)
    {
        if (state)
        {
            OpenPanel();
        }
        else
        {
            ClosePanel();
        }
    }
}
