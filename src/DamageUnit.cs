/*
 * Forwards damage to a stored target as an ApplyDamage message. Nothing happens if no target is
 * set or the target is gone, and the target needs no receiver.
 */
using UnityEngine;

public class DamageUnit : MonoBehaviour
{
    private GameObject Target;
    
    // Use this for initialization
    void Start ()
    {
        
	}

    public void SetTartget (GameObject target)
    {
        Target = target;
    }

    public void ApplyDamage (int Dmg)
    {
        if(Target)
        {
            Target.SendMessage("ApplyDamage", Dmg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
