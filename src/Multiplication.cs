using UnityEngine;

public class Multiplication : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ExecuteCode();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ExecuteCode()
    {
        // Logs every product of 0 to 9 with 0 to 9, 100 lines in all.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                Debug.Log($"{i} * {j} = {i * j}");
            }
        }
    }
}
