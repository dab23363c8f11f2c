using UnityEngine;

//Simple menu panels, works with the MenuManager Class
//Here you can set items if you need
public class MenuPanel : MonoBehaviour 
{
    [Tooltip("For Scripts only")]
    public DynamicPanel[] Containers;
    [Tooltip("For Objects")]
    public GameObject[] ContentPanel;
   
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    /// <summary>
    /// Script containers are closed first, then plain objects are deactivated. Both arrays must be
    /// non-null with non-null entries, or the loop throws.
    /// </summary>
    public void Close()
    {
        foreach(DynamicPanel DP in Containers)
        {
            DP.ClosePanel();
        }

        foreach(GameObject G in ContentPanel)
        {
            G.SetActive(false);
        }
    }

    /// <summary>
    /// This mirrors Close, in the same order.
    /// </summary>
    public void Open()
    {
        foreach (DynamicPanel DP in Containers)
        {
            DP.OpenPanel();
        }

        foreach (GameObject G in ContentPanel)
        {
            G.SetActive(true);
        }
    }
}
