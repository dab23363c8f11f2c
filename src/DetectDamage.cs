/*
 * Shows the damage passed to ApplyDamage as a red floating "-N" label at this object's screen
 * position, with a random force from GameAction.Forces.
 */
using UnityEngine;

public class DetectDamage : MonoBehaviour {

	GameAction GA;
	ScreenUIScaler SUIS;

	void Start () {
		GA = GameAction.GAction;
		SUIS = ScreenUIScaler.SUIScaler;
	}
	void Update () {}
	
	void ApplyDamage (int Dmg) {

		// Skipped when there is no main camera or no screen scaler, since both feed the label
		// position.
		if (Camera.main && SUIS) {
			GA.SetDynamicAction ((Vector2)Camera.main.WorldToScreenPoint (transform.position) + SUIS.CurrentDifferenceResolution , "-" + Dmg.ToString (), 0.5f, Color.red, 
				GA.Forces [Random.Range (0, GA.Forces.Length)]);
		}

	}

}
