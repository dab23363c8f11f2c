using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The health bar and the vehicle and weapon panels are rewritten every frame from the data fields.
/// </summary>
public class VehiclesUIManager : MonoBehaviour 
{
	//********* This script has all the controls of the UI ********

	public static VehiclesUIManager VehiclesUIM;

	//The vehicle health are manually Added.
	[System.NonSerialized]
	public int VehicleHealth;
	[System.NonSerialized]
	public int MaxVehicleHealth;
	public Scrollbar VehicleHealthScroll;
	public Text VehicleHealthPorcent;

	[Space(10)]
	public GameObject VehicleUIPanel;								//Vehicle UI Panel.

	[Space(10)]
	public VehiclesUITarget VehiclePanel;							//UI panel of the vehicle.

	[Space(5)]
	public VehiclesUIData VehiclesUIContent;						//Vehicle UI data of the vehicle.

	[Space(10)]
	public VehiclesWeaponUITarget VehicleWeaponPanel;				//UI Panel of the vehicle weapon.

	[Space(5)]
	public VehiclesWeaponUIData VehicleWeaponUIContent;				//UI Data of the vehicle weapon.

	void Awake() 
	{
		// Static access points to the last instance that ran Awake.
		VehiclesUIM = this;
	}

	void Start() 
	{
	}

	void Update () 
	{
		if (MaxVehicleHealth > 0) 
		{
			// Integer math: 75 * 100 / 150 = 50, times 0.01 gives 0.5. The fraction is truncated
			// to whole percents, and a zero max skips the update.
			VehicleHealthScroll.size = VehicleHealth * 100 / MaxVehicleHealth * 0.01f;
		}

		VehiclePanel.VehicleImage.sprite = VehiclesUIContent.VehicleSprite;
		VehiclePanel.VehicleName.text = VehiclesUIContent.VehicleName;

		// Without a weapon sprite the previous image stays.
		if (VehicleWeaponUIContent.WeaponSprite) 
		{
			VehicleWeaponPanel.TargetWeaponImage.sprite = VehicleWeaponUIContent.WeaponSprite;
		}

		VehicleWeaponPanel.TargetWeaponName.text = VehicleWeaponUIContent.WeaponName;
		VehicleWeaponPanel.TargetWeaponBullets.text = VehicleWeaponUIContent.WeaponBullets;
	}	
}
