// Replacement for SaveGameFree's SaveGame: Newtonsoft.Json files under Application.persistentDataPath, optionally Base64-encoded.
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        /// <summary>True: the JSON text is stored Base64-encoded (no encryption).</summary>
        public static bool Encode { get; set; }

        /// <summary>A flag only: files are always used.</summary>
        public static bool UsePlayerPrefs { get; set; }

        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new SaveGameContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Converters = { new ProtectedInt32Converter(), new ProtectedBoolConverter() }
        };

        private static string PathOf(string identifier)
        {
            return Path.Combine(Application.persistentDataPath, identifier);
        }

        public static void Save<T>(string identifier, T obj)
        {
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string text = JsonConvert.SerializeObject(obj, typeof(T), s_settings);
            if (Encode)
                text = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// A missing file or a null value gives defaultValue; a JSON error is logged and gives
        /// defaultValue. A text that is not Base64 while Encode is on throws.
        /// </summary>
        public static T Load<T>(string identifier, T defaultValue)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path))
                return defaultValue;
            string text = File.ReadAllText(path);
            if (Encode)
                text = Encoding.UTF8.GetString(Convert.FromBase64String(text));
            try
            {
                T result = JsonConvert.DeserializeObject<T>(text, s_settings);
                return result == null ? defaultValue : result;
            }
            catch (JsonException ex)
            {
                Debug.Log("Could not read " + identifier + ": " + ex.Message);
                return defaultValue;
            }
        }

        public static bool Exists(string identifier)
        {
            string path = PathOf(identifier);
            return File.Exists(path) || Directory.Exists(path);
        }
    }
}
