using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/*The main system for saving and loading, very simple but very important.
With this we can store values of our current object even between sessions
*/
public class SerializationManager : MonoBehaviour {

    /// <summary>
    /// Removes the data
    /// </summary>
    /// <param name="pathID">Path ID.</param>
    public static void DestroyData(string pathID)
    {
        // Every path is persistentDataPath/pathID.dat, so pathID is a bare file name without an
        // extension. For example, "stats" becomes .../stats.dat.
        if(File.Exists(Application.persistentDataPath + "/" + pathID + ".dat"))
        {
            File.Delete(Application.persistentDataPath + "/" + pathID + ".dat");
        }
    }

    /// <summary>
    /// Saves the data to the desired path.
    /// </summary>
    /// <param name="targetData">Target class</param>
    /// <param name="pathID">Sets the path (the ID of the saved .dat will be the name of the path)</param>
    public static void SaveData(object targetData, string pathID)
    {
        BinaryFormatter binFormatter = new BinaryFormatter();
        // File.Create overwrites any existing file with the same name.
        FileStream file = File.Create(Application.persistentDataPath + "/" + pathID + ".dat");

        // The runtime type of targetData must be marked Serializable for BinaryFormatter.
        binFormatter.Serialize(file,targetData);
        file.Close();
    }

    /// <summary>
    /// Loads the data from the desired path.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="currentObject">The class to save the data</param>
    /// <param name="pathID">Path ID.</param>
    public static object LoadData(object currentObject,string pathID)
    {
        if(File.Exists(Application.persistentDataPath + "/" + pathID + ".dat"))
        {
            BinaryFormatter binFormatter = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/" + pathID + ".dat", FileMode.Open);

            currentObject = binFormatter.Deserialize(file);
            file.Close();

            return currentObject;
        }
        return null;
    }

    /// <summary>
    /// When the file is missing this returns default(T), which is null for classes and zero for
    /// numbers. The cast throws if the stored type is not T.
    /// </summary>
    public static T LoadData<T>(string pathID)
    {
        if (File.Exists(Application.persistentDataPath + "/" + pathID + ".dat"))
        {
            BinaryFormatter binFormatter = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/" + pathID + ".dat", FileMode.Open);

            object currentObject = binFormatter.Deserialize(file);
            file.Close();

            return (T)currentObject;
        }
        return default(T);
    }

    /// <summary>
    /// Checks the data
    /// </summary>
    /// <returns><c>true</c>, if data exist, <c>false</c> otherwise.</returns>
    /// <param name="pathID">Path ID.</param>
    public static bool DataExist(string pathID)
    {
        // This uses the same path rule as SaveData and LoadData.
        return File.Exists(Application.persistentDataPath + "/" + pathID + ".dat");
    }
}
