/*
 * Loads SceneName directly or asynchronously and can show a panel with a spinning image and a
 * percentage. The object persists across loads through DontDestroyOnLoad. When the named scene has
 * loaded, OnSceneLoaded destroys the object held in the static MainG. StartLoad, set by both load
 * methods, gates the UI work in LateUpdate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public string SceneName = "StartSceneName";

    public float WaitTimeToLoad;

    [System.NonSerialized]
    public float LoadPorcent;

    bool StartLoad;

    bool StartLoadNormal;
    bool StartLoadAsync;

    AsyncOperation Async;

    [Space(10)]
    [Header("UI")]

    public bool UseUI;
    [Space(5)]
    public GameObject UIPanel;
    [Space(5)]
    public Image LoadImage;

    public Text TextLoadPorcent;

    [Space(10)]
    [Header("Settings")]

    public float RotationUIImageSpeed = 0.2f;

    // Use this for initialization
    void Awake()
    {
        // Both branches point MainG at this instance's object, so the loader that woke most
        // recently is the one destroyed.
        if (MainG == null)
        {
            MainG = gameObject;
        }
        else if (MainG != gameObject)
        {
            MainG = gameObject;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(this);

        SceneManager.sceneLoaded += OnSceneLoaded;

        if (UIPanel)
        {
            UIPanel.SetActive(false);
        }
    }

    private static GameObject MainG;


    // Update is called once per frame
    void LateUpdate()
    {
        if (UseUI && StartLoad)
        {
            // When UseUI is set, UIPanel, LoadImage and TextLoadPorcent must be assigned.
            UIPanel.SetActive(true);

            // A speed of 0.2 times 75 gives 15 degrees per second around the image's z axis.
            LoadImage.rectTransform.Rotate((Vector3.forward * RotationUIImageSpeed * Time.deltaTime) * 75);

            // Async is set only by LoadSceneAsync, so the text updates only on that path.
            // AsyncOperation.progress stops at 0.9 until activation, so the text reads at most
            // 90%.
            if (Async != null)
            {
                TextLoadPorcent.text = ((int)(Async.progress * 100)).ToString() + "%";
            }
        }
    }


    public void LoadSceneNormal()
    {
        SceneManager.LoadScene(SceneName);

        // The panel stays shown in LateUpdate until OnSceneLoaded destroys this object.
        StartLoad = true;
    }

    public void LoadSceneAsync()
    { 
        Async = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Single);

        StartLoad = true;
    }

    void OnSceneLoaded(Scene Arg0, LoadSceneMode Arg1)
    {
        // Only loading SceneName removes the loader; loads of other scenes leave it in place.
        if(Arg0.name == SceneName)
        {
            if (MainG)
            {
                DestroyImmediate(MainG);
            }
        }
    }

}
