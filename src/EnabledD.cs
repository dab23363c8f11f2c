/*
 * Copies another Behaviour's enabled state onto a Behaviour on this object, or its inverse when
 * InverseDependence is set. Start picks the local Behaviour and applies the state once; Update
 * applies it every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Behaviour))]
public class EnabledD : MonoBehaviour
{
    [SerializeField]
    private Behaviour TargetImage;
    private bool TargetEnabled;
    [SerializeField]
    private bool InverseDependence;

    /// <summary>
    /// If this object has no other Behaviour, this stays whatever GetComponent returned, which can
    /// be this component itself.
    /// </summary>
    private Behaviour mainImage;

    // Use this for initialization
    void Start ()
    {
        // Take the first Behaviour on the object other than this component.
        mainImage = GetComponent<Behaviour>();
        foreach (Behaviour b in GetComponents<Behaviour>())
        {
            if (b != this)
            {
                mainImage = b;
                break;
            }
        }

        // Applying the state in Start makes it correct before the first Update.
        UpdateDependence();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(InverseDependence)
        {
            mainImage.enabled = !TargetImage.enabled;
        }
        else
        {
            mainImage.enabled = TargetImage.enabled;
        }

        TargetEnabled = TargetImage.enabled;
    }

    void UpdateDependence ()
    {
        if(InverseDependence)
        {
            mainImage.enabled = !TargetImage.enabled;
        }
        else
        {
            mainImage.enabled = TargetImage.enabled;
        }
    }
}
