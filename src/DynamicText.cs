/*
 * Floating text that fades in once shown and fades out again after Duration seconds. It also
 * scales its font to the screen against ReferenceResolution and shrinks its rect a little each
 * frame. Its owner fills Text, Duration and color and then calls Show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DynamicText : MonoBehaviour {

    public Text Text;
    public Rigidbody2D rigidbody;
    public bool ScaleByResolution;
    public Vector2 Difference;

    [Space(5)]
    public float ScaleDecrementValue = 0.02F;
    public Vector2 ReferenceResolution = new Vector2(1024, 600);

    [System.NonSerialized]
    public float Duration;
    [System.NonSerialized]
    public Color color;

    bool Shown;

    Vector2 StartSizeDelta;
    float StartFontSize;
	// Use this for initialization
	void Start () {
        SetDifference();
        StartSizeDelta = Text.rectTransform.sizeDelta;
        // Read in Start, which runs before the first Update, so scaling always starts from the
        // prefab's own font size.
        StartFontSize = Text.fontSize;
	}
	
	// Update is called once per frame
	void Update () {
        SetDifference();

        // Example: a 2048x1200 screen with the 1024x600 reference gives Difference (2,2), so a
        // starting size of 14 becomes 28.
        Text.fontSize =(int)(StartFontSize * Difference.y);

        if (Shown)
        {
            // Restarted by name every frame while shown, so many WaitToOff copies can run; the
            // first to finish clears Shown.
            StartCoroutine("WaitToOff");
            Text.color = Utilities.SetAlphaColor(Text.color, 1, 0.01f);
        }
        else
        {
            StopCoroutine("WaitToOff");
            Text.color = Utilities.SetAlphaColor(Text.color, 0, 0.01f);
        }

        // The shrink happens per frame and is not scaled by Time.deltaTime, so its speed follows
        // the frame rate.
        Text.rectTransform.sizeDelta = new Vector2(Text.rectTransform.sizeDelta.x - ScaleDecrementValue,Text.rectTransform.sizeDelta.y - ScaleDecrementValue);
	}

    void SetDifference()
    {
        Difference = new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);
    }

    public void Show()
    {
        Shown = true;
    }

    IEnumerator WaitToOff()
    {
        yield return new WaitForSeconds(Duration);       
        Shown = false;
    }
}
