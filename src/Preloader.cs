/*
 * Shows a presentation panel, then fades to a loader panel and loads SceneName asynchronously,
 * filling ImageLoader and TextLoaderProgress as the load advances. All of this runs as one
 * coroutine started from Start. Both panel states are also set in Awake, so the loader panel is
 * hidden from the first frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Preloader : MonoBehaviour 
{
    [SerializeField] float PreloadTime = 2;
    [SerializeField] float InterfadeTime = 0.5f;
    [SerializeField] float TimeToLoad = 4;
    [SerializeField] public string SceneName = "Guard";

    [Space(10)]
    [Space(10)]
    [Header("UI")]
    [SerializeField] GameObject PresentPanel = default(GameObject);
    [SerializeField] GameObject LoaderPanel = default(GameObject);

    [Space(5)]
    [SerializeField] Image ImageLoader = default(Image);
    [SerializeField] Text TextLoaderProgress = default(Text);

    AsyncOperation loadOperation;
    
    FadeManager FM;

    bool SetLoad;
    int Counter;

    void Awake()
    {
        PresentPanel.SetActive(true);
        LoaderPanel.SetActive(false);
    }

    void Start()   
    {
        FM = FadeManager.FManager;

        PresentPanel.SetActive(true);
        LoaderPanel.SetActive(false);

        StartCoroutine(LoadScene());
    }

    void Update()
    {
        if (!SetLoad)
        {
            SetLoad = true;            
        }
    }

    /// <summary>
    /// The timeline is: wait PreloadTime, start the fade and show "0%", wait InterfadeTime, swap
    /// the panels, wait TimeToLoad, then load. With the defaults, loading starts 6.5 s after Start.
    /// </summary>
    System.Collections.IEnumerator LoadScene()
    {
        
        yield return new WaitForSeconds(PreloadTime);
        
        FM.SetInOutFade();
        TextLoaderProgress.text = "0%";
        
        yield return new WaitForSeconds(InterfadeTime);
        
        PresentPanel.SetActive(false);
        LoaderPanel.SetActive(true);

        yield return new WaitForSeconds(TimeToLoad);
        
        loadOperation = SceneManager.LoadSceneAsync(SceneName);
        while (!loadOperation.isDone)
        {            
            yield return new WaitForSeconds(0.05f);
            // Adds 0.1 to the reported progress before display. A progress of 0.45 gives a fill of
            // 0.55 and the text "55%". The bar is refreshed every 0.05 s until the operation is
            // done.
            ImageLoader.fillAmount = loadOperation.progress + 0.1f;
            TextLoaderProgress.text = string.Format("{0}%", (int)((loadOperation.progress + 0.1f) * 100.0f));
        }
    }

    [System.Serializable]
    public class EffectPanel
    {
        public DynamicPanel DPanel;
        public float delayTime = 1;
    }
}
