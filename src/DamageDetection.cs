/*
 * Gives its GameObject an ApplyDamage(int) receiver whose body, like Start and Update, is empty.
 */
using UnityEngine;

public class DamageDetection : MonoBehaviour 
{
	void Start () 
	{
		
	}

    void Update() 
	{
		
	}

    void ApplyDamage(int Dmg)
    {
        
    }
}
