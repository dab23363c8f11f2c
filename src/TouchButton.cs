/*
 * Relays UI pointer input as SendMessage calls of Function to every TargetMessage object. It sends
 * true on press and on each drag event and false on release, so the receiver sees a held or
 * released state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler{

    public GameObject[] TargetMessage;
    public string Function;
	void Start ()
    {
    }
    void Update () 
    {
    }
    public void OnDrag(PointerEventData data)
    {
        foreach(GameObject Target in TargetMessage)
        {
        Target.SendMessage(Function, true);
        }
    }
    public void OnPointerDown(PointerEventData data)
    {
        foreach(GameObject Target in TargetMessage)
        {
        Target.SendMessage(Function, true);
        }
    }
    public void OnPointerUp(PointerEventData data)
    {
        foreach(GameObject Target in TargetMessage)
        {
        Target.SendMessage(Function, false);
        }
    }
}
