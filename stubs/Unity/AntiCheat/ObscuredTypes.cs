// Stand-in replacing the Anti-Cheat Toolkit's obscured types: plain values, no encryption.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
    {
        /// <summary>
        /// The int sits in memory as it is; the toolkit's ObscuredInt keeps it encrypted with a
        /// crypto key and can report tampering to its cheating detector.
        /// </summary>
        private int value;
        private ObscuredInt(int v) { value = v; }
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator int(ObscuredInt v) => v.value;
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
        public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.value - 1);
        public bool Equals(ObscuredInt other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredInt o ? o.value == value : obj is int i && i == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
    {
        /// <summary>
        /// Kept unencrypted, unlike the toolkit's ObscuredFloat, which stores an encrypted form.
        /// </summary>
        private float value;
        private ObscuredFloat(float v) { value = v; }
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public static implicit operator float(ObscuredFloat v) => v.value;
        public static ObscuredFloat operator ++(ObscuredFloat v) => new ObscuredFloat(v.value + 1);
        public static ObscuredFloat operator --(ObscuredFloat v) => new ObscuredFloat(v.value - 1);
        public bool Equals(ObscuredFloat other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is ObscuredFloat o ? o.value.Equals(value) : obj is float f && f.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        /// <summary>
        /// A plain bool, where the toolkit keeps an encrypted form.
        /// </summary>
        private bool value;
        private ObscuredBool(bool v) { value = v; }
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
        public static implicit operator bool(ObscuredBool v) => v.value;
        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredBool o ? o.value == value : obj is bool b && b == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        /// <summary>
        /// A plain string; the toolkit's ObscuredString holds its characters encrypted.
        /// </summary>
        private readonly string value;
        private ObscuredString(string v) { value = v; }
        public static implicit operator ObscuredString(string v) => v == null ? null : new ObscuredString(v);
        public static implicit operator string(ObscuredString v) => v?.value;
        public int Length => value.Length;
        public static bool operator ==(ObscuredString a, ObscuredString b) => (object)a == null ? (object)b == null : a.Equals(b);
        public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);
        public bool Equals(ObscuredString other) => (object)other != null && other.value == value;
        public override bool Equals(object obj) => obj is ObscuredString o ? o.value == value : obj is string s && s == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }
}
