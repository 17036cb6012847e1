/*
 * Keeps list view column widths as registry strings through CWRegistry, one value per column, and
 * finds or adds list view groups by header text.
 */
using System;
using System.Windows.Forms;

namespace CWSystem2
{
    // Column widths of a list view, kept in the registry between sessions
    public class CWListView
    {
        static private string ColumnKey(ListView view, int column)
        {
            Control container = view.GetContainerControl() as Control;
            string owner = container == null ? "" : container.Name + "_";
            // Example: column 2 of view "lvItems" inside container "MainForm" is stored as
            // "ColumnWidth_MainForm_lvItems_2"; with no container the owner part is left out.
            return "ColumnWidth_" + owner + view.Name + "_" + column.ToString();
        }

        static public void LoadColumnWidths(ListView view)
        {
            for (int i = 0; i < view.Columns.Count; i++)
            {
                int width = CWString.StrToInt(CWRegistry.GetRegValue(ColumnKey(view, i)), -1);
                // Only widths of zero or more are applied, so a -1 result leaves the column at its
                // current width.
                if (width >= 0) view.Columns[i].Width = width;
            }
        }

        static public void SaveColumnWidths(ListView view)
        {
            for (int i = 0; i < view.Columns.Count; i++)
                CWRegistry.SetRegValue(ColumnKey(view, i), view.Columns[i].Width.ToString());
        }
    }

    public class CWListView2
    {
        static public ListViewGroup FindGroup(ListView view, string header, bool createIfMissing)
        {
            foreach (ListViewGroup group in view.Groups)
            {
                if (group.Header == header) return group;
            }
            if (!createIfMissing) return null;
            // The header serves as both the group's key and its header text.
            ListViewGroup newGroup = new ListViewGroup(header, header);
            view.Groups.Add(newGroup);
            return newGroup;
        }
    }
}
