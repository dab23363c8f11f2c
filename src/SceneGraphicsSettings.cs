/*
 * Applies graphics options to listed lights and camera behaviours: shadow type and resolution per
 * light, and a quality level chosen from three presets. The public entry points SetShadows and
 * SetTextureQuality each take an index from 0 to 2. SetQualitySettings instead reads the inspector
 * booleans and also switches the camera behaviours in CameraE.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class SceneGraphicsSettings : MonoBehaviour
{
    public Light[] Lights;
    public Behaviour[] CameraE;
    
    [Space(10)]
    [Header("Test vars")]
    public bool Work;
    
    [Space(5)]
    public bool NoShadow = true;
    public bool MediumShadow;
    public bool HighShadow;
    
    [Space(5)]
    public bool UseCameraEffect;
    
    [Space(5)]
    public bool LowTextures = true;
    public bool MediumTextures;
    public bool HighTexture;
    
    void Start()
    {
        

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Within each group, the first true flag wins: NoShadow before MediumShadow before HighShadow,
    /// and LowTextures before MediumTextures before HighTexture. If every flag in a group is false,
    /// that setting is left unchanged.
    /// </summary>
    void SetQualitySettings()
    {
        if (CameraE != null)
        {
            foreach (var CEffect in CameraE)
            {
                if (CEffect != null)
                {
                    CEffect.enabled = UseCameraEffect;
                }
            }
        }


        if (NoShadow)
        {
            SetLight(0);
        }
        else if (MediumShadow)
        {
            SetLight(1);
        }
        else if (HighShadow)
        {
            SetLight(2);
        }

        if (LowTextures)
        {
            QualitySettings.SetQualityLevel(3);
        }
        else if (MediumTextures)
        {
            QualitySettings.SetQualityLevel(4); 
        }
        else if (HighTexture)
        {
            QualitySettings.SetQualityLevel(5);
        }
    }

    public void SetShadows(int index)
    {
        SetLight(index);
    }

    /// <summary>
    /// Maps index 0, 1 and 2 to quality levels 3, 4 and 5; any other index changes nothing.
    /// </summary>
    public void SetTextureQuality(int index)
    {
        if (index == 0)
        {
            QualitySettings.SetQualityLevel(3);
        }
        else if (index == 1)
        {
            QualitySettings.SetQualityLevel(4);
        }
        else if (index == 2)
        {
            QualitySettings.SetQualityLevel(5);
        }
    }
    
    /// <summary>
    /// Index 0 turns shadows off. Index 1 and 2 give soft shadows at medium and high resolution.
    /// Any other index leaves the lights unchanged, and a null array or null entries are skipped.
    /// </summary>
    void SetLight(int index)
    {
        if (Lights != null)
        {
            foreach (var light in Lights)
            {
                if (light != null)
                {
                    switch (index)
                    {
                        case 0:
                            light.shadows = LightShadows.None;
                            break;

                        case 1:
                            light.shadows = LightShadows.Soft;
                            light.shadowResolution = LightShadowResolution.Medium;
                            break;

                        case 2:
                            light.shadows = LightShadows.Soft;
                            light.shadowResolution = LightShadowResolution.High;
                            break;
                    }
                }

            }
        }
    }
}
