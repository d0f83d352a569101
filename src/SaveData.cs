using UnityEngine;
using System.IO;                                //FOR DATA SAVING
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Persistent player progress, kept across scene loads and stored in playerInfo.dat under
/// persistentDataPath.
/// </summary>
[System.Serializable]
public class SaveData : MonoBehaviour
{
    /// <summary>
    /// While this is set, the file is deleted every frame.
    /// </summary>
    public bool deleteData;                     //External boolean for delete all data.
    /// <summary>
    /// While this is set, the file is rewritten every frame.
    /// </summary>
    public bool saveSettingsForEditor;          //External boolean for testing save/loading

    public bool eliteGiant;
    public bool noAds;
    public int level;
    public bool[] passedLevel;
    public bool canRateGame1 = true;
    public bool canRateGame2 = true;

private void Awake() {
        DontDestroyOnLoad(gameObject);              //We save gameobject while we have scene loading!
}

   private void Start() {
        // Until this runs, the fields hold their inspector values. With no file, they keep them.
        Load();                                 //Just loading our files
    }
    private void Update() {
                                        //For testing save/load functions
        if (saveSettingsForEditor) {
            Save();
        }
        if (deleteData) {
            Delete();
        }
    }

    public void Delete() {
        File.Delete(Application.persistentDataPath + "/playerInfo.dat");    //!!!IF DIR: "C:Users/username/AppData/LocalLow/Defaultcompany/gamename/
    }

    public void Save() {                            //This is main saving function

        BinaryFormatter bf = new BinaryFormatter();                              //we are creating our binary format
        // File.Create overwrites any earlier save.
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");    //FileStream for working with file directory
        PlayerData data = new PlayerData();                                 //PlayerData

        data.Level = level;                 //save data before saving                     
        data.eliteGiant = eliteGiant;
        // This stores the array reference, not a copy.
        data.passedLevel = passedLevel;
        data.noAds = noAds;
        data.canRateGame1 = canRateGame1;
        data.canRateGame2 = canRateGame2;

        bf.Serialize(file, data);

        file.Close();
    }
    public void Load() {                            //This is main loading function. //If file exists - save variables.
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat")) {
            BinaryFormatter bf = new BinaryFormatter();
            // Only PlayerData and bool[] may be read back. Any other type in the file makes
            // Deserialize throw.
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            PlayerData data = (PlayerData)bf.Deserialize(file);                             //Load saving file data to our variables
            file.Close();

            level = data.Level;

            eliteGiant = data.eliteGiant;
            passedLevel = data.passedLevel;
            noAds = data.noAds;
            canRateGame1 = data.canRateGame1;
            canRateGame2 = data.canRateGame2;
        }
    }
}

/// <summary>
/// Type names come from the file and are matched on full name only, so renaming PlayerData makes
/// older saves unreadable.
/// </summary>
sealed class PlayerDataBinder : SerializationBinder                             //Only the save data types may be read back
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(PlayerData).FullName) {
            return typeof(PlayerData);
        }
        if (typeName == typeof(bool[]).FullName) {
            return typeof(bool[]);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

/// <summary>
/// The field names form the file format. Renaming or removing one breaks reading older saves.
/// </summary>
[System.Serializable]                                                           //!MAIN CLASS for saving/loading variables!
class PlayerData
{
    public int Level;
    public bool eliteGiant;
    public bool noAds;
    public bool[] passedLevel;
    public bool canRateGame1;
    public bool canRateGame2;
}
