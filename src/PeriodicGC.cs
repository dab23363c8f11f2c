using UnityEngine;
using UnityEngine.UI;

public class PeriodicGC : MonoBehaviour 
{
	//************* This script is an option to clean garbage periodically. *******
	public static PeriodicGC PGC;

	public bool IsPeriodic = true;

	public float Period = 30f;
	private float NextPeriod;


	public bool FirstTimeCollection;


	void Awake() 
	{
		PGC = this;
	}

	private bool FTime;

	void Update() 
	{
		if (IsPeriodic) 
		{
			//Wait the period time, and clean the garbage.
			if (Time.time > NextPeriod)
			{
				NextPeriod = Time.time + Period;

				//Clean the garbage.
				if (FirstTimeCollection) 
				{
					System.GC.Collect ();

					Debug.Log ("The garbage was collected");
				}
				else 
				{
					if (FTime) 
					{
						System.GC.Collect ();

						Debug.Log ("The garbage was collected");
					}
				}	

				FTime = true;
			}	
		}
	}

	public void ClearGC() 
	{
		//Calling garbage is collection.
		System.GC.Collect();
	}
}
