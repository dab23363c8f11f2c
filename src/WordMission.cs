/*
 * Shows a word as a row of letter images that light up as matching letters are collected. Start
 * builds one LetterUI entry and one instantiated image per character. TakeLetter marks a match,
 * refreshes the sprites from LettersSpritesManager and briefly opens ShowPanel. Every frame the
 * grid and ShowPanel rectangles are rescaled by the screen's ratio to ReferenceResolution. Once
 * every letter is taken, a sound plays and a check mark appears after WaitToCheckMark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]

public class WordMission : MonoBehaviour
{
    [System.Serializable] public class LetterUI
    {
        public char Letter;
        public bool Taked;

        public LetterUI(char letter, bool taked)
        {
            Letter = letter;
            Taked = taked;
        }

         /// <summary>
         /// TakeLetter uses this as a placeholder that is replaced when a match is found.
         /// </summary>
         public LetterUI()
        {
          
        }
    }

    [System.Serializable] public class LetterData
    {
        public LetterUI[] SaveLetters;

        /// <summary>
        /// ToArray builds a new array that holds the same LetterUI objects, so later Taked changes
        /// show through in it.
        /// </summary>
        public LetterData(List<LetterUI> letterList)
        {
            SaveLetters = letterList.ToArray();
        }

        public LetterData(LetterUI[] letterArray)
        {
            SaveLetters = letterArray;
        }
    }

    private static string SavePath = "LetterAndImages";

    public string Word = "Test";
    public float LetterSpacing = 10f;
    public float LetterSize = 30f;
    public float PanelHeight = 20f;
    public float PanelWidth = 30f;
    public float Padding = 10f;
    public bool isComplete { get; set;}

    [Space(5)] public GridLayoutGroup parent;
    public Image LetterPref;
    public Image CheckMark;

    private List<LetterUI> letters = new List<LetterUI>();

    private int CompletedLetters;
    private bool SetMark;
    private float StartSizeCheck;
    private float StartSpacingY;

    [Space(10)] public DynamicPanel ShowPanel;
    public float DownDistance = 20f;
    private Vector2 Difference;
    private float StartYPos;
    public float WaitToCheckMark = 1f;
    public float ShowDuration = 2f;

    private LettersSpritesManager LSM;
    private List<Image> Images = new List<Image>();

    [Space(5)] public AudioClip CompleteSound;
    private AudioSource Audio;

    [Space(10)] public Vector2 ReferenceResolution = new Vector2(1280, 800);

    [Space(10)] public bool TestTakeLetter;
    public char testChar = 'A';

    public static string savePath
    {
        get { return SavePath; }
    }

    private void Awake()
    {
        // The horizontal start axis fills rows left to right, and the starting vertical spacing is
        // saved as the base for rescaling.
        parent.startAxis = GridLayoutGroup.Axis.Horizontal;
        StartSpacingY = parent.spacing.y;
    }

    private void Start()
    {
        LSM = LettersSpritesManager.LSManager;

        SceneManager.sceneLoaded += ClearImages;

        Audio = GetComponent<AudioSource>();

        // StartRect.y at Start is the unscaled base height that Update multiplies by Difference.y.
        StartYPos = ShowPanel.StartRect.y;
        StartSizeCheck = CheckMark.rectTransform.sizeDelta.x;
        CheckMark.enabled = false;

        // At 1920x1200 against 1280x800, Difference is (1.5, 1.5).
        Difference = new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);

        SetGridLayout();

        // letters and Images grow together, so index i refers to the same character in both, and
        // UpdateWord depends on that.
        for (int i = 0; i < Word.Length; i++)
        {
            letters.Add(new LetterUI(Word[i], false));

            Image targetImage = Instantiate(LetterPref, parent.transform);

            Images.Add(targetImage);
        }

        UpdateSize();

        UpdateWord(false);
    }

    /// <summary>
    /// Any scene load empties Images, after which UpdateWord has no images to refresh.
    /// </summary>
    void ClearImages(Scene arg0, LoadSceneMode arg1)
    {
        Images.Clear();
    }

    void UpdateSize()
    {
        // StartRect scales spacing plus Padding by Difference.x, while OpenRect and mainRect scale
        // only Padding. With cell 45, spacing 15, padding 10, Difference 1.5 and four letters,
        // StartRect is 4*(45+25*1.5) = 330 wide and OpenRect is 4*(45+15+15) = 300 wide. Both are
        // (45+20)*1.5 = 97.5 high with the default PanelHeight.
        ShowPanel.StartRect.size = new Vector2(Word.Length * (parent.cellSize.x + (parent.spacing.x + Padding) * Difference.x),(parent.cellSize.y + PanelHeight) * Difference.y);

        ShowPanel.OpenRect.size = new Vector2(Word.Length * (parent.cellSize.x + (parent.spacing.x + Padding * Difference.x)), (parent.cellSize.y + PanelHeight) * Difference.y);

        if (ShowPanel.mainRect)
        {
            ShowPanel.mainRect.sizeDelta = new Vector2(Word.Length * (parent.cellSize.x + (parent.spacing.x + Padding * Difference.x)), (parent.cellSize.y + PanelHeight) * Difference.y);
            // The check mark is placed at the panel's current anchored position each frame.
            CheckMark.rectTransform.anchoredPosition = ShowPanel.mainRect.anchoredPosition;
        }

        CheckMark.rectTransform.sizeDelta = new Vector2(StartSizeCheck * Difference.x, StartSizeCheck * Difference.x);
    }

    private void Update()
    {
        Difference = new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);

        // OpenRect sits DownDistance (scaled) below StartRect. With StartYPos 100 and Difference.y
        // 1.5, the start y is 150 and the open y is 150 - 20*1.5 = 120.
        ShowPanel.StartRect.y = StartYPos * Difference.y;
        ShowPanel.OpenRect.y = ShowPanel.StartRect.y - DownDistance * Difference.y;

        SetGridLayout();

        UpdateSize();

        if (TestTakeLetter)
        {
            TakeLetter(testChar);
            TestTakeLetter = false;
        }

        // SetMark latches, so the sound and the check-mark coroutine start once. With an empty
        // Word, 0 equals 0 and this fires on the first frame.
        if (CompletedLetters == Word.Length && !SetMark)
        {
            StartCoroutine(SetCheckMark());

            if (CompleteSound)
            {
                Audio.PlayOneShot(CompleteSound);
            }

            SetMark = true;
        }
    }

    /// <summary>
    /// Changing Word after Start does not rebuild letters or images, but it does change the length
    /// used for sizing and for the completion check.
    /// </summary>
    public void SetWord(string word)
    {
        Word = word;
    }

    IEnumerator SetCheckMark()
    {
        yield return new WaitForSeconds(WaitToCheckMark);
        CheckMark.enabled = true;
    }

    public void TakeLetter(char letter)
    {
        LetterUI targetLetter = new LetterUI();

        // The first untaken letter that matches ignoring case is marked, so taking 't' twice in
        // "Test" marks both T's in order. The panel opens even when nothing matches.
        for (int i = 0; i < letters.ToArray().Length; i++)
        {
            if (!letters[i].Taked && string.Equals(letters[i].Letter.ToString().ToUpper(), letter.ToString().ToUpper()))
            {
                targetLetter = letters[i];
                targetLetter.Taked = true;
                CompletedLetters++;
                break;
            }
        }
        UpdateWord(true);
    }

    void SaveData()
    {
        SerializationManager.SaveData(new LetterData(letters),savePath);
    }

    void LoadData()
    {
        // Entries are copied by index up to the current letter count, so the saved array needs at
        // least that many entries.
        LetterData _letters = SerializationManager.LoadData<LetterData>(savePath);

        for (int i = 0; i < letters.Count; i++)
        {
            letters[i] = _letters.SaveLetters[i];
        }
    }

    void SetGridLayout()
    {
        parent.cellSize = new Vector2(LetterSize * Difference.x, LetterSize * Difference.x);
        parent.childAlignment = TextAnchor.MiddleCenter;
        parent.spacing = new Vector2(LetterSpacing * Difference.x, StartSpacingY * Difference.y);
    }

    void UpdateWord(bool state)
    {
        if (Images != null)
        {
            // The loop is bounded by Images but reads letters at the same index.
            for (int i = 0; i < Images.ToArray().Length; i++)
            {
                if (letters[i].Taked)
                {
                    if (LSM)
                    {
                        Images[i].sprite = LSM.GetOnLetter(letters[i].Letter);
                    }
                }
                else
                {
                    if (LSM)
                    {
                        Images[i].sprite = LSM.GetOffLetter(letters[i].Letter);
                    }
                }
            }
        }

        if (state)
        {
            StartCoroutine(ExecuteShowPanel());
        }
    }

    IEnumerator ExecuteShowPanel()
    {
        ShowPanel.OpenPanel();

        yield return new WaitForSeconds(ShowDuration);

        ShowPanel.ClosePanel();
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static sceneLoaded event from calling ClearImages on a destroyed
        // object.
        SceneManager.sceneLoaded -= ClearImages;

        StopCoroutine(ExecuteShowPanel());
    }
}
