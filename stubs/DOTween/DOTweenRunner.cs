// Part of the DOTween replacement: the hidden persistent object whose Update advances every running tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal class DOTweenRunner : MonoBehaviour
    {
        private static DOTweenRunner s_instance;
        private readonly List<Tween> _tweens = new List<Tween>();

        /// <summary>Creates the runner on first use, and again after the world was reset.</summary>
        internal static void Add(Tween tween)
        {
            if (s_instance == null)
            {
                GameObject runnerObject = new GameObject("[DOTween]");
                DontDestroyOnLoad(runnerObject);
                s_instance = runnerObject.AddComponent<DOTweenRunner>();
            }
            s_instance._tweens.Add(tween);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            for (int i = 0; i < _tweens.Count;)
            {
                if (_tweens[i].Advance(deltaTime))
                    i++;
                else
                    _tweens.RemoveAt(i);
            }
        }
    }
}
