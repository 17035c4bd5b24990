/*
 * Reads and writes int and string values under one fixed base key in HKEY_CURRENT_USER, joining
 * the caller's sub-path onto it with Path.Combine.
 */
using System.IO;
using Microsoft.Win32;

namespace ZalvaRo.UI
{
    public static class NGRegistry
    {
        private const string BasePath = @"HKEY_CURRENT_USER\Software\RALTAVIK\Pro 8";

        public static void SetValueInt(string subPath, string keyName, int value)
        {
            // subPath must be relative: Path.Combine returns a rooted subPath on its own and drops
            // the base key, while an empty subPath addresses the base key itself.
            string path = Path.Combine(BasePath, subPath);
            // Registry.SetValue creates any missing keys along the path before it writes the
            // DWORD.
            Registry.SetValue(path, keyName, value, RegistryValueKind.DWord);
        }

        public static int GetValueInt(string subPath, string keyName, int defaultValue)
        {
            string path = Path.Combine(BasePath, subPath);
            object value = Registry.GetValue(path, keyName, defaultValue);

            // GetValue returns null when the key is missing and defaultValue when only the name is
            // missing; a value of another kind, such as a string "5" or a QWORD, is not an int and
            // also yields defaultValue.
            if(!(value is int)) 
                return defaultValue;

            return (int)value;
        }


        public static void SetValueString(string subPath, string keyName, string value)
        {
            string path = Path.Combine(BasePath, subPath);
            Registry.SetValue(path, keyName, value, RegistryValueKind.String);
        }

        public static string GetValueString(string subPath, string keyName, string defaultValue)
        {
            string path = Path.Combine(BasePath, subPath);
            object value = Registry.GetValue(path, keyName, defaultValue);

            if(!(value is string))
                return defaultValue;

            return (string)value;
        }
    }
}
