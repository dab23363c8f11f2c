/*
 * Runs a capture zone whose single value, ConquestPointState, moves toward 1 while only
 * allied-tagged units are inside and toward -1 while only enemy-tagged units are inside. Trigger
 * enter and exit events fill a list of tracked colliders, and Update rebuilds the allied and enemy
 * presence flags from that list every frame. Those flags choose contested, capturing or losing,
 * and the result drives the flag material color. While the "Player" object is inside, this point
 * also updates the shared ManagerConquest scrollbar, text and handler color.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class ConquestPoint : MonoBehaviour {
	// Actions
	[System.NonSerialized]
	public float ConquestPointState;
    public bool AlliedConquered;
    public bool EnemyConquered;
	/// <summary>
	/// True while allied and enemy units are both inside; it blocks capturing and the player-facing
	/// state UI.
	/// </summary>
	private bool Ambiguous;

	[Header("Settings")]
	public float ActionDistance = 10.0f;		// The distance of action

	[Space(10)]
	public Renderer FlagRenderer;				// The renderer of flag
	public int MaterialIndex;					// The material index

	/// <summary>
	/// Colliders with an allied or enemy tag currently inside the trigger; entries that are
	/// destroyed or disabled are pruned in Update.
	/// </summary>
	private System.Collections.Generic.List<Collider> Objects = new System.Collections.Generic.List<Collider>();

	private GameManager GM;						// Get the GM
	private ManagerConquest MC;					// Get the MC
	[HideInInspector]
	public SphereCollider MainSphereCollider;	// Local Sphere Collider

	private float DistToNearPlayer;				// Get the near player distance
	private GameObject PlayerObject;			// Local player object

	private bool AlliedInside;					// Allied tags in array
	private bool EnemyInside;					// Enemy tags in array

	private Material InstancedMaterial;					// Instanced material of FlagRender

	void Start () {
		MainSphereCollider = GetComponent<SphereCollider>();
		MC = ManagerConquest.ManagerC;
		GM = GameManager.GManager;
		// Renderer.materials hands back per-renderer instances, so color changes on this material
		// affect only this flag.
		InstancedMaterial = FlagRenderer.materials[MaterialIndex];

		// If both flags are ticked, the enemy branch runs last, so the state starts at -1.
		if(AlliedConquered){
            MC.SetHandlerColor(MC.AlliedColor);
			ConquestPointState = 1;
		}
		if(EnemyConquered){
            MC.SetHandlerColor(MC.EnemyColor);
            ConquestPointState = -1;
        }
	}

	void Update () {
		// Reapplied every frame so the zone stays a trigger of the configured size even if changed
		// at runtime.
		MainSphereCollider.isTrigger = true; 
		gameObject.layer = 2; // IgnoreRaycast
		MainSphereCollider.radius = ActionDistance;	// Just to see in inspector, not need put scalar 1

		FlagRenderer.materials[MaterialIndex] = InstancedMaterial;	// Get the material instanced

		// Destroyed units send no OnTriggerExit either; the loop below sets the flags again for
		// the units still inside.
		if(Objects.RemoveAll(C => !C) > 0){
			AlliedInside = false;
			EnemyInside = false;
		}

		SendMessageForPlayers();

		// check all object is enabled and get the object inside
		if(Objects.Count > 0){
			// Iterates a copy because disabled colliders are removed from the list inside the
			// loop.
			foreach(Collider C in Objects.ToArray()){
				if(!C.enabled){
					if(System.Array.IndexOf(GM.AlliedTags, C.tag) != -1){
						AlliedInside = false;
					}
					if(System.Array.IndexOf(GM.EnemyTags, C.tag) != -1){
						EnemyInside = false;
					}
					if(C.tag == "Player"){
						PlayerObject = null;
						MC.SetConquistGUI(false);
					}
					Objects.Remove(C);
				}
			}
		}

		// The presence flags are only set true here; they are cleared only when a collider leaves,
		// is disabled or is destroyed, and this loop restores them for whatever remains.
		for(int i = 0; i < Objects.Count; i++){
			if(System.Array.IndexOf(GM.AlliedTags, Objects[i].tag) != -1){
				AlliedInside = true;
			}
			if(System.Array.IndexOf(GM.EnemyTags, Objects[i].tag) != -1){
				EnemyInside = true;
			}
		}

		if(AlliedConquered){
			if(!Ambiguous && PlayerObject){
				MC.SetConquistGUI(false);
			}
		}else{
			if(PlayerObject)
				MC.SetConquistGUI(true);
		}	
		
		// Contested: the state value is left unchanged, and ManagerConquest only flashes the
		// handler between allied and enemy colors.
		if(AlliedInside && EnemyInside){		// Ambiguous case
			if(PlayerObject){
				MC.Interruption(this, true);
			}else{
				MC.Interruption(this, false);
			}
			Ambiguous = true;
		}else{
			Ambiguous = false;
		}
		
		if(!Ambiguous){
			// Example: ConquestSpeed 0.2 at 60 fps gives 0.2 × 0.0167 × 75 ≈ 0.25 per frame, so
			// going from 0 to 1 takes about 4 frames.
			if(AlliedInside && !EnemyInside && !AlliedConquered){	// Allied considtion
				if(PlayerObject){
					Conquering(true);
				}else{
					Conquering(false);
				}
			}
			if(EnemyInside && !AlliedInside && !EnemyConquered){	// Enemy condition
				if(PlayerObject){
					LosingConquist(true);
				}else{
					LosingConquist(false);
				}
			}
		}

		// When the player is inside a contested zone, neither method runs, so the flag color and
		// the conquered flags stay as they were.
		if(PlayerObject)	// show action UI			
		{
             if (!Ambiguous)
             {
                SetConqueringUI();
			 }
		}else{
			SetConquering();	// Just set the action
		}
	}

	// call a method in players
	private void SendMessageForPlayers () {
		for(int i = 0; i < Objects.Count; i++)
			Objects[i].SendMessage("InConquistPoint", SendMessageOptions.DontRequireReceiver);
	}

	
	private void OnTriggerEnter(Collider Other){
		// Only allied or enemy tags are tracked; a "Player" collider still shows the GUI and
		// becomes PlayerObject even if its tag is in neither array.
		if(System.Array.IndexOf(GM.AlliedTags, Other.tag) != -1 || System.Array.IndexOf(GM.EnemyTags, Other.tag) != -1){
			Objects.Add(Other);
		}
		if(Other.tag == "Player"){
			MC.SetConquistGUI(true);
			PlayerObject = Other.gameObject;
		}

        if (AlliedConquered)
        {
            MC.SetHandlerColor(MC.AlliedColor);
        }
        if (EnemyConquered)
        {
            MC.SetHandlerColor(MC.EnemyColor);
        }
	}
	private void OnTriggerExit(Collider Other){
		if(System.Array.IndexOf(GM.AlliedTags, Other.tag) != -1 || System.Array.IndexOf(GM.EnemyTags, Other.tag) != -1){
			// Clears the whole side's flag even if others of that side remain; the next Update
			// sets it again from the list.
			Objects.Remove(Other);
			if(System.Array.IndexOf(GM.AlliedTags, Other.tag) != -1){
				AlliedInside = false;
			}
			if(System.Array.IndexOf(GM.EnemyTags, Other.tag) != -1){
				EnemyInside = false;
			}
			if(Other.tag == "Player"){
				MC.SetConquistGUI(false);
				PlayerObject = null;
			}
		}
	}

	/// <summary>
	/// Keeps the radius in step with ActionDistance in the editor, where Start has not run.
	/// </summary>
	private void OnDrawGizmos () {
		if(!MainSphereCollider){
			MainSphereCollider = GetComponent<SphereCollider>();
		}else{
			MainSphereCollider.radius = ActionDistance;
		}
	}

	// Update action UI and state
	private void SetConqueringUI () {
		// AlliedConquered and EnemyConquered are derived from the state every call: only values
		// approximately equal to ±1 count as owned, and |state| < 0.1 counts as neutral.
		if(Mathf.Approximately(ConquestPointState, 1)){				// ALlied conquered
			InstancedMaterial.color = Color.Lerp(InstancedMaterial.color, MC.AlliedColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			EnemyConquered = false;
			AlliedConquered = true;
		}else{
			AlliedConquered = false;
		}
		// Example: a state of 0.5 turns the handler toward the allied color and shows
		// "Conquering", but the flag keeps its color until the state reaches 1.
		if(ConquestPointState > 0.1f){
            MC.ConquestScrollHandler.color = Color.Lerp(MC.ConquestScrollHandler.color, MC.AlliedColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			MC.Conquered();
		}
		if(ConquestPointState < 0.1f && ConquestPointState > -0.1f){
            MC.ConquestScrollHandler.color = Color.Lerp(MC.ConquestScrollHandler.color, MC.NeutralColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			InstancedMaterial.color = Color.Lerp(InstancedMaterial.color, MC.NeutralColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			MC.Neutral();
			AlliedConquered = false;
			EnemyConquered = false;
		}
		if(Mathf.Approximately(ConquestPointState, -1)){ // Enemy conquered
			InstancedMaterial.color = Color.Lerp(InstancedMaterial.color, MC.EnemyColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			AlliedConquered = false;
			EnemyConquered = true;
		}else{
			EnemyConquered = false;
		}
		if(ConquestPointState < -0.1f){
            MC.ConquestScrollHandler.color = Color.Lerp(MC.ConquestScrollHandler.color, MC.EnemyColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			MC.LostConquest();
		}	
	}

	/// <summary>
	/// Same ownership rules as SetConqueringUI, but it only touches the flag material and never the
	/// shared UI.
	/// </summary>
	private void SetConquering () {	// Just set the state and flag color
		if(Mathf.Approximately(ConquestPointState, 1)){
			InstancedMaterial.color = Color.Lerp(InstancedMaterial.color, MC.AlliedColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			EnemyConquered = false;
			AlliedConquered = true;
		}else{
			AlliedConquered = false;
		}
		if(ConquestPointState < 0.1f && ConquestPointState > -0.1f){
			InstancedMaterial.color = Color.Lerp(InstancedMaterial.color, MC.NeutralColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			AlliedConquered = false;
			EnemyConquered = false;
		}
		if(Mathf.Approximately(ConquestPointState, -1)){
			InstancedMaterial.color = Color.Lerp(InstancedMaterial.color, MC.EnemyColor, MC.InterruptionChangeColorSpeed * Time.deltaTime * 75);
			AlliedConquered = false;
			EnemyConquered = true;
		}else{
			EnemyConquered = false;
		}
	}

	private void Conquering (bool PlayerInside) {
		ConquestPointState = Mathf.MoveTowards(ConquestPointState, 1.0f, MC.ConquestSpeed * Time.deltaTime * 75);
		if(PlayerInside){
            // The scrollbar shows how far the capture has gone in either direction, so both -0.6
            // and 0.6 show as 0.6.
            MC.ConquestScroll.size = Mathf.Abs(ConquestPointState);
		}
	}
	private void LosingConquist (bool PlayerInside) {
		ConquestPointState = Mathf.MoveTowards(ConquestPointState, -1.0f, MC.ConquestSpeed * Time.deltaTime * 75);
		if(PlayerInside){
            MC.ConquestScroll.size = Mathf.Abs(ConquestPointState);
		}
	}
}
