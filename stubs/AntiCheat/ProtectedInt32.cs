// Replacement for OPS.AntiCheat's ProtectedInt32: an int kept masked with a per-instance key, checked on every read.
using System;
using OPS.AntiCheat.Detector;

namespace OPS.AntiCheat.Field
{
    /// <summary>
    /// Behaves as an int through its two implicit conversions (all arithmetic and comparisons run on
    /// int, so division stays integer division). The value is stored as value XOR key beside a plain
    /// check copy; a read whose unmasked value differs from the check copy raises
    /// FieldCheatDetector.OnFieldCheatDetected and gives the masked value. default(ProtectedInt32) is 0.
    /// </summary>
    public struct ProtectedInt32
    {
        private int _masked;
        private int _key;
        private int _check;

        public ProtectedInt32(int value)
        {
            _key = Random.Shared.Next(int.MinValue, int.MaxValue);
            _masked = value ^ _key;
            _check = value;
        }

        private int Value
        {
            get
            {
                int value = _masked ^ _key;
                if (value != _check)
                    FieldCheatDetector.Detected();
                return value;
            }
        }

        public static implicit operator int(ProtectedInt32 protectedValue) => protectedValue.Value;

        public static implicit operator ProtectedInt32(int value) => new ProtectedInt32(value);

        public override string ToString() => Value.ToString();

        public override bool Equals(object obj) => obj is ProtectedInt32 other && Value == other.Value;

        public override int GetHashCode() => Value.GetHashCode();
    }
}
