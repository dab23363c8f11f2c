/*
 * Shows the player's active weapon and one other equipped weapon as a sprite and a name, indexing
 * WSprites and WeaponsName by weapon number.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(GameManagerIsometric))]
public class WeaponSprites : MonoBehaviour {

	GameManagerIsometric GMI;

	EquipedManager EM;

	public Image ImageShowCurrentWeapon;

	public Text TextCurrentWeaponName;

	[Space (5f)]
	public Image ImageShowBackWeapon;

	public Text TextBackWeapon;

	[Space (10f)]
	public Sprite[] WSprites;

	public string[] WeaponsName;

	ChangeOfWeapons CH;
	// Use this for initialization
	void Start () {
		GMI = GameManagerIsometric.GManagerI;

		EM  = EquipedManager.EManager;
	}
	
	// Update is called once per frame
	void Update () {

		// The player's ChangeOfWeapons is looked up each frame until found; the display updates
		// only after that.
		if(!CH){
			CH = GMI.Player.GetComponent<ChangeOfWeapons>();
		}else{
			ImageShowCurrentWeapon.sprite = WSprites[CH.ActiveWeapon];

			TextCurrentWeaponName.text = WeaponsName[CH.ActiveWeapon];
		}

		// Later entries overwrite earlier ones, so the last index that differs from the active one
		// is shown: with indexes {2, 5} and weapon 2 active, 5 appears.
		if(EM && CH){for(int i = 0; i < EM.WeaponsIndex.Length; i++){if(CH.ActiveWeapon != EM.WeaponsIndex[i]){
					ImageShowBackWeapon.sprite = WSprites[EM.WeaponsIndex[i]];

					TextBackWeapon.text = WeaponsName[EM.WeaponsIndex[i]];
				}}}
	}
}
