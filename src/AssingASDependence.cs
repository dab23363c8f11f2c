/*
 * Runs in edit mode as well as play mode, and uses two inspector flags as one-shot buttons. Assing
 * adds an ASDependence aimed at TargetSource to every AudioSource found. Reset destroys the
 * components on the sources from the last assignment. Each flag clears itself after its work.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssingASDependence : MonoBehaviour
{
    public AudioSource TargetSource;

    private AudioSource[] Sources;

    public bool Assing;
    public bool Reset;

    void Start ()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Assing)
        {
            Sources = FindObjectsOfType<AudioSource>();

            foreach (AudioSource Source in Sources)
            {
                var AC = Source.gameObject.AddComponent<ASDependence>();
                AC.setTarget(TargetSource);
            }
            Assing = false;
        }

        if (Reset)
        {
            // Sources is filled only by an assignment, so a Reset before any assignment does
            // nothing.
            if (Sources != null)
            {
                foreach(AudioSource Source in Sources)
                {
                    DestroyImmediate(Source.GetComponent<ASDependence>());
                }
            }
            Reset = false;
        }
    }
}
