using UnityEngine;
using System.Collections;

/// <summary>
/// On ApplyDamage, sets every renderer's colour to its damage colour for DurationEffect seconds,
/// then restores it.
/// </summary>
public class DamageEffects : MonoBehaviour {
	// Effects configuration (material colors) 
	public float DurationEffect = 1.5f;	// Duration on effect
	public float SmoothSpeed = 0.02f;	// Sooth the effect for next state

	[Space(10)]
	public string[] GetColorName;		// The name for get a color in the property of the material (_Color, _Main, etc)
										// Always use standares propeties in diffuse based shaders (is allmost the same get color property name)
	public Renderer[] Renderers;		// All renderers to change the color		
	public Color[] TargetColor;			// Array of current target damage colors by each renderer
	private Color[] StartColor;			// Start colors from all renders

	private bool SetEffect;

	void Start () {
		StartColor = new Color[Renderers.Length];
		for(int i = 0; i < Renderers.Length; i++){
			// Reading .material makes a per-renderer material instance, so the stored colours
			// belong to that instance.
			StartColor[i] = Renderers[i].material.GetColor(GetColorName[i]);
		}
	}

	// Call this method for aplly a damage
	private void ApplyDamage(int Dmg){
		// Restarting means repeated hits stretch the flash rather than stacking restores.
		StopCoroutine("ChangeColor");
		StartCoroutine("ChangeColor");
	}
	// Change the material color
	private IEnumerator ChangeColor () {
		for(int i = 0; i < Renderers.Length; i++){
			Renderers[i].material.SetColor(GetColorName[i], TargetColor[i]);	// Color of damage
		}
		yield return new WaitForSeconds(DurationEffect);
		for(int i = 0; i < Renderers.Length; i++){
			Renderers[i].material.SetColor(GetColorName[i], StartColor[i]);		// Color of normal state
		}
	}
}
