/*
 * Singleton that spawns a floating TextEffect under Parent for each granted reward. Each frame it
 * rescales the inspector TargetPosition by the ratio of the screen size to ReferenceResolution. As
 * a result the text flies to the same relative spot at any resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardActionEffect : MonoBehaviour {

	[SerializeField]
	private TextEffect EffectPrefab;

	[Space(10), SerializeField]
	private RectTransform Parent;
	[SerializeField]
	private Vector2 TargetPosition;
	private Vector2 startTargetResolution, Difference;

	[Space(10), SerializeField]
	private float Duration = 0.5f;
	[SerializeField]
	private float MoveSpeed = 20, SmoothColorSpeed = 20;

	[Space(10), SerializeField]
	private bool PositionByResolution = true;
	[SerializeField]
	private Vector2 ReferenceResolution = new Vector2 (1280, 800);

	public static RewardActionEffect RAEffect{ get; set; }

	void Awake () {
		RAEffect = this;
	}

	void Start () {
		startTargetResolution = TargetPosition;
	}

	void Update () {
		// At 1920x1200 against 1280x800 the factor is (1.5, 1.5), so a target of (100, 50) becomes
		// (150, 75).
		Difference = new Vector2 (Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);
		TargetPosition = new Vector2 (startTargetResolution.x * Difference.x, startTargetResolution.y * Difference.y);
	}

	public void RewardEffect (string message, Vector2 startPosition, Color color) {
		TextEffect newEffect = Instantiate (EffectPrefab, Parent) as TextEffect;

		newEffect.TextShow.color = color;
		// The text moves at MoveSpeed, has scale speed 0 and counts up at 10 per fixed step when
		// the prefab uses numeric interpolation.
		newEffect.SetParams (message, MoveSpeed, 0, startPosition, TargetPosition, Vector3.one, 10);
		newEffect.duration = Duration;
	}


}
