/*
 * Saves a best wave of 12 under index 1, reads it back, expects 0 for index 0, then deletes the
 * data and checks it is gone.
 */
using Xunit;

public class SaveTests : World
{
    [Fact]
    public void Saves_go_to_a_dat_file_in_persistentDataPath_and_load_back()
    {
        BestWaveData.SaveData(1, 12);

        Assert.True(Saved("BestWaveData"));
        Assert.Equal(12, BestWaveData.GetBestWave(1));
        Assert.Equal(0, BestWaveData.GetBestWave(0));
        SerializationManager.DestroyData("BestWaveData");
        Assert.False(SerializationManager.DataExist("BestWaveData"));
    }
}
