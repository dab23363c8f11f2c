using UnityEngine;

public class MoveTest : MonoBehaviour
{
    public Camera Cam;
    [Space(10), TextArea] public string Name;
    [Space(10)]
    public float MoveSpeed = 10f;
    public float SideSpeed = 10f;
    [Space(10)]
    public float[] Matrix = { 3, 5, 7, 6 };
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal input moves the object along its local forward axis, scaled by MoveSpeed and
        // frame time.
        transform.Translate(Vector3.forward * MoveSpeed * Time.deltaTime * Input.GetAxis("Horizontal"));
        Debug.Log("Se esta moviendo el cubo");
    }
}
