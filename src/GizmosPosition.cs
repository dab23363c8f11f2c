/*
 * Draws editor gizmos: a sphere at each assigned point and, optionally, lines joining the points
 * in order into a closed loop.
 */
using UnityEngine;

public class GizmosPosition : MonoBehaviour {
	public bool showGizmos;
	[Space(10f)]
	public Transform[] Points;
	public bool ShowConnections;
	[Space(10f)]
	public float radius = 0.3f;

	public Color GizmosColor = Color.white;


	void Start () {
	
	}

	void Update () {
	
	}

	void OnDrawGizmos(){
		if (showGizmos) {
			Gizmos.color = GizmosColor;

            // A null array or null entries are skipped, so empty inspector slots draw nothing.
            if (Points != null) {
                for (int i = 0; i < Points.Length; i++)
                {
                    if (Points[i] != null) {
                        Gizmos.DrawSphere(Points[i].position, radius);

                        if (ShowConnections)
                        {
                            // Each point draws a line to its successor, and the last point draws
                            // back to Points[0], so three points give three segments.
                            if (i < Points.Length - 1)
                            {
                                Gizmos.DrawLine(Points[i].position, Points[i + 1].position);
                            }
                            else
                            {
                                Gizmos.DrawLine(Points[Points.Length - 1].position, Points[0].position);
                            }
                        }
                    }
                }
            }
		}
	}
}
