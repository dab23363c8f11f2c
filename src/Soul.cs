/*
 * Mirrors three flags into the Animator bools Index0 to Index2 every frame. Each SoulIndex method
 * sets its own flag and clears the other two, so at most one is true, and all start false.
 */
using UnityEngine;

public class Soul : MonoBehaviour
{
    public Animator Anim;

    private bool Index0;
    private bool Index1;
    private bool Index2;

    private void Start()
    {

    }

    private void Update()
    { 
        Anim.SetBool("Index0", Index0);
        Anim.SetBool("Index1", Index1);
        Anim.SetBool("Index2", Index2);
    }

    public void SoulIndex0()
    {
        Index0 = true;
        Index1 = false;
        Index2 = false;
    }

    public void SoulIndex1()
    {
        Index0 = false;
        Index1 = true;
        Index2 = false;
    }

    public void SoulIndex2()
    {
        Index0 = false;
        Index1 = false;
        Index2 = true;
    }
}
