/*
 * Closes the sibling DynamicPanel TimeToClose seconds after it opens. SetClose allows one timer
 * per open period and is cleared once the panel reads as closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(DynamicPanel))]
public class SelfClose : MonoBehaviour
{
    public float TimeToClose = 2f;
    private DynamicPanel DPanel;
    private bool SetClose;

    // Start is called before the first frame update
    void Start()
    {
        DPanel = GetComponent<DynamicPanel>();
    }

    // Update is called once per frame
    void Update()
    {
        if (DPanel.IsOpen)
        {
            if (!SetClose)
            {
                // A running timer is not cancelled by a close, so if the panel closes and reopens
                // within TimeToClose, the earlier timer closes it early.
                StartCoroutine(ClosePanel());
                SetClose = true;
            }
        }
        else
        {
            SetClose = false;
        }
    }

    IEnumerator ClosePanel()
    {
        yield return new WaitForSeconds(TimeToClose);
        DPanel.ClosePanel();
    }
}
