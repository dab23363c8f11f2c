/*
 * Shows an Image's fill amount in a Text, refreshed every physics step, either as a whole
 * percentage or as the raw fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillAmountPorcent : MonoBehaviour
{
    [SerializeField]
    private Image ImageTarget;

    [Space(10)]
    [SerializeField]
    private Text TextFillAmount;
    [SerializeField]
    private bool ShowInPorcent = true;

    // Use this for initialization
    void Start ()
    {
        ShowText();
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        ShowText();
    }

    void ShowText ()
    {
        if (ShowInPorcent)
        {
            // The cast truncates rather than rounds: a fill of 0.756 shows 75%.
            TextFillAmount.text = string.Format("{0}%", (int)(ImageTarget.fillAmount * 100));
        }
        else
        {
            TextFillAmount.text = ImageTarget.fillAmount.ToString();
        }
    }
}
