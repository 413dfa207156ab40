// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the types behave as
// int and float, and ObscuredPrefs keeps its keys apart from plain PlayerPrefs keys. No cipher.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator int(ObscuredInt v) => v.value;
        /// <summary>
        /// The toolkit also defines -- and the binary arithmetic operators; this stub has only ++,
        /// so any other arithmetic goes through the implicit int conversions.
        /// </summary>
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    public struct ObscuredFloat
    {
        readonly float value;
        ObscuredFloat(float value) { this.value = value; }
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public static implicit operator float(ObscuredFloat v) => v.value;
        public override string ToString() => value.ToString();
    }

    public static class ObscuredPrefs
    {
        const string Prefix = "obscured.";
        public static bool HasKey(string key) => PlayerPrefs.HasKey(Prefix + key);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(Prefix + key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => PlayerPrefs.GetFloat(Prefix + key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(Prefix + key, value);
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(Prefix + key, value);
        public static void Save() => PlayerPrefs.Save();
    }
}
