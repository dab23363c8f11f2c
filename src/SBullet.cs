using UnityEngine;

/// <summary>
/// Штурмовя пуля для перевозимого транспорта с штурмовиками
/// Работает с UnitHelth!!!
/// </summary>
[RequireComponent(typeof(Rigidbody), typeof(Collider), typeof(DestroyEvents))]
public class SBullet : MonoBehaviour
{//Storm bullet
    Rigidbody Rigid;
    DestroyEvents DE;

    public float MoveSpeed = 10f;//Скорость перемещения
    public int Damage = 10;//Урон
    public float DestructionTime = 3f;//Время для уничтожения всей пули

    public Vector3 Target
    {
        get; set;
    }

    // Use this for initialization
    void Start()
    {
        Rigid = GetComponent<Rigidbody>();
        DE = GetComponent<DestroyEvents>();
    }

    // Update is called once per frame
    void Update()
    {
        // Target is set by AISWeapon as a far point, so the bullet moves in a straight line at
        // MoveSpeed.
        transform.position = Vector3.MoveTowards(transform.position, Target, MoveSpeed * Time.deltaTime);//Move point to target position (Движемся к цели)
    }

    /// <summary>
    /// Damage is sent on both enter and stay, so one contact can damage more than once until
    /// DestroyEvents removes the bullet.
    /// </summary>
    private void OnTriggerEnter(Collider Other)
    {
        if (Other)
        {
            Other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            DE.TriggerEvent();
        }
    }

    private void OnTriggerStay(Collider Other)
    {
        if (Other)
        {
            Other.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            DE.TriggerEvent();
        }
    }

    private void OnCollisionEnter(Collision Coll)
    {
        if (Coll.collider)
        {
            Coll.collider.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            DE.TriggerEvent();
        }
    }

    private void OnCollisionStay(Collision Coll)
    {
        if (Coll.collider)
        {
            Coll.collider.SendMessage("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
            DE.TriggerEvent();
        }
    }
}
