using UnityEngine;
using UnityEngine.UI; 
[RequireComponent(typeof(RectTransform),typeof(AudioSource))]
public class StoreNotifications : MonoBehaviour
{
    [SerializeField]
    private Image ProductImage;		// The icon for the product.
    [SerializeField]
    private Text ProductName;		// The name of the product

    public Image productImage {
        get { return ProductImage; }
    }

    public Text productName {
        get { return ProductName; }
    }

    public float duration {
        get { return Duration; }
    }

    [Space(10)]
    [SerializeField]
    private float Duration = 1.50f;		// How long to show the message.
    [SerializeField]
    private float MoveSpeed = 30f;		// How fast the notification slides
    [SerializeField]
    private Vector2 OpenPos;		// The on-screen position of the window.

    public Vector2 openPos {
        get { return OpenPos; }
    }

    [SerializeField]
    private Vector2 ClosePos;		// The off-screen position of the window.

    public Vector2 closePos {
        get { return ClosePos; }
    }

    public float moveSpeed {
        get { return MoveSpeed; }
    }

    [Space(10)]
    [SerializeField]
    private AudioClip SoundUnlocked;
    AudioSource Audio;

    RectTransform rect;           // The RectTransform of this object.

    private void Start()
    {
        // The handler is subscribed here and removed in OnDestroy, so a destroyed notification
        // gets no purchase events.
        Purchaser.PurchaseEvent += SetPurchaseNotification;
        rect = GetComponent<RectTransform>();
        Audio = GetComponent<AudioSource>();
    }

    // This function updates set up the UI
    private void SetPurchaseNotification(string Name,Sprite ProductSprite)
    {
        ProductName.text = Name;
        ProductImage.sprite = ProductSprite;

        // Start it moving back to its on-screen position.
        StopCoroutine("ShowNotificationC");
        StartCoroutine("ShowNotificationC");

        if (SoundUnlocked)
        {
            Audio.PlayOneShot(SoundUnlocked);
        }
    }

    private System.Collections.IEnumerator ShowNotificationC()
    {
        // MoveTowards lands exactly on OpenPos, so the approximate check is always reached.
        while (!Utilities.Vector2Approximately(rect.anchoredPosition,OpenPos))
        {
            // The position steps every 0.02 s rather than every frame, so MoveSpeed is units per
            // step: 30 per 0.02 s is about 1500 units per second, whatever the frame rate.
            yield return new WaitForSeconds(0.02f);
            rect.anchoredPosition = Vector2.MoveTowards(rect.anchoredPosition, OpenPos, MoveSpeed);
        }

        // Duration counts from arrival on screen, not from the purchase.
        yield return new WaitForSeconds(Duration);

        while (!Utilities.Vector2Approximately(rect.anchoredPosition, ClosePos))
        {
            yield return new WaitForSeconds(0.02f);
            rect.anchoredPosition = Vector2.MoveTowards(rect.anchoredPosition, ClosePos, MoveSpeed);
        }
    }

    private void OnDestroy()
    {
        Purchaser.PurchaseEvent -= SetPurchaseNotification;
    }
}
