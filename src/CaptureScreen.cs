using UnityEngine;

public class CaptureScreen : MonoBehaviour
{
    public string Folder = string.Empty;
    public int ResolutionFactor = 1;
    public int FrameRate = 25;
    public int ResWidth = 2550;
    public int ResHeight = 3300;

    private bool tekHitResShot;

    /// <summary>
    /// Builds a path under the screenshots folder of Application.dataPath. Width, height and the
    /// current local time go into the file name.
    /// </summary>
    public static string ScreenShotName(int Width, int Height)
    {
        return string.Format("{0}/screenshots/screen_{1}_{2}_{3}.png",
                             Application.dataPath,
                             Width, Height,
                             System.DateTime.Now.ToString());
    }

    public void TakeHitResShot()
    {
        tekHitResShot = true;
    }
}
