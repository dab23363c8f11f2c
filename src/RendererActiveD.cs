/*
 * Mirrors a target object's own active flag onto canvas renderer alpha every frame: 1 when
 * TargetObject is active itself, 0 otherwise, whatever its parents' state.
 */
using UnityEngine;

public class RendererActiveD : MonoBehaviour
{

	[SerializeField] private GameObject TargetObject;
	[Space( 10 )]
	[SerializeField] private CanvasRenderer[] Renderers;

	public GameObject targetObject
	{
		get
		{
			return TargetObject;
		}
	}


	public CanvasRenderer[] renderers
	{
		get
		{
			return Renderers;
		}
	}


	private void Start()
	{
		SetRenderers();
	}


	private void Update()
	{
		SetRenderers();
	}


	private void SetRenderers()
	{
		foreach( CanvasRenderer cRend in Renderers )
		{
			if( TargetObject.activeSelf )
			{
				cRend.SetAlpha( 1 );
			}
			else
			{
				cRend.SetAlpha( 0 );
			}
		}
	}

}
