/*
 * Plays the level intro. The fade image and intro text start fully opaque, and the game is flagged
 * as paused for TimeToStart seconds. Then both fade toward TargetAlpha while play resumes and
 * isEnded becomes true. Awake stores the instance for the static sIntroGame accessor.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class SmoothIntroGame : MonoBehaviour 
{
    static SmoothIntroGame SIntroGame;
    GameManagerIsometric GMI;

    AudioSource Audio;
    public AudioClip introSound;
    public float TimeToStart = 2;

    [Space(10)]
    [Header("UI")]
    public Image FadeImage;
    public float FadeSpeed = 0.02f, TargetAlpha;
    float StartAlpha = 1;

    [Space(10)]
    public Text TextIntro;
    public string message;

    bool fadeAction;
    float targetFade;

    bool IsEnded;


    public static SmoothIntroGame sIntroGame
    {
        get
        {
            return SIntroGame;
        }
    }

    public bool isEnded
    {
        get
        {
            return IsEnded;
        }
    }

    void Awake() 
    {
        SIntroGame = this;    
    }

	void Start () 
	{
        Audio = GetComponent<AudioSource>();
        GMI = GameManagerIsometric.GManagerI;
        FadeImage.color = new Color(FadeImage.color.r, FadeImage.color.g, FadeImage.color.b, StartAlpha);
        TextIntro.color = new Color(TextIntro.color.r, TextIntro.color.g, TextIntro.color.b, StartAlpha);
        if(introSound)
        {
            Audio.PlayOneShot(introSound);
        }
        StartCoroutine(SetIntro());
    }
	
	void Update () 
	{
        // The text is overwritten with message every frame, so changes to message show at once.
        TextIntro.text = message;
		if(fadeAction == true)
        {
            if(Mathf.Approximately(FadeImage.color.a, targetFade) == false)
            {
                FadeImage.color = new Color(FadeImage.color.r, FadeImage.color.g, FadeImage.color.b, ChangeValues(FadeImage.color.a, targetFade, FadeSpeed));
                TextIntro.color = new Color(TextIntro.color.r, TextIntro.color.g, TextIntro.color.b, ChangeValues(TextIntro.color.a, targetFade, FadeSpeed));
            }else
            {
                fadeAction = true;
            }
        }
    }

    float ChangeValues (float a, float b, float speed)
    {
        // The step scales with frame time: FadeSpeed 0.02 at 60 fps moves about 0.025 per frame,
        // so fading from 1 to 0 takes about 40 frames.
        return Mathf.MoveTowards(a, b, speed * Time.deltaTime * 75);
    }

    void SetFade (float target)
    {
        fadeAction = true;
        targetFade = target;
    }

    IEnumerator SetIntro ()
    {
        // GamePause is raised before the wait, so PauseObject and NoticePanel treat the intro as a
        // pause.
        GMI.GamePause = true;
        TextIntro.text = message;
        yield return new WaitForSeconds(TimeToStart);
        SetFade(TargetAlpha);
        GMI.GamePause = false;
        IsEnded = true;
    }
}
