/*
 * Applies the visible and gameplay effects of the power-up active in PowerUpsManager, chosen by
 * index: 0 invincibility, 1 explosive bullets, 2 velocity. Start caches each listed material
 * colour, the animator speed and both move speeds so the effects can be undone. During
 * invincibility Update keeps Immune set, shows HealthLoop, flickers the materials and pins health
 * at TotalHealth. During velocity it scales speeds from the cached bases. FixedUpdate marks the
 * active weapon's bullet clone as explosive, and collisions during invincibility send ApplyDamage
 * 100 to whatever was hit.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerIsometric))]
public class PlayerPowerUps : MonoBehaviour {

    [Space(10)][Header("Invincibility")]
    public GameObject HealthLoop;
    public float ChangeColorRate = 0.2f;
    [System.Serializable]
    public class MaterialReference
    {public Renderer Ren;
     public int mat; 
     public string getColorF;
     [System.NonSerialized]
     public Color StartColor;}
    public MaterialReference[]Materials;
    float nextColor;
    Color targetColor;
    public float SmoothSpeedColor = 5f;
    PowerUpsManager PUM;
    public bool Immune { get; set;}
    [Space(10)][Header("Explosive Bullets")]
    public int ExplosiveDamage = 70;
    [Space(10)][Header("X2 Velocity")]
    public float VelocityCoefficient =2;
    public Animator PlayerAnim;
    float StartAnimatorSpeed;
    float StartSpeed;
    float StartSideSpeed;
    PlayerIsometric player;
    ChangeOfWeapons CH;
	void Start () 
    {
        PUM = PowerUpsManager.PUManager;
        player = GetComponent<PlayerIsometric>();
        CH = GetComponent<ChangeOfWeapons>();
        foreach(MaterialReference MatRefer in Materials)
        {
        if(MatRefer !=null)
        {
        MatRefer.StartColor = MatRefer.Ren.materials[MatRefer.mat].GetColor(MatRefer.getColorF);
        }
        }
        StartAnimatorSpeed = PlayerAnim.speed;
        StartSpeed = player.MoveSpeed;
        StartSideSpeed = player.MoveSideSpeed;
	}
	void Update () 
    {
        Immune = PUM.PowerUp && PUM.currentPowerUp == 0;
     if(PUM.PowerUp && PUM.currentPowerUp == 0)   
     {
         HealthLoop.SetActive(true);
         if(Time.time > nextColor)
         {
         nextColor = Time.time + ChangeColorRate;
         // A new random target colour is picked every ChangeColorRate seconds.
         targetColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
         }
         foreach(MaterialReference MatRefer in Materials)
         {
             // Color.Lerp clamps its factor to 1, so with SmoothSpeedColor 5 each material takes
             // the target colour at once.
             MatRefer.Ren.materials[MatRefer.mat].SetColor(MatRefer.getColorF, Color.Lerp(MatRefer.Ren.materials[MatRefer.mat].GetColor(MatRefer.getColorF), targetColor, SmoothSpeedColor));
         }
         // Health is refilled every frame, so damage taken while invincible never sticks.
         player.Health = player.TotalHealth;
         SetFalse = false;
     }
     else if(!SetFalse)
     {
         // Runs once after invincibility ends; SetFalse stops the restore from repeating every
         // frame.
         HealthLoop.SetActive(false);
         foreach(MaterialReference MatRefer in Materials)
         {
             if(MatRefer !=null)
             {
                 MatRefer.Ren.materials[MatRefer.mat].SetColor(MatRefer.getColorF, MatRefer.StartColor);
             }
         }
         SetFalse = true;
     }
      if(PUM.PowerUp && PUM.currentPowerUp==2)
      {
          SetFalse2 = false;
          // Speeds are scaled from the cached bases, so repeated frames don't compound:
          // coefficient 2 turns MoveSpeed 10 into 20.
          PlayerAnim.speed = StartAnimatorSpeed *VelocityCoefficient;
          player.MoveSpeed = StartSpeed * VelocityCoefficient;
          player.MoveSideSpeed = StartSideSpeed * VelocityCoefficient;
      }
      else if(!SetFalse2)
      {
        PlayerAnim.speed = StartAnimatorSpeed ;
        player.MoveSpeed = StartSpeed;
        player.MoveSideSpeed = StartSideSpeed;
        SetFalse2 = true;
      }
    }
    /// <summary>
    /// Latches that are true once the invincibility or velocity effect has been undone, and cleared
    /// while that effect is active.
    /// </summary>
    bool SetFalse;
    bool SetFalse2;
    void FixedUpdate()
    {
        // Acts only when the active weapon currently holds a bullet clone.
        if(CH.Weapons[CH.ActiveWeapon].CloneBullet)
        {
        if(PUM.PowerUp && PUM.currentPowerUp==1)
        {
         CH.Weapons[CH.ActiveWeapon].CloneBullet.ExplosiveBullet = true;
         CH.Weapons[CH.ActiveWeapon].CloneBullet.Damage =ExplosiveDamage ;
         CH.Weapons[CH.ActiveWeapon].CloneBullet.ApplyDmg = true;
        }
        else
        {
        CH.Weapons[CH.ActiveWeapon].CloneBullet.ExplosiveBullet = false;
        }
        }
    }
    void OnCollisionEnter(Collision Other)
    {
        if(PUM.PowerUp && PUM.currentPowerUp==0)
        {
        // DontRequireReceiver lets the player hit colliders that have no ApplyDamage method
        // without an error.
        Other.collider.SendMessage("ApplyDamage", 100, SendMessageOptions.DontRequireReceiver);
        }
    }
}
