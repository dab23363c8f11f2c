using UnityEngine;

public class AndroidSetResolution : MonoBehaviour
{
    public Vector2 TargetResolution = new Vector2(800,480);

    // Use this for initialization
    void Start()
    {
        // Forces full screen at the configured size once, at start.
        Screen.SetResolution((int)TargetResolution.x, (int)TargetResolution.y, true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
