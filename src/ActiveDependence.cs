using UnityEngine;

/// <summary>
/// Mirrors the active state of IndependentObject onto each dependent object every frame.
/// </summary>
public class ActiveDependence : MonoBehaviour
{
    [SerializeField]
    private GameObject IndependentObject;
    [Space(10)]
    [SerializeField]
    private GameObject[] DependentObjects;

    // Use this for initialization
    void Start()
    {
        // Also applied in Start so the dependents are correct on the first frame.
        KeepActive();
    }

    // Update is called once per frame
    void Update()
    {
        KeepActive();
    }

    void KeepActive()
    {
        foreach (GameObject GO in DependentObjects)
        {
            // Uses activeSelf, so a parent being inactive does not count.
            GO.SetActive(IndependentObject.activeSelf);
        }
    }
}
