/*
 * Keeps a RectTransform at a sprite's aspect ratio, in edit mode as well as in play. With
 * keepWidth the height is derived from the width; otherwise, with keepHeight, the width is derived
 * from the height. The check runs every frame. The sprite is targetSprite, or the sprite of this
 * object's Image once GetSpriteFromImage has found one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode]
public class KeepUIAspect : MonoBehaviour
{
    public RectTransform mainRect;

    public Sprite targetSprite;

    [Space(10)]
    public bool GetSpriteFromImage;

    [Space(5)]
    public bool keepWidth;
    public bool keepHeight;

    private Image mainImage;
    private float targetV;

    void Start()
    {
      
    }

    void Update()
    {
        if (GetSpriteFromImage)
        {
            if (!mainImage)
            {
                mainImage = GetComponent<Image>();
            }
        }

        // Once mainImage has been found, its sprite overrides targetSprite even if
        // GetSpriteFromImage is later turned off.
        if (mainImage != null)
        {
            targetSprite = mainImage.sprite;
        }

        if (mainRect)
        {
            if (targetSprite)
            {
                // keepWidth takes priority when both flags are set.
                if (keepWidth)
                {
                    // For a 200x100 sprite GetPorcent returns 50, so a width of 300 gives a height
                    // of 300 * 50 * 0.01 = 150.
                    targetV = mainRect.sizeDelta.x * GetPorcent(targetSprite.rect.width, targetSprite.rect.height,true) * 0.01f;

                    mainRect.sizeDelta = new Vector2(mainRect.sizeDelta.x, targetV);
                }
                else if (keepHeight)
                {
                    targetV = mainRect.sizeDelta.y * GetPorcent(targetSprite.rect.width, targetSprite.rect.height, false) * 0.01f;

                    mainRect.sizeDelta = new Vector2(targetV, mainRect.sizeDelta.y);
                }
            }
           
        }
    }

    /// <summary>
    /// Returns the dependent side as a percentage of the kept side: height*100/width when Mode is
    /// true, width*100/height otherwise. A zero side divides by zero and gives an infinite or NaN
    /// float.
    /// </summary>
    float GetPorcent(float width,float height, bool Mode)
    {
        float targetValue = 0;

        if (Mode)
        {
            targetValue = (height * 100) / width;
            return targetValue;
        }
        else
        {
            targetValue = (width * 100) / height;
            return targetValue;
        }
    }
}
