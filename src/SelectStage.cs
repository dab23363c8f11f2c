using UnityEngine;
using UnityEngine.UI;

//STAGE select system. very much customizable
//Here we can add info for the stages (Name, Preview, Target level, Best wave, secret levels, etc)
[RequireComponent(typeof(AudioSource))]
public class SelectStage : MonoBehaviour 
{
    /// <summary>
    /// Index starts at 0, and MoveLeft and MoveRight keep it within 0 to StageInfo.Length - 1.
    /// </summary>
    private int Index;

    [System.Serializable]
    public class StageArchive //How the archive looks
    {
        public bool Star1;
        public bool Star2;
        public bool Star3;

        [Space(10)]
        public string Name; //Level name
        public Sprite Preview; //Level preview

        public string TargetSceneName; //Name of next level
        public int BestWave; //best wave
    }

    [Space(5)]
    public StageArchive[] StageInfo;  //Archive of stages

    [Space(10), Header("Panels")]
    public RectTransform PanelContentImages; //Panel where all images are rendered
    private float StartPosX;

    [Space(10), Header("UI")]
    public Image[] ImagesShowStage; //Main image for showing level image
    public Text TextStageName; //Ui text for showing level name (Archive)
    public Text TextWave; //Ui text for showing level personal best wave(Archive)

    [Space(5)]
    public Sprite StarLessSprite; //Use this for render the star spirte desactivated
    public Sprite StarSprite; //Use this for render the star spirte activated

    [Space(10), Header("Buttons")]
    public Button SelectRightButton;
    public Button SelectLeftButton;

    [Space(5)]
    public Button StartGameButton;

    [Space(5)]
    public Button BackButton;

    public float ChangeStageSpeed = 20f; //How fast the stages moves
    public float ImageWidth = 310f; //Image width (Between images)

    [Space(10), Header("Audio")]
    public AudioClip SelectStageSound;
 
    AudioSource Audio;

    [Space(5)]
    public Image[] ImagesStar = new Image[3];

    // Use this for initialization
    void Start () 
    {
        SelectRightButton.onClick.AddListener(MoveRight);
        SelectLeftButton.onClick.AddListener(MoveLeft);

        StartGameButton.onClick.AddListener(StartGame);

        BackButton.onClick.AddListener(SetBack);

        //Get initial position
        StartPosX = PanelContentImages.anchoredPosition.x;
	}
	
	// Update is called once per frame
	void Update () 
    {
        //Smoothly move between images
        PanelContentImages.anchoredPosition = Vector2.MoveTowards(PanelContentImages.anchoredPosition,new Vector2((StartPosX+(ImageWidth*Index)), PanelContentImages.anchoredPosition.y), ChangeStageSpeed * Time.deltaTime * 75f);

        // StageInfo needs at least as many entries as ImagesShowStage, because image i always
        // shows stage i's preview.
        for (int i = 0; i < ImagesShowStage.Length; i++)
        {
            ImagesShowStage[i].sprite = StageInfo[i].Preview;
        }

        // StageInfo must be non-empty, because Index 0 is read here every frame.
        TextStageName.text = StageInfo[Index].Name;
        TextWave.text = "Wave " + StageInfo[Index].BestWave;

        // Each star flag picks the filled or the empty sprite, so ImagesStar needs three entries.
        if (StageInfo[Index].Star1)
            ImagesStar[0].sprite = StarSprite;
        else
            ImagesStar[0].sprite = StarLessSprite;

        if (StageInfo[Index].Star2)
            ImagesStar[1].sprite = StarSprite;
        else
            ImagesStar[1].sprite = StarLessSprite;

        if (StageInfo[Index].Star3)
            ImagesStar[2].sprite = StarSprite;
        else
            ImagesStar[2].sprite = StarLessSprite;
    }

    void MoveRight()
    {
        // At the last stage Index stays put instead of wrapping around.
        if (Index < StageInfo.Length-1)
        {
            Index++;
        }
    }

    void MoveLeft()
    {
        if(Index > 0)
        {
            Index--;
        }
    }

    void StartGame()
    {
        // The scene must be in the build settings, or LoadScene fails.
        UnityEngine.SceneManagement.SceneManager.LoadScene(StageInfo[Index].TargetSceneName);
    }

    void SetBack()
    {

    }
}
