using UnityEngine;
using UnityEngine.UI;

//Creates a scrollbar based on the target attacked
//The scale is designed to scale on resolution changes, so its modular for setting scale.
public class ScrollHealth : MonoBehaviour {

    public ObjectID targetHealth; //The target to scroll

    public Scrollbar currentScroll; //The scroll itselft

    [Space(10)]
    public Vector2 Center; //Where the scrollbar will be placed
    private Vector2 Difference; //Difference between actual resolution
    public Vector2 ReferenceResolution = new Vector2(1024,600); //Reference resolution
    public bool ScaleByResolution; //Scalte the scroll size based on the original resolution
    private ScreenUIScaler scaler; //Resolution scaler

    [Space(10)]
    public float DestroyTime = 2f; //Time to destroy
    private Vector3 StartScale; //Initial scroll scale

	// Use this for initialization
	void Start () 
    {
        scaler = ScreenUIScaler.SUIScaler;
        StartScale = currentScroll.transform.localScale;

	}
	
	// Update is called once per frame
	void Update () 
    {
	    if(targetHealth)
        {
            //Automatic scroll
            currentScroll.size = ((targetHealth.Health * 100) / targetHealth.MaxHealth) * 0.01f;
        }
        else
        {
            // Once the target is gone this runs every frame, so the bar is removed about
            // DestroyTime seconds after the target disappears.
            Destroy(gameObject,DestroyTime); //Destroy the scroll over time target
        }

        //Resolution scaling
        if(ScaleByResolution)
        {
            // For example, a 2048x1200 screen against the 1024x600 reference gives Difference (2,
            // 2). Only the y ratio scales the bar.
            Difference = new Vector2((float)Screen.width / ReferenceResolution.x, (float)Screen.height / ReferenceResolution.y);
            currentScroll.transform.localScale = StartScale * Difference.y;
        }
    }

    //Set scrollbar position
    public void SetPosition(Vector3 pos)
    {
        // The scaler is read here too, so a call made before Start still has it.
        scaler = ScreenUIScaler.SUIScaler; //Get resolution scaler class everytime we set the position

        //Set pos with different types, first one is with scaling, second one is a normal one
        //NOTE: BOTH IS SCALABLE
        if(!ScaleByResolution)
            currentScroll.GetComponent<RectTransform>().anchoredPosition = (Vector2)Camera.main.WorldToScreenPoint(pos) + Center+scaler.CurrentDifferenceResolution;
        else
            currentScroll.GetComponent<RectTransform>().anchoredPosition = ((Vector2)Camera.main.WorldToScreenPoint(pos) +  new Vector2(Center.x * Difference.x, Center.y * Difference.y)) + scaler.CurrentDifferenceResolution;
    }
}
