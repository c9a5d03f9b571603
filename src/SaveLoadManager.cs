using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the local save as JSON in persistentDataPath. The cloud save uses the same file name.
/// </summary>
public static class SaveLoadManager
{
    public static string GetSaveFileName()
    {
        return "SaveData.json";
    }

    private static string GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, GetSaveFileName());
    }

    public static void Save(SaveData saveData)
    {
        File.WriteAllText(GetSavePath(), JsonUtility.ToJson(saveData));
    }

    /// <summary>
    /// Null when there is no save file yet.
    /// </summary>
    public static SaveData Load()
    {
        if (!File.Exists(GetSavePath()))
            return null;

        return JsonUtility.FromJson<SaveData>(File.ReadAllText(GetSavePath()));
    }

    public static void Delete()
    {
        File.Delete(GetSavePath());
    }
}
