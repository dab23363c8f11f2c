using UnityEngine;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// CLase para guardar los datos del tipo de equipo
/// que el jugador selecciono y otros datos.
/// </summary>
public class GameEquiped : MonoBehaviour 
{
    /// <summary>
    /// Los parametros del personaje que el jugador elige.
    /// </summary>
    [Serializable]
    public class CharacterParameters
    {
        public int Health;
        public float MoveSpeed;

        public CharacterParameters(int Health, float MoveSpeed)
        {
            this.Health = Health;
            this.MoveSpeed = MoveSpeed;
        }
    }

    /// <summary>
    /// Los parametros del arma que el jugador elige.
    /// </summary>
    [Serializable]
    public class WeaponParameters
    {
        public int Damage;
        public float ShootSpeed;
        public int Ammo;

        public WeaponParameters(int Damage, float ShootSpeed, int Ammo)
        {
            this.Damage = Damage;
            this.ShootSpeed = ShootSpeed;
            this.Ammo = Ammo;
        }
    }

    public static GameEquiped GEquiped; //Objeto de si mismo.
    public int CharacterIndex; //Indice del prefab del personaje.

    [Space(10)]
    public PlayerIsometric[] CharacterPrefab; //El grupo de prefab disponible.

    [Space(10)]
    public EquipItem EquipedCharacter; //Objeto que representa el item equipado.
    public EquipItem[] EquipedWeapon;

    //Booleanos que verifican el estado del objeto.
    [NonSerialized]
    public bool EquipedCC;
    [NonSerialized]
    public bool[] EquipedCW;

    SelectMapMenu SMM; //Su Instancia estatica.
    EquipedManager EM; //Instancia del EquiedManager.

    [Space(10)]
    CharacterParameters CParameters;
    WeaponParameters[] WParameters;

    public int[] WeaponsIndex = new int[2];
    string SaveDataPath = "ManagerEquiped";

    void Awake()
    {
        GEquiped = this;
    }

    void Start()
    {
        // The handler is never removed, so if this object is destroyed and recreated, each copy
        // stays subscribed.
        SceneManager.sceneLoaded += sceneMessage;

        // The flags array matches the inspector weapon slots; Update writes WeaponsIndex[i] for
        // the same indexes, so WeaponsIndex needs at least as many entries as EquipedWeapon.
        EquipedCW = new bool[EquipedWeapon.Length];
        CParameters = new CharacterParameters(0, 0f);
        WParameters = new WeaponParameters[WeaponsIndex.Length];

        // Loading runs last, so saved indexes and parameters overwrite the empty defaults created
        // above.
        LoadData();
    }

    void Update()
    {
        if (EquipedCharacter != null)
        {
            CharacterIndex = EquipedCharacter.IndexPrefab;
            EquipedCC = EquipedCharacter.Used;
        }

        if (EquipedWeapon != null)
        {
            for (int i = 0; i < EquipedWeapon.Length; i++)
            {
                // EquipOrder is reassigned every frame from the slot position, so slot 0 is always
                // the first weapon.
                EquipedWeapon[i].EquipOrder = i;
                WeaponsIndex[i] = EquipedWeapon[i].IndexPrefab;
                EquipedCW[i] = EquipedWeapon[i].Used;
            }
        }
    }

    /// <summary>
    /// Establece los parametros de los personajes.
    /// </summary>
    /// <param name="Health">La vida del personaje.</param>
    /// <param name="MoveSpeed">La velocidad de movimiento del personaje.</param>
    public void SetCharacterParameters(int Health, float MoveSpeed)
    {
        CParameters = new CharacterParameters(Health, MoveSpeed);
        SaveData();
    }

    /// <summary>
    /// Establece los parametros de las armas.
    /// </summary>
    /// <param name="Damage">El daño del arma.</param>
    /// <param name="FireSpeed">La velocidad de disparo del arma.</param>
    /// <param name="Ammo">Munciones del arma.</param>
    public void SetWeaponsParameters(int Damage, float FireSpeed, int Ammo, int Index)
    {
        // Index must fall inside WParameters, which is sized from WeaponsIndex.Length (or taken
        // from the save file).
        WParameters[Index] = new WeaponParameters(Damage, FireSpeed, Ammo);
        SaveData();
    }

    void sceneMessage(Scene scene, LoadSceneMode loadMode)
    {
        // Only scenes listed as selectable maps receive the equipment; other scenes, such as the
        // lobby itself, are ignored.
        if (Array.IndexOf(SelectMapMenu.StaticSceneNames, scene.name) != -1)
        {
            EM = EquipedManager.EManager;
            EM.SetCharacterPrefab(CharacterPrefab[CharacterIndex]);
            EM.SetCharacterIndex(CharacterIndex);
            EM.SetCharacterParams(CParameters);
            EM.SetWeaponsParms(WParameters);

            // The second weapon is passed only when slot 1 is in use; otherwise the match gets a
            // one-element array with just the first weapon.
            if (EquipedCW[1])
                EM.SetWeaponsIndex(WeaponsIndex);
            else
                EM.SetWeaponsIndex(new int[] { WeaponsIndex[0] });
        }
    }

    void SaveData()
    {
        // The arrays are stored by reference, so the saved object shares them with this component.
        GameEquipData Data = new GameEquipData(CharacterIndex, WeaponsIndex, CParameters, WParameters);
        SerializationManager.SaveData(Data, SaveDataPath);
    }

    void LoadData()
    {
        GameEquipData equipData = new GameEquipData();
        if (SerializationManager.DataExist(SaveDataPath))
        {
            // With no save file, the defaults from Start stay in place.
            equipData = (GameEquipData)SerializationManager.LoadData(equipData, SaveDataPath);
            CharacterIndex = equipData.CharacterIndex;
            WeaponsIndex = equipData.WeaponIndexs;
            CParameters = equipData.CParameters;
            WParameters = equipData.WParameters;
        }
    }
}

/// <summary>
/// Clase para guardar los datos del GameEquipped.
/// </summary>
[Serializable]
public class GameEquipData
{
    public int CharacterIndex;
    public int[] WeaponIndexs;
    public GameEquiped.CharacterParameters CParameters;
    public GameEquiped.WeaponParameters[] WParameters;

    public GameEquipData(int CharacterIndex, int[] WeaponIndexs, GameEquiped.CharacterParameters CParameters, GameEquiped.WeaponParameters[] WParameters)
    {
        this.CharacterIndex = CharacterIndex;
        this.WeaponIndexs = WeaponIndexs;
        this.CParameters = CParameters;
        this.WParameters = WParameters;
    }

    public GameEquipData()
    {

    }
}
