using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovementTest : MonoBehaviour
{
    public Transform[] Cubes;
    public int TestInt;
    public float MoveSpeed = 2f;
    public float Yield = 10f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A new coroutine starts every frame, so many run at once. The log prints immediately, not
        // when movement ends.
        StartCoroutine(CountTest());
        Debug.Log("Test ended");
    }

    /// <summary>
    /// Moves the cubes one after another, one step per frame, each until its x reaches 50.
    /// </summary>
    IEnumerator CountTest()
    {
        for (int i = 0; i < Cubes.Length; i++)
        {
            while (Cubes[i].position.x < 50f)
            {
                Cubes[i].Translate(Vector3.right * MoveSpeed * Time.deltaTime);
                yield return null;
            }
        }
    }
}
