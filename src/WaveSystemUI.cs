using System;
using UnityEngine;
using UnityEngine.UI;

/*ADMINISTRA LOS SISTEMAS DE INTERFAZ GENERADOS POR EL SISTEMA DE OLEADAS*/
[RequireComponent(typeof(WaveSystem))]
public class WaveSystemUI : MonoBehaviour 
{
    [Space(10)]
    public Text[] TextBestWave;
    public Text[] TextWaveValue;
    public Text[] TextEnemiesKill;
    public Text[] TextBossKills;
    [Space(5)]
    public Text TextCountWaves;
    public Text TextRegresiveCount;

    public DynamicPanel RegresivePanel;
    public Text TextCoinsTaked;
    public Text TextGemsTaked;

    public string Prefix = "Wave";

    WaveSystem mainWaveS;
    GameManagerIsometric GMI;
    bool SetSaveData;
    int SavedEnemies, SavedBoss;

    [Space(10)]
    public float SmoothEffectSpeed = 0.02f;

    void Start ()
    {
        mainWaveS = GetComponent<WaveSystem>();
        GMI = GameManagerIsometric.GManagerI;

        AddStar.StarTaked += StarTakenEvent;

        // Removed in OnDestroy, so a destroyed match does not save again on a later exit.
        Pause.ExitSceneEvent += ExitScene;
    }

    void ExitScene(object sender, EventArgs e)
    {
        SaveData();
    }

    void StarTakenEvent(object sender, EventArgs e)
    {
        AddStarCount();
        SaveData();
    }


    /*EVENTOS DE FIN DE NIVEL*/
    void AddStarCount()
    {
        MapsData.AddStarsCount(SelectMapMenu.CurrentMap, 1);
    }

    void SaveData()
    {
        // Best wave and totals are passed to the per-map store each time a star is taken, the
        // player dies or the scene is exited; the totals add only the kills since the last save.
        MapsData.AddBestWaveCount(SelectMapMenu.CurrentMap, mainWaveS.BestWave);
        MapsData.AddDefeatedEnemies(SelectMapMenu.CurrentMap, mainWaveS.TotalEnemiesKill - SavedEnemies);
        MapsData.AddDefeatedBoss(SelectMapMenu.CurrentMap, mainWaveS.TotalBossKill - SavedBoss);
        SavedEnemies = mainWaveS.TotalEnemiesKill;
        SavedBoss = mainWaveS.TotalBossKill;
        Debug.Log("Mapa data saved");
    }

	void Update () 
    {
        foreach (var Text in TextBestWave)
        {
            Text.text = mainWaveS.BestWave.ToString();
        }
        foreach (var Text in TextWaveValue)
        {
            Text.text = mainWaveS.CurrentWaveCount.ToString();
        }
        foreach(var Text in TextEnemiesKill)
        {
            Text.text = mainWaveS.TotalEnemiesKill.ToString();
        }
        foreach(var Text in TextBossKills)
        {
            Text.text = mainWaveS.TotalBossKill.ToString();
        }
        if(TextCoinsTaked)
        {
            TextCoinsTaked.text = GameManagerIsometric.Coins.ToString();
        }
        if(TextGemsTaked)
        {
            TextGemsTaked.text = GameManagerIsometric.Gems.ToString();
        }

        // SetSaveData makes the save on player death happen once.
        if(GMI.Player.Dead && !SetSaveData)
        {
            SaveData();
            SetSaveData = true;
        }




        TextCountWaves.text = Prefix + " " + mainWaveS.CurrentWaveCount.ToString();
        if(mainWaveS.StartCount)
        {
            // Pads one-digit seconds, e.g. 7 shows "0 : 07", 12 shows "0 : 12".
            if(mainWaveS.CurrentTime >= 10)
            {TextRegresiveCount.text = "0 : " + mainWaveS.CurrentTime.ToString();}
            else
            {TextRegresiveCount.text = "0 : 0" + mainWaveS.CurrentTime.ToString();}

            TextRegresiveCount.color = SetAlpha(TextRegresiveCount.color, 1, SmoothEffectSpeed);

            RegresivePanel.OpenPanel();
        }
        else
        {
            TextRegresiveCount.color = SetAlpha(TextRegresiveCount.color, 0, SmoothEffectSpeed);

            RegresivePanel.ClosePanel();
        }
	}
    /*FUNCIÓN PARA CAMBIA EL COLOR DE ALGUN ELEMENTO DE FORMA SUAVE*/
    public Color SetAlpha(Color color, float TargetAlpha, float Speed)
    {
        Color newColor = color;
        // Fades alpha by Speed * 75 per second, e.g. 0.02 gives 1.5 per second, so a full fade
        // takes about 0.67 s.
        newColor = new Color(newColor.r, newColor.g, newColor.b, Mathf.MoveTowards(newColor.a, TargetAlpha, Speed * Time.deltaTime * 75));

        return newColor;
    }
    void OnDestroy()
    {
        AddStar.StarTaked -= StarTakenEvent;
        Pause.ExitSceneEvent -= ExitScene;
    }
}
