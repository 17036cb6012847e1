/*
 * Represents one usage record from the Usage table: a name, an icon image, a sort index and an
 * archived flag. LoadData reads a row, Save writes the fields through CWTabDropTreeDataSaveInfo
 * and raises an action, and DoPassAction reloads from the database when this item or RefreshAll is
 * signalled. Delete removes the row and the owner's entry and then announces the deletion. The two
 * UsedOn methods count bookings that refer to this usage's ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CWSystem2;
using GarleLia;
using CWReport;
using System.Drawing;
using System.Windows.Forms;

namespace Premises2009
{
    public class UsageData : PremisesData
    {
        public int Index;

        #region CWTabDropTreeData
        /// <summary>
        /// "Image" gives the icon's name. "Image.&lt;field&gt;" hands the field to the icon object
        /// itself.
        /// </summary>
        protected override string DoGetParam(string ParamName)
        {
            if (ParamName == "Index") return Index.ToString();
            if (ParamName == "Image") return IconImage.Name;

            int dotIndex = ParamName.IndexOf(".");
            if (dotIndex > 0)
            {
                string dataSet = ParamName.Substring(0, dotIndex);
                string field = ParamName.Substring(dotIndex + 1);

                CWTabDropTreeData Obj = null;
                if (dataSet == "Image") Obj = IconImage;

                if (Obj == null) return "(null)";
                return Obj.GetParam(field);
            }
            return "(unknown field)";
        }

        /// <summary>
        /// Of the names DoGetParam answers, only "Image" is registered here.
        /// </summary>
        protected override void BuildParamList()
        {
            AddParam("Image");
        }
        #endregion

        /// <summary>
        /// Every constructor creates IconImage first, so the image object exists before LoadData
        /// calls SetImage.
        /// </summary>
        public UsageData()
        {
            IconImage = MainForm.DataSystem.CreateImageData();
            Name = "New usage";
        }

        /// <summary>
        /// Sets the ID only; no data is loaded until Reload is called.
        /// </summary>
        public UsageData(int ID)
        {
            IconImage = MainForm.DataSystem.CreateImageData();
            this.ID = ID;
        }

        public UsageData(DataRow row)
        {
            IconImage = MainForm.DataSystem.CreateImageData();
            LoadData(row);
        }

        /// <summary>
        /// A failed query or a missing row leaves the current values unchanged.
        /// </summary>
        public void Reload()
        {
            DataSet data = CWDatabase.GetDataSet("SELECT * FROM Usage WHERE UsageID = " + ID.ToString());
            if (data == null) return;

            if (data.Tables[0].Rows.Count == 0) return;

            LoadData(data.Tables[0].Rows[0]);
        }

        public void LoadData(DataRow row)
        {
            Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
            ID = CWDatabase.GetInt(row, "UsageID");
            SetImage(CWDatabase.GetInt(row, "UsageImageID"));
            Name = CWDatabase.GetString(row, "UsageName");
            Index = CWDatabase.GetInt(row, "UsageIndex");
        }

        /// <summary>
        /// The action type is chosen before Execute, because Execute returns the ID to store and a
        /// new record's ID changes at that point. An ID above 0 is treated as an existing row. A
        /// null ActionData saves without raising any action.
        /// </summary>
        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType ActionType = CWTabDropTreeDataActionType.Save;
            if (ID > 0) ActionType = CWTabDropTreeDataActionType.SaveExisting;

            CWTabDropTreeDataSaveInfo Save = new CWTabDropTreeDataSaveInfo("Usage", "UsageID", ID);
            Save.AddField("Archived", Archived);
            Save.AddField("UsageImageID", ImageID);
            Save.AddField("UsageName", Name);
            Save.AddField("UsageIndex", Index);

            ID = Save.Execute();

            if (ActionData != null)
                DoAction(ActionType, ActionData);
        }

        public override string ToSortString()
        {
            return Name.ToString();
        }

        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // Reloads when the action targets this very object, compared by reference, or when a
            // RefreshAll is sent.
            if ((object)Item == this || Action == CWTabDropTreeDataActionType.RefreshAll)
            {
                // reload
                Reload();
            }
        }

        /// <summary>
        /// Deletes the database row first, then removes this item from owner, and only then raises
        /// the Delete action.
        /// </summary>
        public void Delete(UsageDataCollection owner)
        {
            CWDatabase.ExecuteQuery("DELETE * FROM Usage WHERE UsageID = " + ID.ToString());
            owner.Remove(this);
            DoAction(CWTabDropTreeDataActionType.Delete, "Deleted");
        }

        public bool UsedOnBookings()
        {
            return (BookingDataCollection.CountConditional("UsageID = " + ID.ToString()) > 0);
        }

        /// <summary>
        /// Only the date is formatted, so the literal is midnight today. A booking that ends later
        /// today therefore still counts as future.
        /// </summary>
        public bool UsedOnFutureBookings()
        {
            return (BookingDataCollection.CountConditional("UsageID = " + ID.ToString() + " AND BookingEnd > #" + DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#") > 0);
        }
    }
}
