using UnityEngine;

/// <summary>
/// Connects the options dropdowns to the scene graphics settings.
/// </summary>
public class SetGraphics : MonoBehaviour
{
    public SceneGraphicsSettings SGS;

    public CustomDropDown DropShadow;
    public CustomDropDown DropTexture;

    void Start()
    {
        // Only the texture dropdown gets a handler here; its index is passed straight to
        // SetTextureQuality.
        DropTexture.OnValueChange += TextureChanged;
    }
    
    void Update()
    {
        
    }

    void TextureChanged(int index)
    {
        SGS.SetTextureQuality(index);
    }
}
