// Stand-in for the engine's SortingLayer: a stable id for each layer name.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToID(string name)
        {
            if (!s_ids.TryGetValue(name, out int id))
            {
                id = s_ids.Count;
                s_ids[name] = id;
            }
            return id;
        }
    }
}
