// Stand-in for iRobi's SaveData (the game's save store, outside code): objects are kept as JSON
// under their keys and Save writes them all to savedata.json in Application.persistentDataPath
// (the folder named by the environment variable YANDERE_DATA, else the app's data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace iRobi
{
    public static class SaveData
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Dictionary<string, JsonElement> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "savedata.json");

        /// <summary>The store, read from the file on first use (again if the folder changed).</summary>
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                string path = FilePath;
                if (data == null || loadedFrom != path)
                {
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                    loadedFrom = path;
                }
                return data;
            }
        }

        public static void SetClass<T>(string key, T obj) => Data[key] = JsonSerializer.SerializeToElement(obj, options);

        public static T GetClass<T>(string key, T defaultValue) =>
            Data.TryGetValue(key, out var json) ? json.Deserialize<T>(options) : defaultValue;

        public static void Save()
        {
            var store = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store, options));
        }
    }
}
