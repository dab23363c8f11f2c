/*
 * Lets the nearest tagged object board and leave this spacecraft. Each frame, Update gathers
 * colliders within EnterDistance, picks the closest tagged one as TargetObject, probes four
 * directions for clear exits, then drives the shared InteractionManager's button. EnterButton,
 * reached from the E key or the manager's button, toggles InteractionState. While that flag is
 * set, Update starts EnterTarget; on the first frame after it clears, Update places the target at
 * an exit and switches the craft off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Spacecraft))]
public class SpacecraftInteraction : MonoBehaviour {
    private GameManager GM;
    private InteractionManager IM;
    /// <summary>
    /// Stays at Infinity until a target is measured, so EnterButton's distance check fails before
    /// any target exists.
    /// </summary>
    private float DistToTarget = Mathf.Infinity;
    [Header("Settings")]
    public float EnterDistance = 10;
    public string[] DetectedTags = new string[4] { "Player", "Enemy", "Friend", "Friendly" };
    public Transform TargetPosition;
    Transform TargetExitPos;
    [Space(10f)]
    public float EnterDuration = .5f;
    public List<Transform> ExitPositions = new List<Transform>(5);
    [Space(10f)]
    public float ExitDetectionDistance = 8;
    /// <summary>
    /// Clear-exit flags by direction: 0 forward, 1 back, 2 right, 3 left; true means the ray hit
    /// nothing.
    /// </summary>
    bool[] VectorDetection = new bool[4];
    [Space(10f)]
    public bool UseOtherButton;
    public int IndexOtherButton;
    [Space(10f)]
    public bool ShowGizmos;

    GameObject TargetObject;
    Quaternion TargetEnterRotation;
    /// <summary>
    /// Set when boarding starts and cleared once the exit is placed, so the exit steps run once per
    /// boarding.
    /// </summary>
    bool Enter;
    Collider[] Colliders;
    Spacecraft MainSpacecraft;
    bool InteractionState;
    bool SetExit;
    /// <summary>
    /// Stops the out-of-range button hide from repeating each frame; it is cleared whenever the
    /// target is back in range.
    /// </summary>
    bool SetExitButton;
    /// <summary>
    /// The earliest time EnterButton accepts another toggle, giving a one-second cooldown.
    /// </summary>
    float NextEnter;

    [System.NonSerialized]
    public bool PlayerInside;

    void Start() {
		GM = GameManager.GManager;
		MainSpacecraft = GetComponent<Spacecraft>();
		VectorDetection = new bool[4];
        IM = InteractionManager.IManager;
        IM.InteractionButton.onClick.AddListener(EnterButton);
    }

    void Update() {
        Colliders = Physics.OverlapSphere(transform.position, EnterDistance); // Detect tags around the object

        DetectPotentialTargets();
        DetectExit();

        if (TargetObject) {
            if (TargetObject.tag == GM.PlayerTag) {
                PlayerInside = true;

                if (InteractionState) {
                    // While the player is aboard, reports this craft's health to the GameManager
                    // each frame.
                    GM.SetTargetHealth(MainSpacecraft.Health, this.gameObject);
                }
            } else {
                PlayerInside = false;
            }

            DistToTarget = Vector3.Distance(transform.position, TargetObject.transform.position);

            // When not boarded, shows the button in range; out of range, hides it and releases
            // InteractionObject once until the target returns.
            if(!InteractionState){
                if (DistToTarget <= EnterDistance) {
                    IM.InteractionObject = gameObject;
                    IM.SetInteractionButton(true);
                    SetExitButton = false;
                }else {
                    if(!SetExitButton){
                        IM.SetInteractionButton(false);
                        IM.InteractionObject = null;
                        SetExitButton = true;
                    }
                }
            }else {
                // When boarded, the button shows only while the craft is landed, matching
                // EnterButton's InLand check.
                if(UseOtherButton){
                    IM.SetOtherButton(true, IndexOtherButton);
                }
					
					if(MainSpacecraft.InLand) {

						IM.SetInteractionButton(true);

					} else {
						IM.SetInteractionButton(false);
					}
            }

            // A new EnterTarget instance starts on each boarded frame; the named StopCoroutine
            // below ends all of them.
            if (InteractionState) {
                StartCoroutine("EnterTarget");
                SetExit = false;
            } else {
                StopCoroutine("EnterTarget");

                // Enter marks a finished boarding, and SetExit blocks repeats until the next
                // boarding.
                if (!SetExit) {
                    if (Enter) {
                        SetTargetInExitPos();
                        MainSpacecraft.TargetCamera.gameObject.SetActive(false);
                        MainSpacecraft.SwitchedOn = false;
                        Enter = false;
                        SetExit = true;
                    }
                }
            }

        } else {
            PlayerInside = false;
        }

        // Caps the list at five by dropping the last entry, at most one per frame.
        if (ExitPositions.Count > 5) {
            ExitPositions.RemoveAt(ExitPositions.Count - 1);
        }

        if (Input.GetKeyDown(KeyCode.E)) {
            EnterButton();
        }
    }

    void DetectPotentialTargets() {
        // Keeps the closest tagged collider, with ties going to the later one because of <=. An
        // earlier target stays until a tagged collider is at least as close, even after it leaves
        // the sphere.
        foreach (Collider collider in Colliders) {
            if (Array.IndexOf(DetectedTags, collider.tag) != -1) {
                if (!TargetObject) {
                    TargetObject = collider.gameObject;
                }

                if (Vector3.Distance(transform.position, collider.transform.position) <= Vector3.Distance(transform.position, TargetObject.transform.position)) {
                    TargetObject = collider.gameObject;
                }
            }
        }
    }

    void SetTargetInExitPos(){
        // Takes the last clear direction that has a matching exit, and only when there are at
        // least four exits: with forward and right clear, exit 2 wins.
        for (int i = 0; i < ExitPositions.Count; i++) {
            if (ExitPositions.Count >= VectorDetection.Length && i < VectorDetection.Length && VectorDetection[i]) {

                TargetExitPos = ExitPositions[i];
            }
        }

        // If no direction is clear, TargetExitPos keeps its earlier value, or falls back to the
        // first exit point on a first exit.
        if (!TargetExitPos && ExitPositions.Count > 0) {
            TargetExitPos = ExitPositions[0];
        }
        // Interact false goes out before unparenting and moving; receivers without that method are
        // ignored.
        TargetObject.SendMessage("Interact", false, SendMessageOptions.DontRequireReceiver);
        TargetObject.transform.parent = null;
        if (TargetExitPos) {
            TargetObject.transform.position = TargetExitPos.position;
        }
        TargetObject.transform.rotation = Quaternion.identity;
    }

    IEnumerator EnterTarget() {
        // Signals the target and powers the craft at once, but moves and parents the target to
        // TargetPosition only after EnterDuration.
        TargetObject.SendMessage("Interact", true, SendMessageOptions.DontRequireReceiver);
        MainSpacecraft.TargetCamera.gameObject.SetActive(true);
        MainSpacecraft.SwitchedOn = true;
        yield return new WaitForSeconds(EnterDuration);
        TargetObject.transform.position = TargetPosition.position;
        TargetObject.transform.parent = transform;
    }

    void DetectExit() {
        // Each ray marks its direction clear when nothing is hit within ExitDetectionDistance of
        // the craft's position.
        RaycastHit hit;

        //if Detect raycast
        if (Physics.Raycast(transform.position, transform.forward, out hit, ExitDetectionDistance)) { // Detected foward
            VectorDetection[0] = false;
        } else {
            VectorDetection[0] = true;
        }

        if (Physics.Raycast(transform.position, -transform.forward, out hit, ExitDetectionDistance)) { // Detected back
            VectorDetection[1] = false;
        } else {
            VectorDetection[1] = true;
        }

        if (Physics.Raycast(transform.position, transform.right, out hit, ExitDetectionDistance)) { // Detected right
            VectorDetection[2] = false;
        } else {
            VectorDetection[2] = true;
        }

        if (Physics.Raycast(transform.position, -transform.right, out hit, ExitDetectionDistance)) { // Detected left
            VectorDetection[3] = false;
        } else {
            VectorDetection[3] = true;
        }
    }

    public void EnterButton() {
        // Toggles only when landed, within EnterDistance of the last measured target, and past the
        // cooldown; boarding also sets Enter for the later exit.
        if (MainSpacecraft.InLand) {
            if (DistToTarget <= EnterDistance) {
                if (Time.time > NextEnter) {
                    NextEnter = Time.time + 1f;
                    if (!InteractionState) {
                        InteractionState = true;
                        Enter = true;
                    } else {
                        InteractionState = false;
                    }
                }
            }
        }
    }

    void OnDrawGizmos() {
        if (ShowGizmos) {
            // Draws the same four probe rays once per non-null exit point, so they show only when
            // at least one is assigned.
            foreach (Transform position in ExitPositions) {
                if (position != null) {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawRay(transform.position, transform.forward * ExitDetectionDistance);
                    Gizmos.DrawRay(transform.position, -transform.forward * ExitDetectionDistance);
                    Gizmos.DrawRay(transform.position, transform.right * ExitDetectionDistance);
                    Gizmos.DrawRay(transform.position, -transform.right * ExitDetectionDistance);
                }
            }
        }
    }
}
