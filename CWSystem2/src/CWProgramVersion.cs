using System;

namespace CWSystem2
{
    // A program version such as "2009.2", compared part by part
    public class CWProgramVersion
    {
        private string versionText;

        public CWProgramVersion(string version)
        {
            versionText = version == null ? "" : version.Trim();
        }

        // -1 when this version is older than other, 0 when the same, 1 when newer
        public int Compare(CWProgramVersion other)
        {
            string[] mine = versionText.Split('.');
            string[] theirs = other.versionText.Split('.');
            for (int i = 0; i < Math.Max(mine.Length, theirs.Length); i++)
            {
                int a = i < mine.Length ? CWString.StrToInt(mine[i]) : 0;
                int b = i < theirs.Length ? CWString.StrToInt(theirs[i]) : 0;
                if (a != b) return a < b ? -1 : 1;
            }
            return 0;
        }

        public override string ToString()
        {
            return versionText;
        }
    }
}
