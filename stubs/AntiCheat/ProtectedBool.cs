// Replacement for OPS.AntiCheat's ProtectedBool: a bool kept masked with a per-instance key, checked on every read.
using System;
using OPS.AntiCheat.Detector;

namespace OPS.AntiCheat.Field
{
    /// <summary>
    /// Behaves as a bool through its two implicit conversions. Stored as (value ? 1 : 0) XOR key beside
    /// a plain check copy; a read that fails the check raises FieldCheatDetector.OnFieldCheatDetected.
    /// default(ProtectedBool) is false.
    /// </summary>
    public struct ProtectedBool
    {
        private int _masked;
        private int _key;
        private bool _check;

        public ProtectedBool(bool value)
        {
            _key = Random.Shared.Next(int.MinValue, int.MaxValue);
            _masked = (value ? 1 : 0) ^ _key;
            _check = value;
        }

        private bool Value
        {
            get
            {
                bool value = (_masked ^ _key) != 0;
                if (value != _check)
                    FieldCheatDetector.Detected();
                return value;
            }
        }

        public static implicit operator bool(ProtectedBool protectedValue) => protectedValue.Value;

        public static implicit operator ProtectedBool(bool value) => new ProtectedBool(value);

        public override string ToString() => Value.ToString();

        public override bool Equals(object obj) => obj is ProtectedBool other && Value == other.Value;

        public override int GetHashCode() => Value.GetHashCode();
    }
}
