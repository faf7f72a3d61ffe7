// BinaryFormatter is the save file's format; executables allow it with EnableUnsafeBinaryFormatterSerialization.
#pragma warning disable SYSLIB0011, SYSLIB0050
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Every saved value lives in one file under the persistent data path, keyed by name.
/// </summary>
public static class SaveManager
{
    /// <summary>
    /// Online mode to search for when the menu comes back; read and cleared by the lobby.
    /// </summary>
    public static string MultiMode;

    static Dictionary<string, object> data;
    static string loadedFrom;

    static string FilePath => Path.Combine(Application.persistentDataPath, "save.dat");

    static BinaryFormatter Formatter()
    {
        // Vector3 is not serializable itself, so the surrogate stores it.
        SurrogateSelector selector = new SurrogateSelector();
        selector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), new Vector3SerializationSurrogate());
        return new BinaryFormatter { SurrogateSelector = selector };
    }

    static Dictionary<string, object> Data()
    {
        // Every write goes through Set, so the file is read once for each save folder.
        if (data == null || loadedFrom != FilePath)
        {
            data = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                using (FileStream stream = File.OpenRead(FilePath))
                    data = (Dictionary<string, object>)Formatter().Deserialize(stream);
            }
            loadedFrom = FilePath;
        }
        return data;
    }

    public static T Get<T>(string key, T defaultValue)
    {
        return Data().TryGetValue(key, out object value) && value is T stored ? stored : defaultValue;
    }

    public static void Set<T>(string key, T value)
    {
        Dictionary<string, object> values = Data();
        values[key] = value;
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream stream = File.Create(FilePath))
            Formatter().Serialize(stream, values);
    }
}
