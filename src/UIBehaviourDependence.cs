/*
 * Fades each listed Image toward OnAlpha while the Dependence behaviour is enabled, and toward
 * OffAlpha otherwise. It passes a step of SmoothOffSpeed*deltaTime*75 to Utilities.SetAlphaColor.
 * An image stops receiving raycasts only once its alpha is approximately OffAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBehaviourDependence : MonoBehaviour 
{
    public Image[] Renderers;
    public Behaviour Dependence;
    public float OffAlpha;
    [Space(10)]
    public float SmoothOffSpeed = 0.05f;
    public float OnAlpha = 0.2f;
	void Start ()
    {
	
	}
	
	void Update ()
    {
        foreach(Image Rend in Renderers)
        {
        if(Rend !=null)
        {
         if(Mathf.Approximately(Rend.color.a, OffAlpha))
         {
             Rend.GetComponent<Image>().raycastTarget = false;
         }
         else
         {
             Rend.GetComponent<Image>().raycastTarget = true;
         }
         if(Dependence.enabled)
         {
         Rend.color = Utilities.SetAlphaColor(Rend.color, OnAlpha, SmoothOffSpeed*Time.deltaTime*75f);
         }
         else
         {
         Rend.color = Utilities.SetAlphaColor(Rend.color, OffAlpha, SmoothOffSpeed*Time.deltaTime*75f);
         }
        }
        }
	}
}
