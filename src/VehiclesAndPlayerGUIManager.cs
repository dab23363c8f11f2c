/*
 * Declares Inspector-serializable HUD pairs for the player and for vehicles. Each Target class
 * holds the Image and Text components to fill, and each Data class holds the Sprite and name
 * string to put in them.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class PlayerUITarget
{
    public Image PlayerImage;
    public Text PlayerName;

    public PlayerUITarget(Image PlayerImage, Text PlayerName)
    {
        this.PlayerImage = PlayerImage;
        this.PlayerName = PlayerName;
    }
}

[System.Serializable]

public class PlayerUIData // Player HUD UI Data, receive Sprites and Texts Values
{
    public Sprite PlayerSprite;
    public string PlayerName;

    /// <summary>
    /// The parameter named PlayerImage is a Sprite and is stored in PlayerSprite; like the other
    /// constructors here, it only copies its arguments.
    /// </summary>
    public PlayerUIData(Sprite PlayerImage, string PlayerName)
    {
        PlayerSprite = PlayerImage;
        this.PlayerName = PlayerName;
    }
}

[System.Serializable]

public class VehiclesUITarget // Vehicles HUD UI Target, receive Sprites and Texts Targets
{
    public Image VehicleImage;
    public Text VehicleName;

    public VehiclesUITarget(Image VehicleImage, Text VehicleName)
    {
        this.VehicleImage = VehicleImage;
        this.VehicleName = VehicleName;
    }
}

[System.Serializable]

public class VehiclesUIData // Vehicles HUD UI Data
{
    public Sprite VehicleSprite;
    public string VehicleName;

    public VehiclesUIData(Sprite VehicleSprite, string VehicleName)
    {
        this.VehicleSprite = VehicleSprite;
        this.VehicleName = VehicleName;
    }
}
