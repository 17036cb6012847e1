/*
 * Feeds fixed inputs to the core helpers and compares the results: lenient number, time and date
 * parsing, version comparison, registry round trips and email checks. The registry test writes
 * under a test-specific default key.
 */
using System;
using CWSystem2;
using Xunit;

namespace Premises2009.Tests
{
    public class CoreLibraryTests
    {
        [Fact]
        public void StringConversionsStopAtTheFirstForeignCharacter()
        {
            // The group comma is skipped and parsing stops at the space, giving 1234.
            Assert.Equal(1234, CWString.StrToInt("1,234 rooms"));
            Assert.Equal(-7, CWString.StrToInt("-7"));
            // Text with no digits returns the supplied default.
            Assert.Equal(5, CWString.StrToInt("none", 5));
            // The leading pound sign is skipped and the trailing "p" ends the number, giving 12.5.
            Assert.Equal(12.5, CWString.StrToDouble("\u00a312.50p"));
            // Hours past 24 roll into days: 26:30 is 1 day, 2 hours and 30 minutes.
            Assert.Equal(new TimeSpan(1, 2, 30, 0), CWString.StrToTimeSpan("26:30"));
            // Expects a fixed 14-digit year-month-day-hour-minute-second layout; input that is too
            // short yields UnassignedDate instead of an exception.
            Assert.Equal(new DateTime(2009, 5, 1, 13, 4, 5), CWString.StrToDate2("20090501130405"));
            Assert.Equal(CWDateTime.UnassignedDate, CWString.StrToDate2("2009"));
        }

        [Fact]
        public void FinancialYearDatesParseAsYearMonthDay()
        {
            Assert.Equal(new DateTime(2009, 4, 6), CWString2.StrToDate3("20090406"));
            Assert.Equal(CWDateTime.UnassignedDate, CWString2.StrToDate3(""));
        }

        [Fact]
        public void ProgramVersionsCompareNumerically()
        {
            CWProgramVersion current = new CWProgramVersion("2009.2");
            Assert.Equal(0, current.Compare(new CWProgramVersion("2009.2")));
            // Parts compare as numbers, so 2 is below 10 even though "2" sorts after "10" as text.
            Assert.Equal(-1, current.Compare(new CWProgramVersion("2009.10")));
            Assert.Equal(1, current.Compare(new CWProgramVersion("2008.9")));
            // An empty version ranks below any real one.
            Assert.Equal(1, current.Compare(new CWProgramVersion("")));
            Assert.Equal("2009.2", current.ToString());
        }

        [Fact]
        public void RegistryValueIsReadBackWithItsDefault()
        {
            CWRegistry.DefaultRegistryKey = "Company Works\\Premises Tests";
            CWRegistry.SetRegValue("SynchPeriod", "30");
            Assert.Equal("30", CWRegistry.GetRegValue("SynchPeriod", "60"));
            // A value that was never written returns the given default, or an empty string when no
            // default is passed.
            Assert.Equal("60", CWRegistry.GetRegValue("NeverWritten", "60"));
            Assert.Equal("", CWRegistry.GetRegValue("NeverWritten"));
        }

        [Fact]
        public void EmailAddressesAreChecked()
        {
            Assert.True(CWInternet2.IsValidEmail("bookings@hall.example.org"));
            // A valid address needs an "@", a dotted domain after it and no spaces.
            Assert.False(CWInternet2.IsValidEmail("bookings.hall.example.org"));
            Assert.False(CWInternet2.IsValidEmail("bookings@hall"));
            Assert.False(CWInternet2.IsValidEmail("two words@hall.example"));
        }
    }
}
