// Stand-in for the engine's ScriptableObject: plain objects outside any scene, created by class name or type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static ScriptableObject CreateInstance(string className)
        {
            Type type = FindType(className);
            if (type == null)
            {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(type);
        }

        /// <summary>
        /// Only the constructor runs here, non-public ones included; Unity also calls Awake and
        /// OnEnable on a new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        // The class is found by its name in the loaded assemblies, the game's assembly first.
        private static Type FindType(string className)
        {
            lock (s_types)
            {
                if (s_types.TryGetValue(className, out Type found)) return found;
                var assemblies = new List<System.Reflection.Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                assemblies.Sort((a, b) => (a.GetName().Name == "Game" ? 0 : 1).CompareTo(b.GetName().Name == "Game" ? 0 : 1));
                foreach (var assembly in assemblies)
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                    {
                        if (t != null && t.Name == className && !t.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(t))
                        {
                            s_types[className] = t;
                            return t;
                        }
                    }
                }
                return null;
            }
        }
    }
}
