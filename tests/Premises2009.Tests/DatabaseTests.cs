/*
 * Checks CWDatabase's statements and typed getters against a newly created database. The tests use
 * Jet-style SQL: #…# date literals, TOP, DELETE *, the reserved table and column names User,
 * Transaction and Index, and '?' parameters passed as strings. Values are read back through
 * GetString, GetInt, GetDouble and GetDateTime, or their GetSingle forms for one-value queries;
 * booleans come back as the text "True" or "False". Rows is the shared query helper: it fails the
 * test when no data set comes back and returns the first table's rows.
 */
using System;
using System.Data;
using CWSystem2;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// The program's kinds of statements, through CWDatabase, the Access driver's name and the
    /// SQLite stand-in (stubs/jetodbc), on a new database made from the shipped schema.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so the database is recreated before every
        /// test and no test sees another's rows.
        /// </summary>
        public DatabaseTests()
        {
            TestDatabase.CreateNew();
        }

        private static DataRowCollection Rows(string sql)
        {
            DataSet ds = CWDatabase.GetDataSet(sql);
            Assert.NotNull(ds);
            return ds.Tables[0].Rows;
        }

        [Fact]
        public void NewDatabaseHoldsTheRowsTheProgramExpects()
        {
            Assert.Equal("2", CWDatabase.GetSingleString("SELECT SystemName FROM System WHERE SystemID = 'dbvers'"));
            Assert.Equal("\u00a3", CWDatabase.GetSingleString("SELECT SystemName FROM System WHERE SystemID = 'CURSYM'"));
            Assert.Equal(1, CWDatabase.GetSingleInt("SELECT SynchCode FROM Synch WHERE SynchType = 'NEXT'"));

            // The first user by name is expected to be the administrator, with an empty PassHash
            // and 15 in PaymentRights.
            DataRow admin = Rows("SELECT * FROM User ORDER BY UserName")[0];
            Assert.Equal("True", CWDatabase.GetString(admin, "Administrator"));
            Assert.Equal("False", CWDatabase.GetString(admin, "Disabled"));
            Assert.Equal("", CWDatabase.GetString(admin, "PassHash"));
            Assert.Equal(15, CWDatabase.GetInt(admin, "PaymentRights"));

            for (int special = 1; special <= 9; special++)
                Assert.Single(Rows("SELECT * FROM Account WHERE SpecialAccountType = " + special));
            Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM PaymentMethod INNER JOIN Account ON PaymentMethod.AccountID = Account.AccountID"));

            foreach (string tab in new[] { "Location", "Closure", "Customer", "Users", "Bookings", "Usages", "VATRates", "Extras", "Log" })
                Assert.NotEmpty(Rows("Select * FROM TabDropTreeItem WHERE TabName = '" + tab.ToLower() + "' ORDER BY TabIndex"));
            DataRow today = Rows("Select * FROM TabDropTreeItem WHERE TabName = 'Bookings' ORDER BY TabIndex")[0];
            Assert.Equal("TODAY", CWDatabase.GetString(today, "TabCondition"));
            Assert.Equal("False", CWDatabase.GetString(today, "TabActiveOnly"));
        }

        [Fact]
        public void LogEntriesAreWrittenAndListedWithJetSql()
        {
            DateTime when = new DateTime(2009, 5, 1, 14, 5, 9);
            // Jet date literal: month first, between '#' signs, with seconds so the value
            // round-trips exactly.
            string date = "#" + when.ToString("MM/dd/yyyy HH:mm:ss") + "#";
            string insert = "INSERT INTO Log (LogDate, LogUserID, LogDataType, LogDataID, LogField, LogNewValue, LogLatest) VALUES (" + date + ", 1, 'BookingData', 5, 'Notes', 'x', true)";
            Assert.Equal(1, CWDatabase.ExecuteQuery(insert));
            // Marks the first entry as no longer latest before the second is added; 'bookingdata'
            // still matches 'BookingData', so the comparison ignores case.
            Assert.Equal(1, CWDatabase.ExecuteQuery("UPDATE Log SET LogLatest = false WHERE LogDataType = 'bookingdata' AND LogDataID = 5 AND LogField = 'Notes'"));
            Assert.Equal(1, CWDatabase.ExecuteQuery(insert));

            // User is bracketed in the join but not in the select list; ordering by LogID
            // descending puts the second insert first.
            DataRowCollection rows = Rows("SELECT TOP 20 Log.*, User.UserName FROM Log INNER JOIN [User] ON Log.LogUserID = User.UserID WHERE Log.LogDataType = 'BookingData' ORDER BY Log.LogID DESC");
            Assert.Equal(2, rows.Count);
            // LogID 2 for the newer entry means the new database's Log table starts empty.
            Assert.Equal(2, CWDatabase.GetInt(rows[0], "LogID"));
            Assert.Equal(5, CWDatabase.GetInt(rows[0], "LogDataID"));
            Assert.Equal("True", CWDatabase.GetString(rows[0], "LogLatest"));
            Assert.Equal("False", CWDatabase.GetString(rows[1], "LogLatest"));
            Assert.Equal("Administrator", CWDatabase.GetString(rows[0], "UserName"));
            // The older entry's LogDate reads back equal to the inserted DateTime, seconds
            // included.
            Assert.Equal(when, CWDatabase.GetDateTime(rows[1], "LogDate"));
        }

        [Fact]
        public void DateLiteralsCompareAsJetDates()
        {
            // Three bookings: one runs from the previous evening past midnight, one is late on the
            // day, and one starts at the next midnight.
            string[][] bookings = {
                new[] { "2009-04-30 20:00:00", "2009-05-01 01:00:00" },
                new[] { "2009-05-01 22:00:00", "2009-05-01 23:00:00" },
                new[] { "2009-05-02 00:00:00", "2009-05-02 02:00:00" } };
            foreach (string[] b in bookings)
                Assert.Equal(1, CWDatabase.ExecuteQuery("INSERT INTO Booking (BookingStart, BookingEnd) VALUES (?, ?)", b));

            // Traced: the first booking ends at 01:00, which is within the day, so it overlaps;
            // the second lies inside the day; the third starts after 23:59:59 and is left out.
            // That gives two rows, the 22:00 one second.
            DataRowCollection day = Rows("SELECT * FROM Booking WHERE BookingStart <= #05/01/2009 23:59:59# AND BookingEnd >= #05/01/2009 00:00:00# ORDER BY BookingStart");
            Assert.Equal(2, day.Count);
            Assert.Equal(new DateTime(2009, 5, 1, 22, 0, 0), CWDatabase.GetDateTime(day[1], "BookingStart"));

            Assert.Equal(new DateTime(2009, 5, 1, 22, 0, 0), CWDatabase.GetSingleDateTime("SELECT TOP 1 BookingStart FROM Booking WHERE BookingStart < #05/02/2009# ORDER BY BookingStart DESC"));
            // Uses >= at midnight, so the booking starting exactly at 00:00 is found.
            Assert.Equal(new DateTime(2009, 5, 2), CWDatabase.GetSingleDateTime("SELECT TOP 1 BookingStart FROM Booking WHERE BookingStart >= #05/02/2009# ORDER BY BookingStart"));
            // Two-digit years and no seconds: only the first booking starts by 21:59 and ends
            // after 20:00 the evening before, giving a count of 1.
            Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking WHERE BookingStart <= #05/01/09 21:59# AND BookingEnd >= #04/30/09 20:00#"));
        }

        [Fact]
        public void ParametersReadBackWithTheirTypes()
        {
            // Every parameter is a string; the column types turn "1" into True and "117.5" into a
            // number.
            Assert.Equal(1, CWDatabase.ExecuteQuery("INSERT INTO Invoice (InvoiceNum, GrandTotalAmount, InvoiceDate, IsCreditNote, Memo) VALUES (?, ?, ?, ?, ?)",
                new[] { "123", "117.5", "2009-05-01 10:00:00", "1", "Hall \u00a3" }));
            // The new row's ID is taken as the largest InvoiceID.
            int id = CWDatabase.GetSingleInt("SELECT MAX(InvoiceID) FROM Invoice");
            DataRow invoice = Rows("SELECT * FROM Invoice WHERE InvoiceID = " + id)[0];

            Assert.Equal(id, CWDatabase.GetInt(invoice, "InvoiceID"));
            Assert.Equal(123, CWDatabase.GetInt(invoice, "InvoiceNum"));
            Assert.Equal(117.5, CWDatabase.GetDouble(invoice, "GrandTotalAmount"));
            Assert.Equal(new DateTime(2009, 5, 1, 10, 0, 0), CWDatabase.GetDateTime(invoice, "InvoiceDate"));
            Assert.Equal("True", CWDatabase.GetString(invoice, "IsCreditNote"));
            // Printed was not given, so it reads as the column's default, "False".
            Assert.Equal("False", CWDatabase.GetString(invoice, "Printed"));
            Assert.Equal("Hall \u00a3", CWDatabase.GetString(invoice, "Memo"));
        }

        [Fact]
        public void TransactionIndexAndDeleteStarWork()
        {
            Assert.Equal(1, CWDatabase.ExecuteQuery("INSERT INTO Transaction (CustomerID, Amount, TransDate, AccountID, TransactionRef) VALUES (?, ?, ?, ?, ?)",
                new[] { "7", "12.5", "2009-05-01 00:00:00", "1", "1" }));
            // The next reference is MAX(TransactionRef) + 1, so 2 after the one row with reference
            // 1.
            Assert.Equal(2, 1 + CWDatabase.GetSingleInt("SELECT MAX(TransactionRef) FROM Transaction"));
            // TransDate at midnight equals the literal's midnight, so <= includes it.
            Assert.Equal(12.5, CWDatabase.GetSingleDouble("SELECT SUM(Amount) FROM Transaction WHERE CustomerID = 7 AND AccountID = 1 AND TransDate <= #05/01/2009#"));
            // An earlier cut-off matches no rows; the SUM is then expected to read back as 0.
            Assert.Equal(0, CWDatabase.GetSingleDouble("SELECT SUM(Amount) FROM Transaction WHERE CustomerID = 7 AND AccountID = 1 AND TransDate <= #04/30/2009#"));

            // Inserted with Index 1 first, so the ORDER BY on Index has to reorder them for "Hire
            // 0" to come first.
            foreach (int index in new[] { 1, 0 })
                CWDatabase.ExecuteQuery("INSERT INTO BookingCharge (BookingID, Index, ChargeID, DescriptionText, RateText, QtyText, TotalText, Total, Section, VATRateID, VATPercentage) VALUES (5, " + index + ", 0, 'Hire " + index + "', '', '', '', 10.00, 0, 1, 15.00)");
            Assert.Equal("Hire 0", CWDatabase.GetString(Rows("SELECT * FROM BookingCharge WHERE BookingID = 5 ORDER BY Section, Index")[0], "DescriptionText"));

            // Jet's DELETE * form; the count of 0 that follows means the new database holds one
            // user only.
            Assert.Equal(1, CWDatabase.ExecuteQuery("DELETE * FROM User WHERE UserID = 1"));
            Assert.Equal(0, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM User"));
        }

        [Fact]
        public void SystemDataIsKeptUnderItsIdentifier()
        {
            // The apostrophe checks that the value survives being stored and read.
            CWDatabase.SetSystemData("TESTID", "it's new", true);
            Assert.Equal("it's new", CWDatabase.GetSystemData("TESTID"));
            CWDatabase.SetSystemData("TESTID", "changed", true);
            // Read with a lower-case identifier after the second call, so the identifier must
            // match regardless of case and the call must replace the value rather than add a
            // second one.
            Assert.Equal("changed", CWDatabase.GetSystemData("testid"));
        }
    }
}
