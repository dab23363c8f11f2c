/*
 * Only stores a font and a set of scene Text references; its Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontManager : MonoBehaviour
{
	public Font font;

	public Text[] SceneTexts;

	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
