/*
 * Fills one unlock list entry with a name and a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UItem : MonoBehaviour
{

	public Image ImageItem;
	public Text TextItem;

	public void SetUItem(string Name, Sprite sprite)
	{
		ImageItem.sprite = sprite;
		TextItem.text = Name;
	}
}
