/*
 * Holds a LoadPanel reference and static tip and sprite arrays that all instances share and that
 * outlive scene loads.
 */
using UnityEngine;
[RequireComponent(typeof(LoadPanel))]
public class LoadPanelCopyAndPaste : MonoBehaviour {

	LoadPanel MainPanel;

	public static string[] SavedTips, SavedTips1, SavedTips2;
	public static Sprite[] SavedSprites0, SavedSprites1, SavedSprites2;

	public LoadPanel mainPanel
	{
		set{MainPanel = value;}
		get{ return  MainPanel;}
	}


}
