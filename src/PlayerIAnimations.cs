/*
 * Drives an Animator from the PlayerIsometric on the same object. Each Update pushes the walk axes
 * and the Reload, Fire, Switch, Die and Revive flags to the inspector-named parameters. It also
 * remaps the input axes into the character's facing quadrant. The die layer weight eases to Weight
 * while dead and back to StartWeight otherwise. The revive layer eases to reviveWeight while
 * reviving and to its startWeight otherwise. Reload, Fire and Switch are only read here.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerIsometric))]
public class PlayerIAnimations : MonoBehaviour 
{
    [Space(10)]
    public string WalkVParameterName  = "DefaultName";
    public string WalkHParameterName  = "DefaultName";
    public string ReloadParameterName = "DefaultName";
	public string FireReloadParameter = "DefaultName";
    public string SwitchParameterName = "DefaultName";
    public string DieParameterName = "DefaultName";
	public string ReviveParameterName = "DefaultName";

    public Animator Anim;

	public Settings DieSettings;

	[System.Serializable]
	public class Settings
	{
		[System.Serializable]
		public class AnimLayer
		{
			/// <summary>
			/// Weight is the goal while dead and StartWeight the goal otherwise. Smooth is the step
			/// per frame at 75 fps.
			/// </summary>
			public int Index = 0;
			public float Weight = 0f;

			public float Smooth = .05f;

			public float StartWeight = 1f;
		}

		public AnimLayer LayerWeigths;

		[System.Serializable]
		public class ReviveLayer
		{
			[SerializeField]
			private int      Index        = 2;
			[SerializeField]
			private float    ReviveWeight = 1f;

			[SerializeField]
			private float    Smooth       = .05f;

			[SerializeField]
			private float    StartWeight  = 1f;

			public int   index 
			{ 
				get
				{
					return Index;
				}
			}

			public float reviveWeight
			{
				get
				{
					return ReviveWeight;
				}
			}

			public float smooth
			{
				get
				{
					return Smooth;
				}
			}

			public float startWeight
			{
				get
				{
					return StartWeight;
				}
			}
		}

		public ReviveLayer ReviveWeights;
	}

	[System.NonSerialized]
	public bool Reload;
	[System.NonSerialized]
	public bool Fire;
	[System.NonSerialized]
	public bool Die;
	[System.NonSerialized]
	public bool Switch;

	bool Swichting;

	bool Revive;

    float WalkVertical;
    float WalkHorizontal;

    PlayerIsometric mainPlayerI;

	#region Properties

	public bool reload 
	{ 
		get
		{
			return Reload;
		}
	}

	public bool fire
	{ 
		get
		{
			return Fire;
		}
	}

	public bool die
	{ 
		get
		{
			return Die;
		}
	}

	public bool swicht
	{ 
		get
		{
			return Switch;
		}
	}

	public bool swichting
	{ 
		get
		{
			return Swichting;
		}
		set
		{
			Swichting = value;
		}
	}

	public bool revive
	{
		get
		{
			return Revive;
		}
	}

	public PlayerIsometric playerIsometric
	{
		get
		{
			return mainPlayerI;
		}
	}
	#endregion

	float V, H;

    // Use this for initialization
    void Start () 
	{
        mainPlayerI = GetComponent<PlayerIsometric>();

		// The revive layer starts hidden. Update then raises it toward startWeight while not
		// reviving. With Smooth 0.05 at 75 fps, going from 0 to 1 takes 20 frames.
		Anim.SetLayerWeight (DieSettings.ReviveWeights.index, 0);
	}

	float CurrentYEuler;

	// Update is called once per frame
	void Update ()
	{  
		Revive = mainPlayerI.reviveState;

        // V and H are sent before SetSectors refreshes them, so these floats show the previous
        // frame's remap.
        Anim.SetFloat(WalkVParameterName, V);
        Anim.SetFloat(WalkHParameterName, H);

		Anim.SetBool (ReloadParameterName, Reload);
		Anim.SetBool (FireReloadParameter, Fire);
		Anim.SetBool (SwitchParameterName, Switch);

        Anim.SetBool(DieParameterName, Die);
		Anim.SetBool (ReviveParameterName, Revive);

		SetSectors ();

        Die = mainPlayerI.Dead;

		if (Die)
		{
			Anim.SetLayerWeight (DieSettings.LayerWeigths.Index, Mathf.MoveTowards (Anim.GetLayerWeight(DieSettings.LayerWeigths.Index), DieSettings.LayerWeigths.Weight, DieSettings.LayerWeigths.Smooth * Time.deltaTime * 75));
		}
		else
        {
			if (!Revive)
			{
				Anim.SetLayerWeight (DieSettings.LayerWeigths.Index, Mathf.MoveTowards (Anim.GetLayerWeight(DieSettings.LayerWeigths.Index), DieSettings.LayerWeigths.StartWeight, DieSettings.LayerWeigths.Smooth * Time.deltaTime * 75));

				Anim.SetLayerWeight (DieSettings.ReviveWeights.index, Mathf.MoveTowards (Anim.GetLayerWeight (DieSettings.ReviveWeights.index), DieSettings.ReviveWeights.startWeight, DieSettings.ReviveWeights.smooth * Time.deltaTime * 75));
			}
			else
			{
				Anim.SetLayerWeight (DieSettings.ReviveWeights.index, Mathf.MoveTowards (Anim.GetLayerWeight (DieSettings.ReviveWeights.index), DieSettings.ReviveWeights.reviveWeight, DieSettings.ReviveWeights.smooth * Time.deltaTime * 75));
			}
        }
        
    }

    void SetSectors()
    {
        CurrentYEuler = transform.eulerAngles.y;

        // The ranges are open at both ends, so a yaw of exactly 0, 45, 135, 225 or 315 degrees
        // matches no branch and V and H keep their old values. Example: at a yaw of 90 degrees
        // with VAxis 1 and HAxis 0, V becomes 0 and H becomes -1.
        if (CurrentYEuler > 0f && CurrentYEuler < 45f)
        {
            V = mainPlayerI.VAxis;
            H = mainPlayerI.HAxis;
        }
        else if (CurrentYEuler > 315f && CurrentYEuler < 360f)
        {
            V = mainPlayerI.VAxis;
            H = mainPlayerI.HAxis;
        }
        else if (CurrentYEuler > 45f && CurrentYEuler < 135f)
        {
            V = mainPlayerI.HAxis;
            H = -mainPlayerI.VAxis;
        }
        else if (CurrentYEuler > 225f && CurrentYEuler < 315f)
        {
            V = -mainPlayerI.HAxis;
            H = mainPlayerI.VAxis;
        }
        else if (CurrentYEuler > 135f && CurrentYEuler < 225f)
        {
            V = -mainPlayerI.VAxis;
            H = -mainPlayerI.HAxis;
        }
    }

	public void SetRevive(bool state)
	{
		// Update overwrites this at its start with mainPlayerI.reviveState.
		Revive = state;
	}

	public void ReloadWeaponAnim(bool State)
	{
    }

}
