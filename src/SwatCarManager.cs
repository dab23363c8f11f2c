using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns CarCount cars at random creation points and gives each a destination from Points that no
/// earlier car has taken; once every point has been taken, all points become free again.
/// </summary>
public class SwatCarManager : MonoBehaviour
{
    public static SwatCarManager SCManager;
    [Space(10)]
    public Transform[] Points;
    public AISwatCar CarPrefab;
    private AISwatCar[] SwarCars;
    public int CarCount = 2;
    [Space(10)]
    public Transform[] CreationPoints;

    List<Transform> UsedPointsList = new List<Transform>();

    int IndexC;
    [Space(10)]
    [Header("Gizmos Settings")]
    public bool ShotGizmos = true;
    public Color GizmosColor = Color.red;
    public bool CreateLines;

     private void Awake()
    {
        SCManager = this;
    
    }


    void Start ()
    {
    
	
	}
	

   public void CreateSwats()
    {
        for (int x = 0; x < CarCount; x++)
        {
            // Creation points may repeat, so two cars can spawn at the same place.
            int Ind = Random.Range(0, CreationPoints.Length);
            AISwatCar Cr = Instantiate(CarPrefab, CreationPoints[Ind].position, CreationPoints[Ind].rotation);
            IndexC = Random.Range(0, Points.Length);
            // Rerolls until the point is not already in UsedPointsList. The list is cleared once
            // every point is in it, so a free point always remains.
            if (System.Array.TrueForAll(Points, p => UsedPointsList.Contains(p)))
            {
                UsedPointsList.Clear();
            }
            while (System.Array.IndexOf(UsedPointsList.ToArray(), Points[IndexC]) != -1)
            {
                IndexC = Random.Range(0, Points.Length);
            }
            Cr.setTarget(Points[IndexC]);
            UsedPointsList.Add(Points[IndexC]);


        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = GizmosColor;
        for (int x = 0; x < Points.Length; x++)
        {
            if (Points[x] != null)
            {
                Gizmos.DrawWireSphere(Points[x].position, 0.3f);
                // Lines join consecutive points in array order, so the last point has no outgoing
                // line.
                if (CreateLines && x < Points.Length - 1)
                {
                    Gizmos.DrawLine(Points[x].position, Points[x + 1].position);
                }
            }
                
        }

        for (int x = 0; x < CreationPoints.Length; x++)
        {
            if (CreationPoints[x])
            {
                Gizmos.DrawWireSphere(CreationPoints[x].position, 0.3f);
            }

        }
    }
}
