// Replacement for OPS.AntiCheat's FieldCheatDetector: the event raised when a protected field fails its check.
using System;

namespace OPS.AntiCheat.Detector
{
    public static class FieldCheatDetector
    {
        /// <summary>Raised each time a ProtectedInt32 or ProtectedBool is read whose masked value was changed.</summary>
        public static event Action OnFieldCheatDetected;

        internal static void Detected()
        {
            OnFieldCheatDetected?.Invoke();
        }
    }
}
