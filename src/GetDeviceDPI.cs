/*
 * Logs the screen dpi and copies the device's supported resolutions into DeviceResolutions.
 * Outside test mode it then switches to full screen at a resolution picked from that list by the
 * quality setting. Later entries count as higher quality, so each lower setting steps one entry
 * further back from the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetDeviceDPI : MonoBehaviour {

    public LogMode logMode = LogMode.Message;
    public ResolutionQuality DeviceResolution = ResolutionQuality.Good;
    [Space(5)]
    public List<Vector2> DeviceResolutions = new List<Vector2>();

    [Space(5)]
    [SerializeField]
    private bool TestMode;

    Resolution lastResolution;
    [SerializeField]
    private Text TextScreenLog;

    // Use this for initialization
    void Start()
    {
        UpdateDpi();
        GetDeviceResolutions();
        // In test mode the resolution is left unchanged, and the found list is written to
        // TextScreenLog instead.
        if (!TestMode)
        {
            SetDeviceResolution();
        }
    }

    private void SetDeviceResolution()
    {
        if(DeviceResolution == ResolutionQuality.Maximun)
        {
            // Maximun takes the last entry without clamping, so it needs a non-empty list.
            int i = DeviceResolutions.ToArray().Length - 1;
            Screen.SetResolution((int)DeviceResolutions[i].x, (int)DeviceResolutions[i].y, true);
        } else if (DeviceResolution == ResolutionQuality.Good)
        {
            // Lower settings clamp at the first entry: with three resolutions, Good picks index 1
            // while Low and VeryLow both pick index 0.
            int i = Mathf.Max(0, DeviceResolutions.ToArray().Length - 2);
            Screen.SetResolution((int)DeviceResolutions[i].x, (int)DeviceResolutions[i].y, true);
        } else if (DeviceResolution == ResolutionQuality.Medium)
        {
            int i = Mathf.Max(0, DeviceResolutions.ToArray().Length - 3);
            Screen.SetResolution((int)DeviceResolutions[i].x, (int)DeviceResolutions[i].y, true);
        } else if (DeviceResolution == ResolutionQuality.Low)
        {
            int i = Mathf.Max(0, DeviceResolutions.ToArray().Length - 4);
            Screen.SetResolution((int)DeviceResolutions[i].x, (int)DeviceResolutions[i].y, true);
        }else if(DeviceResolution == ResolutionQuality.VeryLow)
        {
            int i = Mathf.Max(0, DeviceResolutions.ToArray().Length - 5);
            Screen.SetResolution((int)DeviceResolutions[i].x, (int)DeviceResolutions[i].y, true);
        }
    }

    void UpdateDpi()
    {
        if (logMode == LogMode.Message) { Debug.Log(string.Format("The current screen dpi is {0}", Screen.dpi)); }
        else if (logMode == LogMode.Warning) { Debug.LogWarning(string.Format("The current screen dpi is {0}", Screen.dpi)); }
    }

    void GetDeviceResolutions()
    {
        Resolution[] Resolutions = Screen.resolutions;
        // j numbers the logged entries from 1, starting with the second kept resolution, because
        // the first is added without logging.
        int j = 1;
        for (int i = 0; i < Resolutions.Length; i++)
        {
            if(i == 0)
            {
                DeviceResolutions.Add(new Vector2(Resolutions[i].width, Resolutions[i].height));
                lastResolution = Resolutions[0];
            }
            else if (!Resolutions[i].Equals(lastResolution))
            {
                // An entry is added only when it differs from the last kept one, so a repeat that
                // isn't adjacent is added again.
                DeviceResolutions.Add(new Vector2(Resolutions[i].width, Resolutions[i].height));
                if (TestMode) { TextScreenLog.text += string.Format("Resolition {0} ({1}, {2})  ", j, Resolutions[i].width, Resolutions[i].height) + "\n"; }
                lastResolution = Resolutions[i];
                j++;
            }
        }
    }

}
