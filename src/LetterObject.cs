/*
 * Pickup for one letter: when an object tagged with the game manager's player tag enters its
 * trigger, it plays TakeSound, sends the letter through TakeLetterE to components on the same
 * object, and fires its DestroyEvents.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody),typeof(AudioSource),typeof(Collider))]
[RequireComponent(typeof(DestroyEvents))]
public class LetterObject : MonoBehaviour
{
    /// <summary>
    /// Set through the letter property before pickup.
    /// </summary>
    char Letter;
    [Space(5)]
    public AudioClip TakeSound;
    Rigidbody rigid;
    AudioSource Audio;
    GameManagerIsometric GMI;
    DestroyEvents DE;

    public char letter
    {
        get { return Letter; }
        set { Letter = value; }
    }
    // Use this for initialization
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
        DE = GetComponent<DestroyEvents>();
        GMI = GameManagerIsometric.GManagerI;
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        // GMI is read once in Start; if no GameManagerIsometric existed then, pickups are ignored.
        if (GMI != null)
        {
            if (other.tag == GMI.PlayerTag)
            {
                TakeLetter();
            }
        }

    }
    void TakeLetter()
    {
        if (TakeSound != null)
        {
            Audio.PlayOneShot(TakeSound);
        }
        gameObject.SendMessage("TakeLetterE", Letter, SendMessageOptions.DontRequireReceiver
            );
        DE.TriggerEvent();
    }
}
