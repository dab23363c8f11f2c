/*
 * Fades TextMesh labels so that only the one at TargetDynamicCamera.Index is shown. Each frame its
 * alpha steps toward 1 and every other label steps toward 0, keeping RGB.
 */
using UnityEngine;

public class PresentPerDynamicIndex : MonoBehaviour
{
    public DynamicCamera TargetDynamicCamera;
    public TextMesh[] PresentsPerIndex;
    /// <summary>
    /// This is the alpha step per frame: 0.05 × 0.02 s × 75 = 0.075, so a full fade takes about 14
    /// frames.
    /// </summary>
    public float ColorSpeed = 0.05f;

    private void Start()
    {
    
    }

    private void Update()
    {
        // Null entries are skipped. An Index outside the array makes every label fade out.
        for(int x = 0; x < PresentsPerIndex.Length; x++)
        {
            // Present
            if (x == TargetDynamicCamera.Index)
            {
                // Null Check
                if (PresentsPerIndex[x])
                {
                    // Change Color
                    PresentsPerIndex[x].color = new Color(PresentsPerIndex[x].color.r, PresentsPerIndex[x].color.g, PresentsPerIndex[x].color.b,
                        Mathf.MoveTowards(PresentsPerIndex[x].color.a, 1, ColorSpeed * Time.deltaTime * 75f));
                }
            }
            
            // Non-Present
            else
            { 
                // Null Check
                if (PresentsPerIndex[x])
                {
                    //Change Color
                    PresentsPerIndex[x].color = new Color(PresentsPerIndex[x].color.r, PresentsPerIndex[x].color.g, PresentsPerIndex[x].color.b,
                        Mathf.MoveTowards(PresentsPerIndex[x].color.a, 0, ColorSpeed * Time.deltaTime * 75f));
                }    
            }
        }   
    }
}
