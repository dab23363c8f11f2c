/*
 * Plays a timed animation on an Animator by setting a named bool parameter true, waiting
 * ExecutionTime seconds, then setting it false. A click on ActionButton or a call to Execute
 * starts it. SetAnim works as a busy flag, so a request that arrives while one is playing is
 * ignored, though state is still written: true from Execute and false from a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationPanel : MonoBehaviour
{
    public Animator Anim;
    public string[] BoolParameterName = new string[] { "DefaultParameter" };
    private bool SetAnim;
    public float ExecutionTime = 1.5f;
    public int IndexAction = 1;
    [Space(10)] public Button ActionButton;
    public bool state { get; set; }
    private Camera CurrentCamera;

    void Start()
    {
        ActionButton.onClick.AddListener(ActionClick);
    }

    void Update()
    {
        // Camera.main is looked up each frame until it returns a camera, so a camera created later
        // is still picked up.
        if (!CurrentCamera)
        {
            CurrentCamera = Camera.main;
        }
    }

    public void Execute(int index)
    {
        if (!SetAnim)
        {
            SetAnim = true;

            StartCoroutine(PlayAnimation(index));
        }

        state = true;
    }

    void ActionClick()
    {
        if (!SetAnim)
        {
            SetAnim = true;
            StartCoroutine(PlayAnimation(IndexAction));
        }

        state = false;
    }

    IEnumerator PlayAnimation(int index)
    {
        // An index outside BoolParameterName (the default array has one entry, while IndexAction
        // defaults to 1) plays nothing and frees the panel for the next request.
        if (index < 0 || index >= BoolParameterName.Length)
        {
            SetAnim = false;
            yield break;
        }

        Anim.SetBool(BoolParameterName[index], true);

        // With the default 1.5 the parameter stays true for 1.5 seconds of scaled time before
        // being cleared.
        yield return new WaitForSeconds(ExecutionTime);

        Anim.SetBool(BoolParameterName[index], false);

        SetAnim = false;
    }
}
