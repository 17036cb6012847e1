/*
 * Profiles this test assembly with CWStaticProfiler and checks the HTML text it writes for two
 * small sample types. ProfiledBooking.Book constructs a ProfiledRoom and calls Fits on it, which
 * gives the Detailed run a call, a creation and an access to list.
 */
using System.IO;
using CWProfiler;
using Xunit;

namespace Premises2009.Tests
{
    public class ProfiledRoom
    {
        public int Seats;
        public bool Fits(int people) { return people <= Seats; }
    }

    public static class ProfiledBooking
    {
        public static bool Book(int people) { return new ProfiledRoom().Fits(people); }
    }

    public class ProfilerTests
    {
        /// <summary>
        /// Writes the profile to a new temporary file, reads it back whole and deletes the file
        /// before returning, so each test gets the full text and leaves no file behind. Method
        /// calls are loaded before the write.
        /// </summary>
        static string Profile(CWStaticProfilingVerbosity verbosity)
        {
            CWStaticProfileData profile = new CWStaticProfiler().ProfileAssembly(typeof(ProfiledRoom).Assembly);
            profile.LoadMethodCalls();
            string file = Path.GetTempFileName();
            profile.WriteToFile(file, verbosity);
            string output = File.ReadAllText(file);
            File.Delete(file);
            return output;
        }

        [Fact]
        public void OutputNamesTheMethodsAndFieldsOfAType()
        {
            string output = Profile(CWStaticProfilingVerbosity.Normal);
            Assert.Contains("<h3>public class ProfiledRoom</h3>", output);
            Assert.Contains("<li>public int Seats</li>", output);
            Assert.Contains("<li>public bool Fits(int people)</li>", output);
        }

        [Fact]
        public void DetailedOutputLinksCallsAndCreationsFoundInMethodBodies()
        {
            string output = Profile(CWStaticProfilingVerbosity.Detailed);
            Assert.Contains("<li>called by Premises2009.Tests.ProfiledBooking.Book(int)</li>", output);
            Assert.Contains("<li>created in Premises2009.Tests.ProfiledBooking.Book(int)</li>", output);
            // Book refers to ProfiledRoom twice, once to construct it and once to call Fits, which
            // matches the count of 2 expected here.
            Assert.Contains("<li>accessed by Premises2009.Tests.ProfiledBooking (2 calls)</li>", output);
        }
    }
}
