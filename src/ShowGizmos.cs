using UnityEngine;

public class ShowGizmos : MonoBehaviour 
{

	public bool Show;
	private Transform[] points;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnDrawGizmos()
	{
		// Results include this transform itself, so the root gets a sphere too.
		points = GetComponentsInChildren<Transform>();
		
		if (Show && points != null) {
			
			foreach (Transform pos in points)
			{
				if(pos)
					Gizmos.DrawWireSphere(pos.transform.position, 0.5f);
			}
		}
		
		

	}
}
