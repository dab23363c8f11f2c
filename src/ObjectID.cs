/*
 * Names an object and holds the health values the UI reads. They are filled by SendInfo messages
 * or, while IsDependent, copied from ObjectDependence during the TimeToOff window after each hit.
 * ApplyDamage restarts that window and, if no ScrollHealth is attached yet, asks
 * EnemyHealthUIManager for one at the object's screen position. Update keeps an attached bar on
 * the object.
 */
using System;
using UnityEngine;

public class ObjectID : MonoBehaviour
{
    public string ObjectName;
    [NonSerialized]
    public ScrollHealth mainSH;
    EnemyHealthUIManager EHUIM;
    ScreenUIScaler Scaler;
    public float TimeToOff = 1;
    [Space(10)] public bool IsDependent;
    public ObjectID ObjectDependence;

    [NonSerialized]
    public int Health = 100, MaxHealth = 100;
    int mainHealth = 100;

    bool SetHealth;

    void Start ()
    {
        EHUIM = EnemyHealthUIManager.EHUIManager;
        Scaler = ScreenUIScaler.SUIScaler;
    }

    void Update ()
    {
        if(SetHealth == true && IsDependent == true)
        {
            ObjectName = ObjectDependence.ObjectName;
            Health = ObjectDependence.Health;
            MaxHealth = ObjectDependence.MaxHealth;
        }

        if (mainSH)
        {
            mainSH.SetPosition(transform.position);
        }
    }

    public void SendInfo (Health HealthInfo)
    {
        Health = HealthInfo.CurrentHealth;
        MaxHealth = HealthInfo.MaxHealth;
        UpdateShow();
    }
    
    void UpdateShow ()
    {
        if (Health > 0)
        {
            if (mainSH)
            {
                // The bar shows only inside the post-hit window; at zero health it is destroyed
                // instead.
                mainSH.currentScroll.gameObject.SetActive(SetHealth);
            }
        }else
        {
            if (mainSH)
            {
                Destroy(mainSH.gameObject);
            }
        }
    }

    public void ApplyDamage(int Dmg)
    {
        // Both calls use the string name, so StopCoroutine can end the previous run and each hit
        // restarts the full TimeToOff countdown.
        StopCoroutine("Off");
        StartCoroutine("Off");
        if (!mainSH && Scaler)
        {
            EHUIM.SetHealth((Vector2)Camera.main.WorldToScreenPoint(transform.position) + Scaler.CurrentDifferenceResolution, this);
        }
    }

    System.Collections.IEnumerator Off()
    {
        SetHealth = true;
        yield return new WaitForSeconds(TimeToOff);
        SetHealth = false;
    }

    public void ReciveHealth(int Hth)
    {
        mainHealth = Hth;
    }
}
