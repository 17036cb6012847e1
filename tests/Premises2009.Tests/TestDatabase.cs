using System;
using System.IO;

namespace Premises2009.Tests
{
    /// <summary>
    /// A new database made from the shipped schema (NewDatabase.Create) in a temporary folder,
    /// with CWDatabase's connection left open on it. The files of earlier calls are deleted.
    /// </summary>
    public static class TestDatabase
    {
        public static string CreateNew()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Premises2009.Tests");
            Directory.CreateDirectory(folder);
            foreach (string old in Directory.GetFiles(folder, "*.mdb"))
                File.Delete(old);
            string file = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".mdb");
            if (!NewDatabase.Create(file))
                throw new InvalidOperationException("cannot open the new database " + file);
            return file;
        }
    }
}
