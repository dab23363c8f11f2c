/*
 * Spawns a floating text popup from textPrefab under Parent, reached through the static AGAction.
 * The overloads add an optional sprite, font size or returned object. Every overload instantiates
 * the prefab, sends it a SetDuration message, places it by anchoredPosition and calls Show in Left
 * mode with the same fixed 2f argument.
 */
using UnityEngine;

public class AdvancedGameAction : MonoBehaviour 
{

    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last, and callers need that Awake to
    /// have run first.
    /// </summary>
    public static AdvancedGameAction AGAction;

    public RectTransform Parent;

    public ShowUI textPrefab;

    private bool SetAction;

	// Use this for initialization
	void Start () {
	
	}

    void Awake()
    {
        AGAction = this;
    }

	// Update is called once per frame
	void Update () {
	    
	}

    public void SetAdvancedAction(Vector2 ScreenPos, string Message, float duration, Color color)
    {
        ShowUI text = Instantiate<ShowUI>(textPrefab, ScreenPos, Quaternion.identity, Parent);
        // DontRequireReceiver means a prefab without a SetDuration method raises no error and
        // simply ignores the duration.
        text.SendMessage("SetDuration", duration, SendMessageOptions.DontRequireReceiver);
        // Instantiate treats ScreenPos as a world position, so this line places the popup again in
        // Parent's rect space.
        text.transform.anchoredPosition = ScreenPos;
        text.Show(null , Message, ShowUI.ShowMode.Left, true, 2f, color);
    }

    /// <summary>
    /// Same steps as the first overload, but the string comes first so the signature stays
    /// distinct, and the spawned object is returned to the caller.
    /// </summary>
    public GameObject SetAdvancedAction(string Message, Vector2 ScreenPos, float Duration, Color Color)
    {
        ShowUI text = Instantiate<ShowUI>(textPrefab, ScreenPos, Quaternion.identity, Parent);
        text.SendMessage("SetDuration", Duration, SendMessageOptions.DontRequireReceiver);
        text.transform.anchoredPosition = ScreenPos;
        text.Show(null, Message, ShowUI.ShowMode.Left, true, 2f, Color);
        return text.gameObject;
    }

    public void SetAdvancedAction(Vector2 ScreenPos, string Message, float duration, Color color, int size)
    {
        ShowUI text = Instantiate<ShowUI>(textPrefab, ScreenPos, Quaternion.identity, Parent);
        text.SendMessage("SetDuration", duration, SendMessageOptions.DontRequireReceiver);
        text.transform.anchoredPosition = ScreenPos;
        text.Show(null, Message, ShowUI.ShowMode.Left, true, 2f, color);

        // Applied after Show, so the explicit color and font size override whatever Show set.
        text.text.color = color;
        text.text.fontSize = size;
    }

    public void SetAdvancedAction(Vector2 ScreenPos, string Message, float duration, Color color, int size, Sprite sprite)
    {
        ShowUI text = Instantiate<ShowUI>(textPrefab, ScreenPos, Quaternion.identity, Parent);
        text.SendMessage("SetDuration", duration, SendMessageOptions.DontRequireReceiver);
        text.transform.anchoredPosition = ScreenPos;
        text.Show(sprite, Message, ShowUI.ShowMode.Left, true, 2f, color);

        text.text.color = color;
        text.text.fontSize = size;
    }

    public void SetAdvancedAction(Vector2 ScreenPos, string Message, float duration, Color color, Sprite sprite)
    {
        ShowUI text = Instantiate<ShowUI>(textPrefab, ScreenPos, Quaternion.identity, Parent);
        text.SendMessage("SetDuration", duration, SendMessageOptions.DontRequireReceiver);
        text.transform.anchoredPosition = ScreenPos;
        text.Show(sprite, Message, ShowUI.ShowMode.Left, true, 2f, color);
    }

}
