using UnityEngine;
using UnityEngine.UI;

//Simple touch effect for mobile
public class TouchEffect : MonoBehaviour {

    public Image Effect; //Image of the effect
    public CanvasScaler Parent; //Cascaner, to scale the effect between resolutions

    public Color ClickColor; //The color of the effect, can be random (see below)
    private Vector2 Difference;

    [Space(10)]
    public bool RandomColor;
    public Color[] Colors;


    [Space(10)]
    public float Coefficient = 2f; //Looks better when is higher than 1, adjust scale between resolutions
    
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        //Scale effect between resolutions
        Difference = new Vector2(Parent.referenceResolution.x / Screen.currentResolution.width, Parent.referenceResolution.y / Screen.currentResolution.height);

        //Check for all touches in the screen
        for(int i = 0; i < Input.touches.Length; i++)
        {
            Touch t = Input.GetTouch(i);

            // Only the Began phase spawns an effect, so each new finger creates one effect.
            if(t.phase == TouchPhase.Began)
            {
                ExecuteClickEffect(t.position);
            }
        }

        //Check for mouse clicks (PC version)
        if(Input.GetButtonDown("Fire1"))
        {
            ExecuteClickEffect(Input.mousePosition);
        }
	}

    //Executes the fx click
    void ExecuteClickEffect(Vector2 position)
    {
        //Instantiate a new effect and parent it to the canvas
        Image clone = Instantiate(Effect, Parent.transform);

        //Set position if the Image if valid
        if (clone)
        {
            // The scaled value is the canvas position only when the Effect's anchor is at the
            // bottom-left, where screen coordinates start.
            clone.rectTransform.anchoredPosition = Vector2.Scale(position, Difference);
        }

        //Create random color of effect
        if (RandomColor)
        {
            // The integer Random.Range excludes the maximum, so the index is always valid, but
            // Colors must be non-empty when RandomColor is on.
            int rineg = Random.Range(0, Colors.Length);
            ClickColor = Colors[rineg];
        }

        //Set color
        clone.color = ClickColor;
    }
}
