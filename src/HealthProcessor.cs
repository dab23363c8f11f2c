/*
 * Drives one health readout for whatever the Detector looks at. Each frame a ray from the Detector
 * picks the ObjectID it hits, and that object's name and health fill the GameManager's scrollbar
 * and label. The handle colour eases toward an allied, enemy or neutral colour chosen by the hit
 * collider's tag. Awake publishes the instance in HealthP.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HealthProcessor : MonoBehaviour 
{
	GameManager GM;
	public static HealthProcessor HealthP;
	
    public Transform Detector;
    public bool DetectorIsCurrentCamera;
    public float DetectionDistance = 50;
    public float ChangeColorSpeed = 0.2f;
    ObjectID CurrentID;

    string TargetName;
    int TargetHealth;
    int CurrentHealth;
    int TargetMaxHealth;
    Color TargetColor;
    bool ShowDmg;

    void Awake()
    {
        HealthP = this;
    }

    void Start()
    {
        GM = GameManager.GManager;
    }

    void Update()
    {
        if(DetectorIsCurrentCamera == true && Camera.current)
        {
            Detector = Camera.current.transform;
        }

        if(Detector)
        {
            DetectObject();
        }

        // Values are refreshed only while a target is found; otherwise the bar is hidden but the
        // last name, health and colour are kept.
        if(CurrentID)
        {
            GM.HealthProcessorScroll.gameObject.SetActive(true);
            TargetName = CurrentID.ObjectName;
            TargetHealth = CurrentID.Health;
            CurrentHealth = TargetHealth;
            TargetMaxHealth = CurrentID.MaxHealth;
        }else
        {
            GM.HealthProcessorScroll.gameObject.SetActive(false);
        }

        if(TargetMaxHealth > 0)
        {
            // The percentage is an integer first, then scaled to 0..1: health 37 of 120 gives
            // 3700/120 = 30, so the size is 0.3.
            GM.HealthProcessorScroll.size = ((TargetHealth * 100 / TargetMaxHealth)) * 0.01f;
            GM.HealthName.text = TargetName;
        }

        // The lerp factor scales with frame time: at 60 fps with ChangeColorSpeed 0.2 it is about
        // 0.25 per frame.
        GM.HealthProcessorHandler.color = Color.Lerp(GM.HealthProcessorHandler.color, TargetColor, ChangeColorSpeed * Time.deltaTime * 75);
    }

    void DetectObject()
    {
        RaycastHit Hit;
        if(Physics.Raycast(Detector.transform.position, Detector.transform.forward, out Hit, DetectionDistance))
        {
            if(Array.IndexOf(GM.AlliedTags, Hit.collider.tag) != -1)
            {
                if(Hit.collider.GetComponent<ObjectID>())
                {
                    CurrentID = Hit.collider.GetComponent<ObjectID>();
                    TargetColor = GM.AlliedColor;
                }else
                {
                    CurrentID = null;
                }
            }
            // This is checked after the allied test, so a tag listed in both arrays ends with the
            // enemy colour.
            if(Array.IndexOf(GM.EnemyTags, Hit.collider.tag) != -1)
            {
                if(Hit.collider.GetComponent<ObjectID>())
                {
                    CurrentID = Hit.collider.GetComponent<ObjectID>();
                    TargetColor = GM.EnemyColor;
                }else
                {
                    CurrentID = null;
                }
            }
             // A tag in neither list counts as neutral; in every branch, a collider without an
             // ObjectID clears the target.
             if(Array.IndexOf(GM.AlliedTags, Hit.collider.tag) == -1 && Array.IndexOf(GM.EnemyTags, Hit.collider.tag) == -1)
            {
                if(Hit.collider.GetComponent<ObjectID>())
                {
                    CurrentID = Hit.collider.GetComponent<ObjectID>();
                    TargetColor = GM.NeutralColor;
                }else
                {
                    CurrentID = null;
                }
            }
        }else
        {
            CurrentID = null;
        }
    }
}
