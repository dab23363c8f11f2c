/*
 * Saves a high-resolution PNG of this object's camera on request. TakeHitResShot only sets a flag.
 * The next LateUpdate renders the camera into an offscreen ResWidth by ResHeight texture, reads
 * the pixels back and writes them as a timestamped file.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour
{
    public string Folder = string.Empty;
    public int ResolutionFactor = 1;
    public int FrameRate = 25;
    public int ResWidth = 2550;
    public int ResHeight = 3300;

    private bool takeHiResShot;

    public static string ScreenShotName(int Width, int Height)
    {
        // A 2550 by 3300 shot gives a name like screen_2550_3300_ plus the timestamp and .png; two
        // shots in the same second get the same name.
        return string.Format("{0}/screenshots/screen_{1}_{2}_{3}.png",
                             Application.dataPath,
                             Width, Height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHitResShot()
    {
        takeHiResShot = true;
    }

    // Renders this camera at ResWidth x ResHeight and saves it as a PNG once a shot was asked for.
    void LateUpdate()
    {
        if (takeHiResShot)
        {
            Camera cam = GetComponent<Camera>();
            RenderTexture rt = new RenderTexture(ResWidth, ResHeight, 24);
            cam.targetTexture = rt;
            Texture2D screenShot = new Texture2D(ResWidth, ResHeight, TextureFormat.RGB24, false);
            cam.Render();
            // ReadPixels reads from the active render texture, so rt must be active here. Clearing
            // targetTexture and active afterwards sends the camera back to the screen.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, ResWidth, ResHeight), 0, 0);
            cam.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);

            string fileName = ScreenShotName(ResWidth, ResHeight);
            // The screenshots folder is created if missing, since WriteAllBytes cannot create
            // directories.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
            System.IO.File.WriteAllBytes(fileName, screenShot.EncodeToPNG());
            takeHiResShot = false;
        }
    }
}
