using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    public float DestroyTime = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, but the object is removed about DestroyTime seconds after the first
        // call (1 second by default).
        Destroy(this.gameObject, DestroyTime);
    }
}
