/*
 * Switches the screen to full-screen mode. Awake first picks the resolutions entry at index
 * HighQualityScreen when the list has more entries than that index. Both Awake and Start then set
 * 1280×800, which is the final result.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaximunResolution : MonoBehaviour
{
    public Vector2 TargetResolution = new Vector2(1024, 600);
    [Space(10)]
    public Text TextResolutionsCount;

    public int HighQualityScreen = 4;

    void Awake()
    {
        if (Screen.resolutions.Length > HighQualityScreen)
        {
            Screen.SetResolution(Screen.resolutions[HighQualityScreen].width, Screen.resolutions[HighQualityScreen].height, true);
        }

        Screen.SetResolution(1280, 800, true);
    }


    void Start()
    {
        Screen.SetResolution(1280, 800, true);
    }
    
    void Update()
    {

    }
}
