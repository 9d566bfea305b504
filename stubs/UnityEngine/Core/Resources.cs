// Stand-in for the engine's Resources: art and sound paths give blank placeholders, prefab paths what the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        /// <summary>A registered prefab; under Sounds/ a blank AudioClip, under Sprites/ or formations/ a blank Sprite; else null.</summary>
        public static Object Load(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject prefab) && prefab != null) return prefab;
            if (path.StartsWith("Sounds/")) return Placeholder(typeof(AudioClip), path);
            if (path.StartsWith("Sprites/") || path.StartsWith("formations/")) return Placeholder(typeof(Sprite), path);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Texture2D))
                return (T)Placeholder(typeof(T), path);
            return Load(path) as T;
        }

        private static Object Placeholder(Type type, string path)
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.m_name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }
}
