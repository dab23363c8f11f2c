/*
 * Shows a timed "Reloading..." action through AdvancedGameAction when the active weapon reloads.
 * SR suppresses repeats until that weapon's ReloadWaitTime passes; if ReloadC is still set then,
 * the action shows again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ChangeOfWeapons))]
public class ReloadAGA : MonoBehaviour 
{
	ChangeOfWeapons CH;
    AdvancedGameAction AGA;
    bool SR;
    public float Duration = 1.5f;
    public Color ActionColor = Color.white;
    public Vector2 Offset = new Vector2(0, -200);

    void Start () 
	{
        CH = GetComponent<ChangeOfWeapons>();
        AGA = AdvancedGameAction.AGAction;
	}
	
	void Update ()
    {
        if (CH.Weapons[CH.ActiveWeapon].ReloadC && !SR)
        {
            StartCoroutine(ResetSR());
            AGA.SetAdvancedAction(Offset, "Reloading...", Duration, ActionColor);
            SR = true;
        }
    }

    IEnumerator ResetSR ()
    {
        yield return new WaitForSeconds(CH.Weapons[CH.ActiveWeapon].ReloadWaitTime);
        SR = false;
    }
}
