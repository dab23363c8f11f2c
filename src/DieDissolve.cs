using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ObjectID))]
public class DieDissolve : MonoBehaviour 
{
    [System.Serializable]
    public class RangeMaterial
    {
        public float EndValue;
        public float startValue = 1; 
    }

    private ObjectID OID;

    public Renderer[] Renderers; //Users can put other objects like head, eyes, etc...
    public RangeMaterial Values;

    private bool SetC;
    private bool Set;

    public float DissolveSpeed = 0.5f;
    public float WaitToDissolve = 1.5f;

    [Space(10f)]
    public string DissolveProperty = "_Dissolve"; //work only if the shaders are RFX1 Dissolve, be sure to rename this in the others supported shaders (_Cutoff, _BurnAmount)

	void Start ()
    {
        OID = GetComponent<ObjectID>();
    }
	
	void Update () 
    {
        // SetC makes sure the delay coroutine starts only once, on the first frame health reaches
        // 0.
        if (OID.Health <= 0 && !SetC)
        {
            StartCoroutine(SetDisolve());
            SetC = true;
        }

        if (Set)
        {
            foreach (Renderer Rend in Renderers)
            {
                for (int i = 0; i < Rend.materials.Length; i++)
                {
                    // Each material steps toward EndValue by DissolveSpeed * deltaTime * 75 per
                    // frame. At 0.5 and 60 fps that is about 0.625 per frame. Using
                    // Renderer.materials creates instance copies, so other objects sharing a
                    // material are left unchanged.
                    Rend.materials[i].SetFloat(DissolveProperty, Mathf.MoveTowards(Rend.materials[i].GetFloat(DissolveProperty), Values.EndValue, DissolveSpeed * Time.deltaTime * 75f));
                }
            }
        }
    }

    IEnumerator SetDisolve()
    {
        yield return new WaitForSeconds(WaitToDissolve);
        Set = true;
    }
}
