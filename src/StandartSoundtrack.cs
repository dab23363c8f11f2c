/*
 * Plays the Clips on this object's AudioSource. Start plays the clip with the lowest Order and
 * sets startEnd when it ends. From then on, Update changes clip whenever Time.time passes
 * NextPlay, either by array position wrapping to 0 or by a random index that avoids excludedIndex.
 * With ChangeFade, the change runs in a coroutine that switches the clip and then dips the volume
 * to FadeVolume and back, while SetCoroutine blocks a second start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class StandartSoundtrack : MonoBehaviour
{
    /// <summary>
    /// Order only selects the first clip; later sequential play follows array position.
    /// </summary>
    [Serializable] public class Clip
{
    [SerializeField] private int Order;
    [SerializeField] private AudioClip Sound;


    public int order { get { return Order; } }
    public AudioClip clip { get { return Sound; } }

}

[SerializeField] private Clip[] Clips;



    [Space(10)]
    [SerializeField] private bool RandomOrder;

    /// <summary>
    /// Indices never picked in random mode, unless it covers every clip index.
    /// </summary>
    [SerializeField] int[] excludedIndex = new int[1];

    private AudioSource Audio;
    /// <summary>
    /// Starts at 0, so the first Update after startEnd changes the clip at once.
    /// </summary>
    private float NextPlay;
    private float CurrentLength;
    private int startIndex;
    private bool startEnd;
    private List<int> executedClips = new List<int>();

    [Space(5)]
    [SerializeField] private bool ChangeFade = true;
    [SerializeField] private float FadeSmooth = 0.2f;
    [SerializeField][Range(0.1f, 0.99f)] private float FadeVolume = 0.2f;

    private bool SetCoroutine;

	// Use this for initialization
	void Start ()
    {
		Audio = GetComponent<AudioSource>();
        ExecuteStartSound();
    }

    void ExecuteStartSound()
    {
        List<int> values = new List<int>();

       for (int i = 0; i < Clips.Length; i++)
        {
            values.Add(Clips[i].order);
        }

        // Start clip is chosen by its Order value; startIndex is then set to that clip's array
        // index for sequential play.
        startIndex = Utilities.Min(values.ToArray());

        AudioClip startClip = new AudioClip();

        foreach (Clip Audio in Clips)
        {
            if (Audio.order == startIndex)
            {
                startClip = Audio.clip;
            }
        }

        // Both the loop and FindLastIndex keep the last match. With orders [2,0,0], the start clip
        // is Clips[2] and startIndex becomes 2.
        startIndex = Array.FindLastIndex(Clips, c => c.order == startIndex);

        this.Audio.clip = startClip;
        this.Audio.Play();
        CurrentLength = startClip.length;
        executedClips.Add(startIndex);
        StartCoroutine(WaitToEnd(startClip.length));   
    }

    IEnumerator WaitToEnd(float duration)
    {
        yield return new WaitForSeconds(duration);
        startEnd = true;
    }

	// Update is called once per frame
	void Update ()
    {
        if (startEnd)
        {
            if (Time.time > NextPlay)
            {
                if (ChangeFade)
                {
                    if (!SetCoroutine)
                    {
                        StartCoroutine(ChangeSoundC());
                        SetCoroutine = true;
                    }
                }
                else
                {
                    ChangeSound();
                }
            }
        }
	}

   

    IEnumerator ChangeSoundC()
    {      
        ChangeSound();
        yield return StartCoroutine(StartFade());
        SetCoroutine = false;
    }

    void ChangeSound()
    {
        if (RandomOrder)
        {
            // The integer Range excludes its upper bound, so index stays within 0..Clips.Length-1.
            int index = UnityEngine.Random.Range(0, Clips.Length);
            // With every clip index excluded, the first draw plays.
            bool anyAllowed = Enumerable.Range(0, Clips.Length).Any(i => System.Array.IndexOf(excludedIndex, i) == -1);
            while (anyAllowed && System.Array.IndexOf(excludedIndex, index) != -1)
            {
                index = UnityEngine.Random.Range(0, Clips.Length);
            }

            Audio.clip = Clips[index].clip;
            CurrentLength = Clips[index].clip.length;
            // The next change is scheduled for when this clip ends.
            NextPlay = Time.time + CurrentLength;            
        }
        else
        {

            // With 3 clips and startIndex 2, it wraps to 0.
            if (startIndex + 1 < Clips.Length)
            {
                startIndex++;
            }
            else
            {
                startIndex = 0;
            }

            Audio.clip = Clips[startIndex].clip;
            CurrentLength = Clips[startIndex].clip.length;
            NextPlay = Time.time + CurrentLength;
        }

        Audio.Play();
    }

    IEnumerator StartFade()
    {
        float startVolume = Audio.volume;

        // The volume moves in 0.1 s steps of FadeSmooth·deltaTime·75, about 0.25 at 0.2 and 60
        // fps. MoveTowards lands exactly on the target, so the loop ends.
        while (!Mathf.Approximately(Audio.volume, FadeVolume))
        {
            yield return new WaitForSeconds(0.1f);
            Audio.volume = Mathf.MoveTowards(Audio.volume, FadeVolume, FadeSmooth * Time.deltaTime * 75);
        }

        yield return new WaitForSeconds(0.1f);

        while (!Mathf.Approximately(Audio.volume, startVolume))
        {
            yield return new WaitForSeconds(0.1f);
            Audio.volume = Mathf.MoveTowards(Audio.volume, startVolume, FadeSmooth * Time.deltaTime * 75);
        }
    }

}
