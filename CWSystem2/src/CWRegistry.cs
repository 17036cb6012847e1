/*
 * Reads and writes named string values under the current user's application key, and reads any
 * value in any hive through GetRegValueEx. Each call opens and disposes its own key.
 */
using System;
using Microsoft.Win32;

namespace CWSystem2
{
    // String settings of the application, kept under HKEY_CURRENT_USER\Software\<DefaultRegistryKey>
    public class CWRegistry
    {
        static public string DefaultRegistryKey = "";

        static private string ApplicationKey
        {
            // An empty DefaultRegistryKey puts the values straight under Software.
            get { return DefaultRegistryKey == "" ? "Software" : "Software\\" + DefaultRegistryKey; }
        }

        static public string GetRegValue(string name)
        {
            return GetRegValue(name, "");
        }

        static public string GetRegValue(string name, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ApplicationKey))
            {
                // A missing key or value yields the default; other value kinds come back through
                // ToString, so a DWORD 5 reads as "5".
                object value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : value.ToString();
            }
        }

        static public void SetRegValue(string name, string value)
        {
            // CreateSubKey opens the key for writing and creates it on the first save.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ApplicationKey))
            {
                key.SetValue(name, value);
            }
        }

        // Any hive and path; a null valueName reads the key's default value; "" when missing
        static public string GetRegValueEx(RegistryKey root, string subKey, string valueName)
        {
            using (RegistryKey key = root.OpenSubKey(subKey))
            {
                object value = key == null ? null : key.GetValue(valueName);
                return value == null ? "" : value.ToString();
            }
        }
    }
}
