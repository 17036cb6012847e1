/*
 * Bundles a report type name with the tab page and list view that show that type, all set once in
 * the constructor and left as public fields.
 */
using System.Windows.Forms;

namespace GarleLia
{
    /// <summary>
    /// class definition for a report type tab
    /// contains the parent tab page and list view
    /// </summary>
    public class CWReportTypeTab
    {
        public string ReportTypeName = "";

        public TabPage tabPage;

        public ListView listView;

        public CWReportTypeTab(string Name, TabPage _tabPage, ListView _listView)
        {
            ReportTypeName = Name;
            tabPage = _tabPage;
            listView = _listView;
        }
    }
}
