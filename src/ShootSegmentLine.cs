/*
 * Fades the alpha of a LineRenderer's material color toward ShootingAlpha while the assigned
 * ChangeOfWeapons reports its active weapon shooting, and back toward StartAlpha otherwise. Start
 * records the material color and zeroes its alpha, so the line begins invisible; Update keeps
 * those RGB values and moves only alpha.
 */
using UnityEngine;

public class ShootSegmentLine : MonoBehaviour
{
    [SerializeField]
    private LineRenderer Renderer;
    [SerializeField]
    private ChangeOfWeapons ChangeW;
    [SerializeField]
    private float StartAlpha;
    private Color matColor;
    private Color TargetColor;

    [SerializeField]
    private string MatColorAccess = "_Color";
    [SerializeField]
    private float SmoothSpeed = 0.05f;
    [SerializeField]
    private float ShootingAlpha = 1;

    public LineRenderer lineRenderer { get { return Renderer; } }
    public float smoothSpeed { get { return SmoothSpeed; } }

    public float startAlpha { get { return StartAlpha; } }

    public float shootingAlpha { get { return ShootingAlpha; } }

    // Start is called before the first frame update
    void Start()
    {
        SetStartValues();

        Renderer.material.SetColor("_Color", new Color(0,0,0,0));
    }

    // Update is called once per frame
    void Update()
    {
        if (ChangeW != null)
        {
            if (ChangeW.activeWeapon.isShooting)
            {
                // MoveTowards steps at most SmoothSpeed × deltaTime × 75 per frame, so with 0.05
                // at 60 fps that is 0.0625 and a fade from 0 to 1 takes 16 frames at any frame
                // rate.
                Renderer.material.SetColor(MatColorAccess, new Color(matColor.r, matColor.g, matColor.b, Mathf.MoveTowards(Renderer.material.GetColor(MatColorAccess).a, ShootingAlpha, SmoothSpeed * Time.deltaTime * 75)));
            }
            else
            {
                Renderer.material.SetColor(MatColorAccess, new Color(matColor.r, matColor.g, matColor.b, Mathf.MoveTowards(Renderer.material.GetColor(MatColorAccess).a, StartAlpha, SmoothSpeed * Time.deltaTime * 75)));
            }
        }
    }

    private void SetStartValues()
    {
        Color startColor = Renderer.material.GetColor(MatColorAccess);

        matColor = startColor;

        Renderer.material.SetColor(MatColorAccess, new Color(startColor.r, startColor.g, startColor.b, 0));
    }
}
