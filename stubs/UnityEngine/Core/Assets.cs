// Stand-in for the engine's asset types (Sprite, Texture2D, Material, AudioClip, AnimationClip, RuntimeAnimatorController): blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>Blank placeholder art: a unit square around the pivot.</summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => m_colors[name] = value;

        public Color GetColor(string name) => m_colors.TryGetValue(name, out Color c) ? c : Color.white;

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.m_colors = new Dictionary<string, Color>(m_colors);
            return copy;
        }
    }

    public class AudioClip : Object { }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Unity's AnimationClip.length is read-only and follows from the clip's keys, while this
        /// stub stores whatever is assigned and defaults to zero.
        /// </summary>
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
