/*
 * Exercises the GarleLia data-item base class through a small Room subclass. The tests cover
 * template text filled in from an item, sorted copies of a collection, actions passed down a
 * collection, weekday flags in their stored string form, and tab options matching items by value
 * or by date window. Room turns Rate and Starts into parameters by overriding DoGetParam. It also
 * counts the actions it hears, which the tests then read back through Reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    public class DataItemTests
    {
        /// <summary>
        /// Data item whose Rate and Starts can be read as parameters, and which counts in Reloads
        /// the actions that reach it.
        /// </summary>
        private class Room : CWTabDropTreeData
        {
            public double Rate;
            public DateTime Starts;
            public int Reloads;

            protected override string DoGetParam(string ParamName)
            {
                // Invariant culture keeps the dot as the decimal separator, so 7.5 always reads
                // "7.5", whatever the machine's culture.
                if (ParamName == "Rate") return Rate.ToString(CultureInfo.InvariantCulture);
                if (ParamName == "Starts") return Starts.ToString("dd MMM yyyy");
                // Any other name, such as Name or Archived, is answered by the base class.
                return base.DoGetParam(ParamName);
            }

            protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
            {
                // Reloads only grows when the action names this room or is a Refresh.
                if (Item == this || Action == CWTabDropTreeDataActionType.Refresh)
                    Reloads++;
            }
        }

        /// <summary>
        /// Adds each room through the collection's non-generic IList interface, in the order given.
        /// </summary>
        private static CWTabDropTreeDataCollection Rooms(params Room[] rooms)
        {
            CWTabDropTreeDataCollection collection = new CWTabDropTreeDataCollection();
            foreach (Room room in rooms)
                ((IList)collection).Add(room);
            return collection;
        }

        [Fact]
        public void TemplateLineIsFilledFromParametersVariablesAndSystemVariables()
        {
            // Set on the class-wide SystemVariables, so the value is shared by all items and is
            // not held per item.
            CWTabDropTreeData.SystemVariables.SetValue("COMPANY_NAME", "Village Hall");
            Room hall = new Room { ID = 12, Name = "Main hall", Rate = 7.5 };
            Dictionary<string, string> vars = new Dictionary<string, string> { { "TOTAL", "15.00" } };

            // Traced: {Name} gives the name, {N:ID} gives 12, {C0.00:Rate} formats 7.5 as 7.50,
            // and {COMPANY_NAME} comes from the system variables. {TOTAL} comes from the
            // dictionary, {Size} has no source and becomes "(unknown field)", and the unclosed
            // "{open" is copied as it stands.
            Assert.Equal("Main hall #12 at 7.50 for Village Hall, total 15.00, (unknown field) {open",
                hall.ParseText("{Name} #{N:ID} at {C0.00:Rate} for {COMPANY_NAME}, total {TOTAL}, {Size} {open", vars));
            Assert.Equal("No", hall.GetParam("Archived"));
            // The overridden Rate and Starts are readable but are not listed; only Name is.
            Assert.Equal(new[] { "Name" }, hall.GetParamList());
        }

        [Fact]
        public void SortedCopyOrdersByTextOrNumberAndCanBeReversed()
        {
            Room a = new Room { Name = "A", Rate = 10 }, b = new Room { Name = "B", Rate = 9 }, c = new Room { Name = "C", Rate = 9.5 };
            CWTabDropTreeDataCollection rooms = Rooms(a, b, c);

            // As text, "10" sorts before "9" and "9.5", so the order is a, b, c.
            Assert.Equal(new[] { a, b, c }, rooms.CreateSortedCopy("Rate", false, false).Cast<CWTabDropTreeData>());
            Assert.Equal(new[] { b, c, a }, rooms.CreateSortedCopy("Rate", true, false).Cast<CWTabDropTreeData>());
            Assert.Equal(new[] { a, c, b }, rooms.CreateSortedCopy("Rate", true, true).Cast<CWTabDropTreeData>());
            // With no field and reverse set, C, B, A comes out, which is the reverse of both name
            // and insertion order.
            Assert.Equal(new[] { c, b, a }, rooms.CreateSortedCopy("", false, true).Cast<CWTabDropTreeData>());
            // The sorted copies leave the source collection's order untouched.
            Assert.Same(a, rooms[0]);
        }

        [Fact]
        public void ReloadListenersHearTheSynchronisationRequest()
        {
            Room a = new Room(), b = new Room();
            // Neither call names a or b as the item, so each room's single Reload must come from
            // exactly one of these two calls arriving as a Refresh.
            Rooms(a, b).PassAction(new Room(), CWTabDropTreeDataActionType.GetFromDatabase, "DATABASE");
            Rooms(a, b).PassAction(new Room(), CWTabDropTreeDataActionType.New, "Name");
            Assert.Equal(1, a.Reloads);
            Assert.Equal(1, b.Reloads);
        }

        [Fact]
        public void WeekdayFlagsReadAndWriteTheDatabaseString()
        {
            // One character per day, starting with Sunday, where '-' marks a day that is not set:
            // here Monday to Friday are set.
            CWWeekdayFlags days = new CWWeekdayFlags("-MTWTF-");
            Assert.False(days.IsDaySet(DayOfWeek.Sunday));
            Assert.True(days.IsDaySet(new DateTime(2009, 5, 1)));
            // The int overload reads position 6, the last character, which is '-'.
            Assert.False(days.IsDaySet(6));
            Assert.False(days.AllDaysSet);
            Assert.Equal("Mon, Tue, Wed, Thu, Fri", days.ToFriendlyString());

            days.Saturday = true;
            days.Wednesday = false;
            // Traced: Wednesday's 'W' becomes '-' and Saturday's '-' becomes 'S', turning
            // "-MTWTF-" into "-MT-TFS".
            Assert.Equal("-MT-TFS", days.ToDatabaseString());
            Assert.Equal("Every day", new CWWeekdayFlags("SMTWTFS").GetParam("FriendlyString"));
            Assert.Equal("No days", new CWWeekdayFlags("").ToFriendlyString());
        }

        [Fact]
        public void OptionMatchesByValueOrDateWindow()
        {
            // The third argument names the field to test and the fifth the value; "main hall"
            // matches the item's "Main Hall", so the comparison ignores case.
            CWTabDropTreeOption byName = new CWTabDropTreeOption("Main hall", "", "Name", "", "main hall", "", "", "", false, "", false, false, "", false, false);
            // NEXTDAYS with 7 accepts a Starts within the next seven days: three days ahead
            // matches, yesterday does not.
            CWTabDropTreeOption nextWeek = new CWTabDropTreeOption("Next 7 days", "", "Starts", "NEXTDAYS", "7", "", "", "", false, "", false, false, "", false, false);
            // With no field given, the option matches every item.
            CWTabDropTreeOption all = new CWTabDropTreeOption("All", "", "", "", "", "", "", "", false, "", false, false, "", false, false);
            // Starts is set relative to today, so the date-window checks hold whatever day the
            // tests run.
            Room hall = new Room { Name = "Main Hall", Starts = DateTime.Today.AddDays(3) };
            Room annex = new Room { Name = "Annex", Starts = DateTime.Today.AddDays(-1) };

            Assert.True(byName.Matches(hall));
            Assert.False(byName.Matches(annex));
            Assert.True(nextWeek.Matches(hall));
            Assert.False(nextWeek.Matches(annex));
            Assert.True(all.Matches(annex));
        }
    }
}
