using UnityEngine;

/// <summary>
/// Keeps the AudioListener enabled only while the camera on the same object is enabled.
/// </summary>
[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(AudioListener))]
public class CameraListenerDependence : MonoBehaviour
{
    private Camera MainCamera;
    private AudioListener MainListener;

    // Use this for initialization
    void Start()
    {
        MainCamera = GetComponent<Camera>();
        MainListener = GetComponent<AudioListener>();
    }

    // Update is called once per frame
    void Update()
    {
        MainListener.enabled = MainCamera.enabled;
    }
}
