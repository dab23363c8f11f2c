using System;
using UnityEngine;

/*SCRIPT INICIAL PARA EL SISTEMA DE ESTRELLAS, PERO TIENE UN ALCANCE LIMITADO, FUE REEMPLAZADO POR UN SISTEMA DE ESTRELLAS POR MAPA*/
public class StarSystem : MonoBehaviour
{
    /// <summary>
    /// One count per scene index; Pause.sceneIndex must be 0 to 2.
    /// </summary>
    public static int[] StarCounts = new int[3];
    public static int starCount { get { return StarCounts[Pause.sceneIndex]; } }

    private static string SavePath = "StarIndex";
    public static string savePath { get { return SavePath; } }

    void Start ()
    {
        AddStar.StarTaked += StarTaked;
        LoadData();
    }

    private void StarTaked(object sender, EventArgs Arg)
    {
        // Reloads before incrementing so a count saved elsewhere since Start is not overwritten by
        // a stale copy.
        LoadData();
        StarCounts[Pause.sceneIndex]++;
        SaveData();
    }

    void SaveData()
    {
        SerializationManager.SaveData(StarCounts, SavePath);
    }
    void LoadData()
    {
        if(SerializationManager.DataExist(SavePath))
        {
            StarCounts = SerializationManager.LoadData<int[]>(SavePath);
        }
    }
    void OnDestroy()
    {
        AddStar.StarTaked -= StarTaked;
    }
}
