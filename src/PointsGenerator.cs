/*
 * An editor tool that places ground points from OnDrawGizmos, so it works whenever the scene view
 * redraws. With Generate set, it casts PointsSize downward rays from random spots in a square of
 * half-width GeneratorRatio around this object. Each hit outside IgnoreLayers creates a Point,
 * tilted to the surface normal and lifted by PointsHeight, under one ContentPoints parent. With
 * Clear set, the listed points are destroyed and the list emptied.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointsGenerator : MonoBehaviour
{
    [HideInInspector] public GameObject ParentCreated;
    [Space(10)]
    public bool Generate, Clear;

    //Points

    [Space(10), Header("Points Settings")]
    public int PointsSize = 500; //how many objects will be generated
    
    public int GeneratorRatio = 100; //the size of the area of generation
    
    public float PointsHeight = 0.5f; //the distance of the point in the ground at runtime
    
    [Range(1, 40)]
    public float SeparationDistance = 4f;
    
    [Range(1, 90)]
    public float AngleLimit = 30f; //the limit to choose a point

    public List<Transform> Points = new List<Transform>();

    [HideInInspector] public List<GameObject> generatorCache = new List<GameObject>();
    
    public int[] IgnoreLayers;

    private Vector3 NewCenter;

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDrawGizmos()
    {
        if (Clear)
        {
            if (Points.Count > 0)
            {
                // Looping over a copy lets the list be cleared inside the loop while the remaining
                // copied points are still destroyed.
                foreach (Transform point in Points.ToArray())
                {
                    if(point != null)
                    {
                        DestroyImmediate(point.gameObject);
                    }

                    // The list is cleared as soon as its last entry is found destroyed, and Clear
                    // then resets.
                    if (Points.Count > 0 && !Points[Points.Count - 1])
                    {
                        Points.Clear();
                        Clear = false;
                    }
                }
            }
        }

        if (Generate)
        {
            
            // An existing parent is reused, so repeated runs share one container.
            if(!ParentCreated)
            ParentCreated = new GameObject("ContentPoints");
            
            NewCenter = transform.position;
            for (int i = 0; i < PointsSize; i++)
            {
                GameObject RayTransform = new GameObject("PointGenerator");
                
                // The offsets come from the int form of Random.Range, so they are whole numbers; a
                // value of 100 gives −100 to 99. The ray starts at this object's height, so ground
                // above it is not hit.
                RayTransform.transform.position = new Vector3(NewCenter.x + Random.Range(-GeneratorRatio,
                                                             GeneratorRatio), NewCenter.y,
                                                             NewCenter.z + Random.Range(-GeneratorRatio,
                                                             GeneratorRatio));
                
                generatorCache.Add(RayTransform);
                
                RaycastHit hit;
                
                if (Physics.Raycast(RayTransform.transform.position, -RayTransform.transform.up, out hit, Mathf.Infinity))
                {
                    // A hit on an ignored layer creates nothing, and the ray has already stopped
                    // at that collider.
                    if(System.Array.IndexOf(IgnoreLayers, hit.collider.gameObject.layer) == -1)
                    CreatePoint(hit);
                }
                
                DestroyImmediate(RayTransform);
            }
            // Generate turns off only once the list holds PointsSize points. After misses it stays
            // on, so the next redraw casts another PointsSize rays and adds to the list.
            if(Points.Count >= PointsSize)
            {
                Generate = false;
            }
        }

        for (int i = 0; i < Points.Count; i++)
        {
            if (Points[i] != null)
            {
                Gizmos.DrawSphere(Points[i].position, 0.3f);
            }
        }

    }
    void CreatePoint(RaycastHit hit)
    {
        // This aligns the point's up with the surface normal, so the later lift along up moves it
        // away from the surface along the normal.
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
        GameObject GO = new GameObject("Point");
        GO.transform.position = hit.point;
        GO.transform.rotation = rot;
        GO.transform.position += GO.transform.up * PointsHeight;
        GO.transform.parent = ParentCreated.transform;
        Points.Add(GO.transform);
    }
}
