/*
 * Lays down the members each settings class must supply, and gives them static helpers that write
 * bool, float and int registry values as text and parse them back, returning the caller's default
 * when a value is absent, not a string, or unparsable.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Startup settings of an instrument, kept in the registry; the values are stored as text.
    /// </summary>
    public abstract class SysStartupSettings
    {
        public abstract void SetDefaults();
        public abstract void SetNanoDefaults();
        public abstract void Set(string xml);
        public abstract void Restore();
        public abstract void Store();
        public abstract string ConfigName { get; }

        public static bool GetBoolean(RegistryKey key, string name, bool defaultValue)
        {
            bool value;
            // A missing name gives null, and a non-string value such as a DWORD fails the as-cast;
            // TryParse fails on null, so both give defaultValue.
            return bool.TryParse(key.GetValue(name) as string, out value) ? value : defaultValue;
        }

        public static float GetFloat(RegistryKey key, string name, float defaultValue)
        {
            float value;
            // The invariant culture, also used by SetFloat, keeps a value written as "0.5"
            // readable under a locale whose decimal mark is a comma.
            return float.TryParse(key.GetValue(name) as string, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static int GetInt(RegistryKey key, string name, int defaultValue)
        {
            int value;
            // Text out of int range, such as "3000000000", also makes TryParse fail and gives
            // defaultValue.
            return int.TryParse(key.GetValue(name) as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetBoolean(RegistryKey key, string name, bool value)
        {
            key.SetValue(name, value.ToString());
        }

        public static void SetFloat(RegistryKey key, string name, float value)
        {
            key.SetValue(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetInt(RegistryKey key, string name, int value)
        {
            key.SetValue(name, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
