/*
 * Checks an email address against one pattern: dot-separated local parts, '@', then dot-separated
 * labels ending in two or more letters.
 */
using System;
using System.Text.RegularExpressions;

namespace CWSystem2
{
    public class CWInternet2
    {
        static public bool IsValidEmail(string address)
        {
            return Regex.IsMatch(address, @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");
        }
    }
}
