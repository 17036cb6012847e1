/*
 * Static string helpers: a boolean as Yes/No, HTML encoding through WebUtility, strict yyyyMMdd
 * parsing that falls back to CWDateTime.UnassignedDate, and a dictionary front end for
 * CWString.ParseConditional.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace CWSystem2
{
    public class CWString2
    {
        static public string BoolToYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }

        static public string EnsureHTMLSafe(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text);
        }

        static public DateTime StrToDate3(string text) // Parses yyyyMMdd
        {
            DateTime date;
            // Exact format with invariant culture, so separators or a wrong length return the
            // unassigned date instead of throwing.
            if (DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return CWDateTime.UnassignedDate;
        }

        // CWString.ParseConditional with the variables given as a dictionary
        static public bool ParseConditional(string text, DataSet ds, DataRow row, Dictionary<string, string> variables)
        {
            ArrayList arrVariables = new ArrayList();
            if (variables != null)
            {
                // Escapes "=" as "@=" in keys and values, so key "a=b" with value "c" becomes
                // "a@=b=c"; a null dictionary passes an empty list.
                foreach (KeyValuePair<string, string> pair in variables)
                    arrVariables.Add(pair.Key.Replace("=", "@=") + "=" + pair.Value.Replace("=", "@="));
            }
            return CWString.ParseConditional(text, ds, row, arrVariables);
        }
    }
}
