/*
 * Drives a loading screen. It picks one random tip index at Start, and SetTips or SetValues use
 * that index with SelectMapMenu.CurrentMap to show the matching tip text and sprite. Its
 * CanvasRenderers start invisible, and SetRenderers fades them fully in or out while toggling the
 * lock image. The object persists across scene loads and destroys SelectMapMenu.targetLoader once
 * any scene finishes loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadPanel : MonoBehaviour 
{
	[TextArea(1,10)]
	public string[] Tips;
	[TextArea(1,10)]
	public string[] Tips1;
	[TextArea(1,10)]
	public string[] Tips2;

	[Space(20)] 
	public Sprite[] SpritesTip0;
	public Sprite[] SpritesTip1;
	public Sprite[] SpritesTip2;
	/// <summary>
	/// Random index into Tips, chosen once in Start. Tips1, Tips2 and all three sprite arrays must
	/// have at least as many entries as Tips, or indexing them throws.
	/// </summary>
	int Index;

	[Space(10)]
	[Header("UI")]
	public Text TextTip;
	public Image ImageTip;


	[Space(5)]
	public Text TextProgress;
	public Scrollbar ScrollProgress;

	[Space(5)]
	public Image LockImage;


	[Space(10)]
	public bool SceneEdit;
	public CanvasRenderer[] Renderers;
	AsyncOperation Async;

	[Space(5)]
	public string LoadingMessage = "Loading...";
	public float RotateSpeed = 1;
	public float targetAlpha = 1;

	public int CurrentMap
	{
		get{ return SelectMapMenu.CurrentMap;}
	}

	void Awake()
	{
		SetRenderers (false);
		if(LockImage){LockImage.enabled = false;}
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += SceneHasLoaded;
	}
	void Update ()
	{

	}

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
		// Random.Range with int bounds excludes the upper bound, so with 5 tips Index is 0 to 4;
		// an empty Tips array gives 0.
		Index = Random.Range (0, Tips.Length);
		SetRenderers (false);



	}

	public void SetRenderers(bool State)
	{
		foreach(CanvasRenderer render in Renderers)
		{
			if(State)
			{
				render.SetAlpha (1);
			}
			else
			{
				render.SetAlpha (0);
			}

			// This runs once per renderer, so with an empty Renderers array the lock image is left
			// as it was.
			if(LockImage){LockImage.enabled = State;}
		}
	}
	public void SetLock(bool state)
	{
		if(LockImage){LockImage.enabled = state;}
	}

	void FixedUpdate () 
	{
		// Puts the bar handle back at the start on every physics step; progress is shown through
		// the bar's size instead.
		if(ScrollProgress){ScrollProgress.value = 0;}
	}

	void LateUpdate()
	{

		if(SelectMapMenu.Progress != null)
		{
		}

	}



	public void SetTips()
	{

		// A map number outside 0 to 2 matches no case and leaves the tip text and image unchanged.
		switch(SelectMapMenu.CurrentMap)
		{
		case 0:
			TextTip.text = Tips[Index];
			// A missing or destroyed sprite at Index tests false, so the first sprite of the same
			// array is shown instead.
			if(SpritesTip0[Index])
			{
				ImageTip.sprite = SpritesTip0[Index];
			}
			else
			{
				ImageTip.sprite = SpritesTip0[0];
			}
			break;
		case 1:
			TextTip.text = Tips1[Index];
			if(SpritesTip1[Index])
			{
				ImageTip.sprite = SpritesTip1[Index];
			}
			else
			{
				ImageTip.sprite = SpritesTip1[0];
			}
			break;
		case 2:
			TextTip.text = Tips2[Index];
			if(SpritesTip2[Index])
			{
				ImageTip.sprite = SpritesTip2[Index];
			}
			else
			{
				ImageTip.sprite = SpritesTip2[0];
			}
			break;
		}
	}

	public void SetValues(float Progress)
	{
		TextProgress.text = LoadingMessage;
		// Progress is expected to run from 0 to 1; for example, 0.4 fills 40 percent of the bar.
		ScrollProgress.size = Progress;
		ScrollProgress.value = 0;

		switch(SelectMapMenu.CurrentMap)
		{
		case 0:
			TextTip.text = Tips[Index];
			if(SpritesTip0[Index])
			{
				ImageTip.sprite = SpritesTip0[Index];
			}
			else
			{
				ImageTip.sprite = SpritesTip0[0];
			}
			break;
		case 1:
			TextTip.text = Tips1[Index];
			if(SpritesTip1[Index])
			{
				ImageTip.sprite = SpritesTip1[Index];
			}
			else
			{
				ImageTip.sprite = SpritesTip1[0];
			}
			break;
		case 2:
			TextTip.text = Tips2[Index];
			if(SpritesTip2[Index])
			{
				ImageTip.sprite = SpritesTip2[Index];
			}
			else
			{
				ImageTip.sprite = SpritesTip2[0];
			}
			break;
		}
	}


	void SceneHasLoaded(Scene arg0, LoadSceneMode arg1)
	{
		if(arg0.isLoaded)
		{
			// This fires for every loaded scene, not only the chosen map.
			GameObject.Destroy (SelectMapMenu.targetLoader);
		}
	}

	void OnDrawGizmos()
	{
		if(SceneEdit && Renderers != null)
		{
			foreach(CanvasRenderer render in Renderers)
			{
				if(render != null)
				{
					// While SceneEdit is on, the panel can be previewed in the editor at
					// targetAlpha.
					render.SetAlpha (targetAlpha);
				}
			}
		}
	}
}
