/*
 * A side-bar tab holding a month calendar under its 20-pixel title bar. Picking a date (or a run
 * of dates) raises DateSelected with the calendar's own arguments. LoadFromDatabase shows in bold
 * every day on which the item table of DBConnection has a row, read from Items.DateField of
 * Items.TableName.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CWSystem2;

namespace GarleLia
{
	public class CWTabCalendar : CWTabBase
	{
		private MonthCalendar calendar;

		public event DateRangeEventHandler DateSelected;

		public CWTabCalendar()
		{
			calendar = new MonthCalendar();
			calendar.Location = new Point(0, 20);
			calendar.Name = "calendar";
			calendar.DateSelected += new DateRangeEventHandler(this.calendar_DateSelected);
			this.Controls.Add(calendar);
			fInternalControl = calendar;
			fText = "Calendar";
		}

		public override bool LoadFromDatabase()
		{
			if (DBConnection == null || DBConnection.Items.TableName == "" || DBConnection.Items.DateField == "")
				return false;
			string field = DBConnection.Items.DateField;
			DataSet ds = CWDatabase.GetDataSet("SELECT DISTINCT " + field + " FROM " + DBConnection.Items.TableName);
			if (ds == null)
				return false;
			calendar.RemoveAllBoldedDates();
			foreach (DataRow row in ds.Tables[0].Rows)
				calendar.AddBoldedDate(CWDatabase.GetDateTime(row, field).Date);
			calendar.UpdateBoldedDates();
			return true;
		}

		private void calendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			if (DateSelected != null)
				DateSelected(this, e);
		}
	}
}
