using UnityEngine;

/// <summary>
/// Capsule of the character-select intro: OpenCapsule plays the open sound and sets the animator's
/// "Open" flag; it has no call that closes it again. Player is the intro character it holds, which
/// WaypointsPenguin hands control to once this capsule is opened.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CharacterCapsule : MonoBehaviour
{
    public Animator Anim;
    public PlayerIntro Player;

    [Space(10)]
    public AudioClip OpenSound;

    private bool Open;

    private AudioSource Audio;

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    private void Update()
    {
        Anim.SetBool("Open", Open);
    }

    public void OpenCapsule()
    {
        if (OpenSound)
        {
            Audio.PlayOneShot(OpenSound);
        }

        Open = true;
    }
}
