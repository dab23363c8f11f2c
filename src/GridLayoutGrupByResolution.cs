/*
 * Scales a GridLayoutGroup with screen width: Start records the padding, cell size and spacing set
 * in the editor, and each frame multiplies them by the ratio of Screen.width to
 * ReferenceResolution.x.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(GridLayoutGroup))]
public class GridLayoutGrupByResolution : MonoBehaviour {
    public Vector2 ReferenceResolution = new Vector2(1280, 800);
    GridLayoutGroup Grid;
    Vector2 Difference;
    Vector4 StartPadding;
    Vector2 StartCellSize;
    Vector2 StartSpacing;
    // Use this for initialization
    void Start () {
        Grid = GetComponent<GridLayoutGroup>();
        // The Vector4 holds left, right, top and bottom, the order RectOffset's constructor takes
        // them in.
        StartPadding = new Vector4(Grid.padding.left, Grid.padding.right,
             Grid.padding.top, Grid.padding.bottom
            );
        StartCellSize = new Vector2(Grid.cellSize.x,
              Grid.cellSize.y
            );

        StartSpacing = new Vector2(Grid.spacing.x,
                Grid.spacing.y);
    }
	
	// Update is called once per frame
	void Update () {
        // Only Difference.x is applied below, so height changes leave the grid unchanged. Example:
        // a width of 1920 against 1280 gives 1.5, turning a 100 by 50 cell into 150 by 75.
        Difference = new Vector2(Screen.width / ReferenceResolution.x,
            Screen.height / ReferenceResolution.y
            );
        // Padding is truncated to whole pixels: 7 times 1.5 gives 10.
        Grid.padding = new RectOffset(
            (int)(StartPadding.x * Difference.x), (int)(StartPadding.y * Difference.x),
            (int)(StartPadding.z * Difference.x), (int)(StartPadding.w * Difference.x));
        Grid.cellSize = new Vector2(StartCellSize.x * Difference.x,
            StartCellSize.y * Difference.x);
        Grid.spacing = new Vector2(StartSpacing.x * Difference.x,
            StartSpacing.y * Difference.x);
    }
}
