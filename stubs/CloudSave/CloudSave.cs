// Stand-in for the cloud save service: keeps the one saved file in the data folder (Application.persistentDataPath) and answers a load at once.
using System;
using System.IO;
using UnityEngine;

public static class CloudSave
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "cloudsave.json");

    public static void Save(string data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, data);
    }

    // done(true, contents) when a file was saved before, else done(false, "").
    public static void Load(Action<bool, string> done)
    {
        if (File.Exists(FilePath))
        {
            done(true, File.ReadAllText(FilePath));
        }
        else
        {
            done(false, string.Empty);
        }
    }
}
