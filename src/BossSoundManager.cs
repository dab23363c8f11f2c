/*
 * Plays an incoming clip once each time WaveSystem enters a special wave, and an outgoing clip on
 * every BossID death. Used clips are recorded so the next pick skips them until the record resets.
 * SetSound is rearmed when the special wave ends.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BossSoundManager : MonoBehaviour
{
    [Header("Incoming Sounds")]
    public int IIndex;
    public AudioClip[] IncomingSounds;
    [Space(10)]
    [Header("Outgoing sounds")]
    public int OIndex;
    public AudioClip[] OutcomingSounds;
    private List<AudioClip> UsedIncoming = new List<AudioClip>(), UsedOutgoing = new List<AudioClip>();
    [Space(10)]
    private AudioSource Audio;
    private WaveSystem WS;
    private bool SetSound;

    void Start()
    {
        Audio = GetComponent<AudioSource>();
        WS = WaveSystem.WaveS;

        // This is a static subscription, so every boss death in the scene reaches BossDie.
        BossID.DieEvent += BossDie;
        IIndex = Random.Range(0, IncomingSounds.Length);
        OIndex = Random.Range(0, OutcomingSounds.Length);
    }

    // Update is called once per frame
    void Update()
    {
        if (WS.specialWave)
        {
            if (!SetSound)
            {
                Audio.PlayOneShot(IncomingSounds[IIndex]);

                // The record holds at most Length−1 clips and is cleared on the play that would
                // fill it. For example, with 3 clips the record is cleared on the third play.
                if (UsedIncoming.Count < IncomingSounds.Length - 1)
                {
                    UsedIncoming.Add(IncomingSounds[IIndex]);
                }
                else
                {
                    UsedIncoming.Clear();
                }

                SetNextSounds();

                SetSound = true;
            }
        }
        else
        {
            SetSound = false;
        }
    }

    private void SetNextSounds()
    {
        // The loop keeps the last match, so it picks the highest unused index. Right after a
        // clear, that is the array's last clip.
        for(int i = 0; i < IncomingSounds.Length; i++)
        {
            if(System.Array.IndexOf(UsedIncoming.ToArray(), IncomingSounds[i]) == - 1)
            {
                IIndex = i;
            }
        }

        for (int i = 0; i < OutcomingSounds.Length; i++)
        {
            if (System.Array.IndexOf(UsedOutgoing.ToArray(), OutcomingSounds[i]) == -1)
            {
                OIndex = i;
            }
        }
    }

    private void BossDie(object sender, BossID.EventInfo info)
    {
        if (OutcomingSounds[OIndex])
        {
            if (Audio)
            {
                Audio.PlayOneShot(OutcomingSounds[OIndex]);
            }
            // This follows the same Length−1 rule as the incoming record, but the next outgoing
            // pick is made only in SetNextSounds.
            if (UsedOutgoing.Count < OutcomingSounds.Length - 1)
            {
                UsedOutgoing.Add(OutcomingSounds[OIndex]);
            }
            else
            {
                UsedOutgoing.Clear();
            }
        }
    }
}
