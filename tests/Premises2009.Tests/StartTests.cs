/*
 * Checks the state just after start-up on a new database: the main window is visible, the
 * Administrator is logged on, there is a Diary tab and the customer side bar's tree is filled.
 */
using System.Windows.Forms;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewDatabaseStartsLoggedOnWithSideBarsAndDiary()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                Assert.True(main.Visible);
                Assert.Equal("Administrator", MainForm.DataSystem.User.Name);
                Assert.NotNull(RunningProgram.Field<CWTabPanelControl>(main, "cwTabPanelControl1").FindTab("Diary"));
                TreeView customers = RunningProgram.Field<CWTabDropTree>(main, "cwCustomers").tree;
                // GetNodeCount(true) counts nested nodes too, so any customer class in the new
                // database passes.
                Assert.True(customers.GetNodeCount(true) > 0);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }
    }
}
