/*
 * Runs character selection. Once TargetCamera reaches the last DynamicCamera position, the dynamic
 * camera is switched off, arrows show, and a tap or click on one of CapsuleColliders sets
 * IndexSelected. The camera then eases to that capsule's CapsulePos entry and the Back and Select
 * buttons appear; Back clears the choice, and Select sets CharacterS and passes the index to
 * ManagerIntro.SetSwicht. After selection the camera visits SelectingPos for TimeToNearPos seconds
 * via SelectView, then returns to the capsule. While ManagerIntro.PlayerControl is set, camera
 * angles and positions are left alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class SelectCharacterManager : MonoBehaviour
{
    public WaypointsPenguin ManagerIntro;

    [Space(10)]
    public DynamicCamera DCamera;

    public GameObject[] Arrows;
    public Collider[] CapsuleColliders;

    public int IndexSelected;
    public bool CapsuleSelected;
    /// <summary>
    /// Set by SelectCharacter and never cleared here. Once it is true, arrows and buttons stay
    /// hidden and the selection branch runs.
    /// </summary>
    private bool CharacterS;

    private float CalSpeed;
    public Transform TargetCamera;
    public Vector3 CameraAngles;

    [Space(5)]
    public Vector3 UnselectPos;
    public Vector3 SelectingPos;

    [Space(5)]
    public Vector3[] CapsulePos;

    [Space(10)]
    [Header("UI")]
    public Button BackButton;
    public Button SelectCharacterButton;

    [Space(10)]
    [Header("Audio")]
    public AudioClip SelectSound;
    public AudioClip BackSound;
    private AudioSource Audio;

    private bool SetView;
    /// <summary>
    /// Lets the selection branch raise SetView only on its first frame, so the SelectingPos visit
    /// happens once.
    /// </summary>
    private bool SetC;
    private bool SelectingView;

    [Space(10)]
    [Header("Camera")]
    public float CameraSpeed = 0.2f;
    public float TimeToNearPos = 2f;

    private void Start()
    {
        Audio = GetComponent<AudioSource>();

        // Buttons
        BackButton.onClick.AddListener(Back);
        SelectCharacterButton.onClick.AddListener(SelectCharacter);
    }

    /// <summary>
    /// The dynamic camera is disabled once TargetCamera sits on the last entry of
    /// DCamera.Positions, checked per axis with Mathf.Approximately, so Positions must be
    /// non-empty. Disabling it is what unlocks arrows, picking and camera moves below.
    /// </summary>
    private void Update()
    {
        // HOTFIX - Deactivate Dynamic Camera
        if (Mathf.Approximately(TargetCamera.position.x, DCamera.Positions[DCamera.Positions.Length - 1].x))
        {
            if (Mathf.Approximately(TargetCamera.position.y, DCamera.Positions[DCamera.Positions.Length - 1].y))
            {
                if (Mathf.Approximately(TargetCamera.position.z, DCamera.Positions[DCamera.Positions.Length - 1].z))
                {
                    DCamera.enabled = false;
                }
            }
        }

        // Arrows
        foreach(GameObject g in Arrows)
        {
            if (!CharacterS)
            {
                // Arrows show only while the dynamic camera is off and no character has been
                // chosen.
                g.SetActive(!DCamera.enabled);
            }
            else
            {
                g.SetActive(false);
            }
        }

        // Buttons
        if (!CharacterS)
        {
            SelectCharacterButton.gameObject.SetActive(CapsuleSelected);
            BackButton.gameObject.SetActive(CapsuleSelected);
        }
        else
        {
            SelectCharacterButton.gameObject.SetActive(false);
            BackButton.gameObject.SetActive(false);
        }

        // Positions step by CameraSpeed × CalSpeed, so the speed counts twice: 0.2 × (0.2 × 0.02 ×
        // 75) = 0.06 units per frame. Angles use CalSpeed × 2 = 0.6 degrees.
        CalSpeed = CameraSpeed * Time.deltaTime * 75f;

        if (!DCamera.enabled)
        {
            // Angles
            if (!ManagerIntro.PlayerControl)
            {
                TargetCamera.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(TargetCamera.localEulerAngles.x, CameraAngles.x, CalSpeed * 2f),
                    Mathf.MoveTowardsAngle(TargetCamera.localEulerAngles.y, CameraAngles.y, CalSpeed * 2f),
                    Mathf.MoveTowardsAngle(TargetCamera.localEulerAngles.z, CameraAngles.z, CalSpeed * 2f));
            }

            // Idle
            if (!CharacterS)
            {
                // Position
                if (!ManagerIntro.PlayerControl)
                {
                    if (CapsuleSelected)
                    {
                        // CapsulePos is read at the index of the hit collider in CapsuleColliders,
                        // so it needs at least as many entries.
                        TargetCamera.localPosition = Vector3.MoveTowards(TargetCamera.localPosition, CapsulePos[IndexSelected], CameraSpeed * CalSpeed);
                    }
                    else
                    {
                        TargetCamera.localPosition = Vector3.MoveTowards(TargetCamera.localPosition, UnselectPos, CameraSpeed * CalSpeed);
                    }
                }

                # region SELECT METHODS
                // Picking is off while a capsule is selected; Back clears CapsuleSelected to allow
                // a new pick.
                if (!CapsuleSelected)
                {
                    SelectTouch();
                    SelectMouse();
                }
                #endregion
            }
            
            // Select Character
            else
            {
                // Corutine
                if (!SetC)
                {
                    SetView = true;
                    SetC = true;
                }

                // Position
                if (!ManagerIntro.PlayerControl)
                {
                    if (SelectingView)
                    {
                        TargetCamera.localPosition = Vector3.MoveTowards(TargetCamera.localPosition, SelectingPos, CameraSpeed * CalSpeed);
                    }
                    else
                    {
                        TargetCamera.localPosition = Vector3.MoveTowards(TargetCamera.localPosition, CapsulePos[IndexSelected], CameraSpeed * CalSpeed);
                    }
                }
            }
        }

        // SelectView is started by name each frame while SetView is true. It clears SetView after
        // TimeToNearPos, and Update then stops it.
        if (SetView)
        {
            StartCoroutine("SelectView");
        }
        else
        {
            StopCoroutine("SelectView");
        }
    }

    # region SELECT METHODS
    // Touch
    private void SelectTouch()
    {
        // MOVIL
        if (Input.touchCount > 0)
        {
            // Only the first touch is read, and it counts on every frame it is down, not just when
            // it begins.
            Touch touchImput = Input.GetTouch(0);
            Ray ray = Camera.main.ScreenPointToRay(touchImput.position);
            RaycastHit hit;

            for (int x = 0; x < CapsuleColliders.Length; x++)
            {
                // The same ray is cast once per collider and the nearest hit is compared to each
                // one, so a capsule behind another collider cannot be picked.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider == CapsuleColliders[x])
                    {
                        IndexSelected = x;
                        CapsuleSelected = true;

                        // Sound
                        if (SelectSound)
                        {
                            Audio.PlayOneShot(SelectSound);
                        }
                    }
                }
            }
        }
    }

    // Mouse
    private void SelectMouse()
    {
        // PC
        if (Input.GetButtonDown("Fire1"))
        {
            // Fire1 counts only on its press frame, and Camera.main must exist for the ray.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            for (int x = 0; x < CapsuleColliders.Length; x++)
            {
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider == CapsuleColliders[x])
                    {
                        IndexSelected = x;
                        CapsuleSelected = true;

                        // Sound
                        if (SelectSound)
                        {
                            Audio.PlayOneShot(SelectSound);
                        }
                    }
                }
            }
        }
    }
    #endregion

    private IEnumerator SelectView()
    {
        // While this is true, the selection branch aims at SelectingPos instead of the capsule.
        SelectingView = true;

        yield return new WaitForSeconds(TimeToNearPos);

        SelectingView = false;
        SetView = false;
    }

    // Back
    private void Back()
    {
        if (BackSound)
        {
            Audio.PlayOneShot(BackSound);
        }

        // Only the flag is cleared; IndexSelected keeps its value until the next pick.
        CapsuleSelected = false;   
    }

    // Select Player
    private void SelectCharacter()
    {
        // From the next frame, the buttons hide and the SelectingPos visit starts.
        CharacterS = true;
        ManagerIntro.SetSwicht(IndexSelected);
    }
}
