using UnityEngine;

public class DamageDetector : MonoBehaviour
{
    /// <summary>
    /// Neither field is read by this component.
    /// </summary>
    public ComponentType AssingDetectorAt;

    public Component[] Components;
    
    // Use this for initialization
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}
}
