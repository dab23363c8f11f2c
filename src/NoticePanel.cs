/*
 * A screen-space marker that follows a world target. SetParameters, called right after
 * instantiation, supplies target, offset and fade timing and starts the fade coroutine. Each
 * Update re-projects the target through the main camera, can scale size and offset by screen size
 * against ReferenceResolution, and hides the images during a pause. The panel destroys itself when
 * the fade ends, when the target's ObjectID health reaches zero, or on Pause.ExitSceneEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NoticePanel : MonoBehaviour 
{
    GameManagerIsometric GMI;

    GameObject currentGameObject;
    [Space(10)]
    public Image[] Renderers;
    public bool OffsetByResolution;
    public Image ImageNotice;

    Vector2 offset = new Vector2(0, 100);
    public Vector2 ReferenceResolution = new Vector2(1024, 600);
    Transform target;
    Camera camera;
    Vector2 Difference;
    Vector2 StartSizeDelta;

    /// <summary>
    /// Defaults to 100, so a target without an ObjectID never triggers the health-based destroy.
    /// </summary>
    int TargetHealth = 100;
    ObjectID TargetObjectID;

	void Start () 
	{
        Pause.ExitSceneEvent += ExitScene;
        currentGameObject = gameObject;
        GMI = GameManagerIsometric.GManagerI;
        camera = Camera.main;
        // This runs after SetParameters, because Start comes before the first frame; Difference is
        // still zero here, so a resolution-scaled offset starts at zero.
        SetInPosition();
        StartSizeDelta = ImageNotice.rectTransform.sizeDelta;
    }

    void Update()
    {
        SetInPosition();
        // The ratio of current screen to reference: 2048x1200 against 1024x600 gives (2, 2),
        // doubling a 50x50 size to 100x100; SetInPosition above used the previous frame's ratio.
        Difference = new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);
        if (OffsetByResolution)
        {
            ImageNotice.rectTransform.sizeDelta = new Vector2(StartSizeDelta.x * Difference.x, StartSizeDelta.y * Difference.y);
        }
        if (target)
        {
            if (!TargetObjectID)
            {
                TargetObjectID = target.GetComponent<ObjectID>();
            }else
            {
                TargetHealth = TargetObjectID.Health;
            }
        }

        if(TargetHealth <= 0)
        {
            Destroy(gameObject);
        }

        if (GMI.GamePause)
        {
            SetRenderers(false);
        }else
        {
            SetRenderers(true);
        }
    }

    void SetRenderers(bool state)
    {
        for(int A = 0; A < Renderers.Length; A++) 
        {
            if(state)
            {
                Renderers[A].color = new Color(Renderers[A].color.r, Renderers[A].color.g, Renderers[A].color.b, 1);
            }else
            {
                Renderers[A].color = new Color(Renderers[A].color.r, Renderers[A].color.g, Renderers[A].color.b, 0);
            }
        }
    }

    void SetInPosition()
    {
        if(target)
        {
            if (!OffsetByResolution)
            {
                ImageNotice.rectTransform.anchoredPosition = camera.WorldToScreenPoint(target.position) + (Vector3)offset;
            }
            else
            {
                ImageNotice.rectTransform.anchoredPosition = camera.WorldToScreenPoint(target.position) + new Vector3(offset.x * Difference.x, offset.y * Difference.y, 0);
            }
        }
    }

    public void SetParameters (Transform target, float StartAlpha, Vector2 offset, float duration, float smoothSpeed, Transform parent)
    {
        transform.parent = parent;
        ImageNotice.canvasRenderer.SetAlpha(StartAlpha);
        this.target = target;
        this.offset = offset;
        StartCoroutine(WaitToOff(duration, smoothSpeed));
    }

    IEnumerator WaitToOff (float duration, float smoothSpeed)
    {
        yield return new WaitForSeconds(duration);
        // The alpha steps down by smoothSpeed every 0.1 s: from 0.6 at 0.02 that is 30 steps,
        // about 3 s after the delay. MoveTowards lands exactly on 0, which ends the loop.
        while(Mathf.Approximately(ImageNotice.canvasRenderer.GetAlpha(), 0) == false)
        {
            yield return new WaitForSeconds(0.1f);
            ImageNotice.canvasRenderer.SetAlpha(Mathf.MoveTowards(ImageNotice.canvasRenderer.GetAlpha(), 0, smoothSpeed));
        }
        DestroyImmediate(gameObject);
    }

    void OnDestroy()
    {
        Pause.ExitSceneEvent -= ExitScene;
    }

    void ExitScene(object sender, System.EventArgs arg)
    {
        Destroy(this.gameObject);
    }
}
