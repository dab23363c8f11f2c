using UnityEngine;

/*SISTEMA PARA OBTENER EL DATO DE LA OLEADA MÁS LARGA, FUE REEMPLAZADA POR UN SISTEMA DE DATOS POR MAPA*/
public class BestWaveData 
{
    private static string SaveDataPath = "BestWaveData";

    /// <summary>
    /// Stores the value at index as is, without comparing to the saved one; callers decide whether
    /// it is a new best.
    /// </summary>
    public static void SaveData(int index, int BestWaveValue)
    {
        // Three slots, one per scene index; a missing file starts all at zero.
        int[] BestWaveDatas = new int[3];
        if(SerializationManager.DataExist(SaveDataPath))
        {
            BestWaveDatas = SerializationManager.LoadData(BestWaveDatas, SaveDataPath) as int[];
        }

        BestWaveDatas[index] = BestWaveValue;

        SerializationManager.SaveData(BestWaveDatas, SaveDataPath);
    }
    public static int GetBestWave(int index)
    {
        int[] BestWaveData = new int[0];
        int WaveCount = 0;

        if(SerializationManager.DataExist(SaveDataPath))
        {
            BestWaveData = SerializationManager.LoadData(BestWaveData, SaveDataPath) as int[];
            // Returns 0 when nothing is saved yet.
            WaveCount = BestWaveData[index];
        }

        return WaveCount;
    }
}
