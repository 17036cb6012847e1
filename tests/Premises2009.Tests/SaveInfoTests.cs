/*
 * Checks that a CWTabDropTreeDataSaveInfo built in a data item's Save writes one LocationCharge
 * row and then updates that same row. The first Save inserts the row and sets the item's ID, and
 * the second Save, with that ID set, rewrites the row's columns in place. The test opens a fresh
 * database first, so the count of rows proves no second row was added.
 */
using System;
using System.Data;
using CWSystem2;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    public class SaveInfoTests
    {
        /// <summary>
        /// A test-only data item whose Save maps each field onto a LocationCharge column by name,
        /// with Priority fixed at 3.
        /// </summary>
        private class Tariff : CWTabDropTreeData
        {
            public double Charge;
            public DateTime StartDate;
            public bool ChargePercent;
            public CWTabDropTreeData Usage;
            public CWWeekdayFlags Days = new CWWeekdayFlags("SMTWTFS");

            public override void Save(string ActionData)
            {
                CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo("LocationCharge", "ChargeID", ID);
                save.AddField("TariffName", Name);
                save.AddField("Charge", Charge);
                save.AddField("StartDate", StartDate);
                save.AddField("ChargePercent", ChargePercent);
                // Usage is passed as a data item, not an ID. The test expects UsageID 0 while
                // Usage is null, and 7 once it holds an item with ID 7.
                save.AddField("UsageID", Usage);
                save.AddField("DaysOfWeek", Days.ToDatabaseString());
                save.AddField("Priority", 3);
                ID = save.Execute();
            }
        }

        /// <summary>
        /// Reads back the row for one ChargeID, and fails unless exactly one row has it.
        /// </summary>
        private static DataRow Row(int id)
        {
            DataSet ds = CWDatabase.GetDataSet("SELECT * FROM LocationCharge WHERE ChargeID = " + id);
            Assert.Equal(1, ds.Tables[0].Rows.Count);
            return ds.Tables[0].Rows[0];
        }

        [Fact]
        public void DataItemIsInsertedThenUpdatedInItsRow()
        {
            TestDatabase.CreateNew();
            // The apostrophe in the name checks that a quote in text reaches the row unchanged.
            // The time of day checks that StartDate keeps more than the date.
            Tariff evening = new Tariff { Name = "Evening's rate", Charge = 12.25, StartDate = new DateTime(2009, 5, 1, 18, 30, 0), ChargePercent = true };
            evening.Save();
            int id = evening.ID;
            Assert.True(id > 0);
            DataRow row = Row(id);
            Assert.Equal("Evening's rate", CWDatabase.GetString(row, "TariffName"));
            Assert.Equal(12.25, CWDatabase.GetDouble(row, "Charge"));
            Assert.Equal(evening.StartDate, CWDatabase.GetDateTime(row, "StartDate"));
            // ChargePercent is read back as the text "True" or "False", not as a number.
            Assert.Equal("True", CWDatabase.GetString(row, "ChargePercent"));
            Assert.Equal(0, CWDatabase.GetInt(row, "UsageID"));
            Assert.Equal(3, CWDatabase.GetInt(row, "Priority"));

            evening.Name = "Late rate";
            evening.ChargePercent = false;
            evening.Usage = new CWTabDropTreeData { ID = 7 };
            evening.Days.Sunday = false;
            evening.Save();
            Assert.Equal(id, evening.ID);
            row = Row(id);
            Assert.Equal("Late rate", CWDatabase.GetString(row, "TariffName"));
            Assert.Equal("False", CWDatabase.GetString(row, "ChargePercent"));
            Assert.Equal(7, CWDatabase.GetInt(row, "UsageID"));
            // "SMTWTFS" with Sunday cleared is expected to be stored as "-MTWTFS", a dash in
            // Sunday's place.
            Assert.Equal("-MTWTFS", CWDatabase.GetString(row, "DaysOfWeek"));
            Assert.Equal(1, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM LocationCharge"));
        }
    }
}
