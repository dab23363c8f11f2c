using UnityEngine;

/// <summary>
/// Connects the options dropdowns to the scene graphics settings.
/// </summary>
public class SetGraphics : MonoBehaviour
{
    public SceneGraphicsSettings SGS;

    public CustomDropDown DropShadow;
    public CustomDropDown DropTexture;

    // Awake, so the handlers are in place when the dropdowns raise their saved index from Start.
    void Awake()
    {
        // Each index is passed straight to SetTextureQuality or SetShadows.
        DropTexture.OnValueChange += TextureChanged;
        DropShadow.OnValueChange += ShadowChanged;
    }
    
    void Update()
    {
        
    }

    void TextureChanged(int index)
    {
        SGS.SetTextureQuality(index);
    }

    void ShadowChanged(int index)
    {
        SGS.SetShadows(index);
    }
}
