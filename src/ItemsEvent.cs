/*
 * Static item-selection callback; CallEvent invokes it only when at least one handler is attached.
 */
using UnityEngine;
using UnityEngine.Events;

public class ItemsEvent : MonoBehaviour
{
    public static UnityAction OnItemSelected;

    public void CallEvent()
    {
        if (OnItemSelected != null)
            OnItemSelected();
    }
}
