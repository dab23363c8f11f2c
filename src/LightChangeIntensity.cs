/*
 * Sets the light's intensity each frame to IntensityCurve evaluated at Time.time × TimeScale; for
 * example, TimeScale 0.5 at 10 s samples the curve at 5.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightChangeIntensity : MonoBehaviour
{
    Light light;
    
    public AnimationCurve IntensityCurve;
    
    public float TimeScale = 1;
    
    void Start()
    {
        light = GetComponent<Light>();
    }

    void Update()
    {
        light.intensity = IntensityCurve.Evaluate(Time.time * TimeScale);
    }
}
