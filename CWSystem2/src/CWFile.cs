/*
 * Static helpers for files and paths. GetFileType and GetFileIcon follow a chain of
 * HKEY_CLASSES_ROOT lookups through CWRegistry.GetRegValueEx: the extension key gives a class key,
 * and the class key leads to a description or an icon definition. ExtenderToAppPath walks a
 * similar chain with RegistryKey directly to reach the open command. Other helpers split and clean
 * backslash paths and keep UNC prefixes, and Trace appends to a daily log file. WriteENCString and
 * ReadENCString share the static RWDetails buffer as a queue of length-prefixed strings, so reads
 * must come in the same order as the writes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using Microsoft.Win32;

namespace CWSystem2
{
    public class CWFile
    {
        public CWFile()
        {
        }

        /// <summary>
        /// Resolves ".ext" to a class key, then "class\CLSID" to a CLSID, then reads the default
        /// value of "CLSID\{id}". No extension gives "File", and a missing class or CLSID gives,
        /// for example, "TXT File". The last lookup is returned as it is, with no fallback.
        /// </summary>
        static public string GetFileType(string Filename)
        {
            string extender = GetExtender(Filename);
            if (extender == "") return "File";
            string ClassKey = CWRegistry.GetRegValueEx(Registry.ClassesRoot, "." + extender, null);
            if (ClassKey == "") return extender.ToUpper() + " File";
            string CLSID = CWRegistry.GetRegValueEx(Registry.ClassesRoot, ClassKey + "\\CLSID", null);
            if (CLSID == "") return extender.ToUpper() + " File";
            return CWRegistry.GetRegValueEx(Registry.ClassesRoot, "CLSID\\" + CLSID, null);
        }

        static public string GetFileIcon(string Filename)
        {
            //dungeon.dat - Icon - DefaultIcon of Class

            string extender = "." + GetExtender(Filename);
            if (extender == "") return "";
            // The class key named by the extension's default value holds DefaultIcon. Its value is
            // returned unparsed and is meant for CWGraphics.ExtractIcon(string), which splits it
            // as "file,index".
            string ClassKey = CWRegistry.GetRegValueEx(Registry.ClassesRoot, extender, null);
            if (ClassKey == "") return "";
            string DefaultIcon = CWRegistry.GetRegValueEx(Registry.ClassesRoot, ClassKey + "\\DefaultIcon", null);
            return DefaultIcon;
        }
        
        /// <summary>
        /// Takes the text after the last dot: "a.tar.gz" gives "gz". Both "name" and "name." give
        /// "", because a dot in the last position counts as no extension.
        /// </summary>
        static public string GetExtender(string Filename)
        {
            int i = Filename.LastIndexOf(".");
            if (i == -1) return "";
            if (i >= Filename.Length - 1) return "";
            return Filename.Substring(i + 1);
        }

        /// <summary>
        /// Returns the text after the last backslash, so "C:\dir\b.txt" gives "b.txt". Input with
        /// no backslash comes back unchanged, and a trailing backslash gives "".
        /// </summary>
        public string GetFileName(string fullname)
        {
            int i = fullname.LastIndexOf("\\");
            if (i == -1) return fullname;
            return fullname.Substring(i + 1);
        }

        /// <summary>
        /// Shared buffer for WriteENCString and ReadENCString. Each entry is a five-digit
        /// zero-padded length followed by that many characters.
        /// </summary>
        public static string RWDetails = "";

        /// <summary>
        /// Appends one line, prefixed with the short time ("t" format), to
        /// c:\ProductName_yyyyMMdd.txt, giving one file per day. The file is opened and closed on
        /// each call, and any I/O error is shown in a message box instead of being thrown.
        /// </summary>
        public static void Trace(string text)
        {
            string s, name;

            DateTime dateTime1 = DateTime.Now;
            s = dateTime1.ToString("t") + " - " + text;
            name = "c:\\" + Application.ProductName + "_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            try
            {
                StreamWriter sw = new StreamWriter(name, true);
                sw.WriteLine(s);
                sw.Flush();
                sw.Close();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// "abc" is appended as "00003abc". Null is written as "00000" and reads back as "", not
        /// null. The prefix stays five digits only for lengths up to 99999.
        /// </summary>
        public static void WriteENCString(string text)
        {
            if (text == null)
            {
                RWDetails += "00000";
                return;
            }
            RWDetails += String.Format("{0:00000}", text.Length) + text;
        }

        /// <summary>
        /// Consumes the front entry. For example, "00003abc00002hi" returns "abc" and leaves
        /// "00002hi". The next read returns "hi" and empties the buffer.
        /// </summary>
        public static string ReadENCString()
        {
            // A buffer under six characters, which includes a lone "00000", is cleared and yields
            // "".
            if (RWDetails.Length < 6)
            {
                RWDetails = "";
                return "";
            }
            int l = CWString.StrToInt(RWDetails.Substring(0, 5));
            string s = "";
            if (l > 0)
            {
                // If the declared length runs past the buffer, it is cut to the characters that
                // remain.
                if (RWDetails.Length < l + 5) l = RWDetails.Length - 5;
                s = RWDetails.Substring(5, l);
            }
            if (RWDetails.Length <= l + 5) RWDetails = "";
            else RWDetails = RWDetails.Substring(l + 5);
            return s;
        }

        /// <summary>
        /// Collapses runs of backslashes into one while keeping a leading UNC pair. "C:\dir\\f"
        /// becomes "C:\dir\f", and "\\srv\\share" becomes "\\srv\share".
        /// </summary>
        public static string SortFileName(string filename)
        {
            //Remove blank folders
            if (filename.Length < 3) return filename;
            bool unc = false;
            if (filename.Substring(0, 2) == "\\\\")
            {
                unc = true;
                filename = filename.Substring(2);
            }
            // Needs a loop because one Replace turns three backslashes into two.
            while (filename.IndexOf("\\\\") > -1)
            {
                filename = filename.Replace("\\\\", "\\");
            }
            if (unc) filename = "\\\\" + filename;
            return filename;
        }

        public static string[] SplitPath(string filename)
        {
            string fname = "";
            // Splitting "" yields a one-element array holding "". Empty input, null input and "\"
            // return that array, never null.
            string[] null_string_array = fname.Split('a');
            string[] a;
            string bname;
            if (filename == null) return null_string_array;
            if (filename.Length == 0) return null_string_array;
            if (filename == "\\") return null_string_array;

            bname = filename;
            if (IsUNCFilename(bname)) bname = filename.Substring(2);
            if (bname.Substring(bname.Length - 1, 1) == "\\") bname = bname.Substring(0, bname.Length - 1);

            // "\\srv\share\dir\" splits to {"\\srv","share","dir"}, and "C:\a\b" to
            // {"C:","a","b"}.
            a = bname.Split('\\');
            if (IsUNCFilename(filename))
            {
                a[0] = "\\\\" + a[0];
            }
            return a;
        }

        /// <summary>
        /// True only for strings of at least three characters that start with two backslashes, so
        /// "\\" alone is false.
        /// </summary>
        public static bool IsUNCFilename(string filename)
        {
            if (filename == null) return false;
            if (filename.Length < 3) return false;
            if (filename.Substring(0, 2) == "\\\\") return true;
            return false;
        }

        public static string FileNameToAppPath(string Filename)
        {
            return ExtenderToAppPath(GetExtender(Filename));
        }

        /// <summary>
        /// Reads the class name from the ".ext" default value, then the default value of
        /// "class\shell\open\command". A missing key makes OpenSubKey return null, so GetValue
        /// throws, and the catch returns "".
        /// </summary>
        public static string ExtenderToAppPath(string Extender)
        {
            string s = "";
            RegistryKey rk;
            try
            {
                using (rk = Registry.ClassesRoot.OpenSubKey("." + Extender))
                    s = rk.GetValue(null).ToString();
            }
            catch (Exception) 
            { 
                return "";
            }
            try
            {
                using (rk = Registry.ClassesRoot.OpenSubKey(s + "\\shell\\open\\command"))
                    s = rk.GetValue(null).ToString();
            }
            catch (Exception) { return ""; }
            // Only commands containing a % placeholder are trimmed; other commands are returned
            // whole, arguments included. "\"C:\P\app.exe\" \"%1\"" gives C:\P\app.exe. Both
            // "C:\app.exe %1" and "C:\app.exe \"%1\"" give "C:\app.exe " with the trailing space
            // kept.
            if (s.IndexOf("%") > -1)
            {
                int i;
                i = s.IndexOf("\"");
                if (i == 0)
                {
                    int j = s.IndexOf("\"", 1);
                    s = j > 0 ? s.Substring(1, j - 1) : s.Substring(1);
                }
                else if (i > 0) s = s.Substring(0, i);
                else s = s.Substring(0, s.IndexOf("%"));
            }
            return s;
        }
    }
}
