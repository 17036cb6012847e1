/*
 * Image record holding a name, file name, description and sort index, loaded from and saved to the
 * Image table and backed by an in-memory Image. Items built by FromSystemBitmap are not
 * persistable, so Reload, SetFileName, Save and Delete return at once for them. LoadData reads the
 * file from the shared Images folder and falls back to the first system image if reading fails.
 * Save chooses Add or Edit from the ID and writes through CWTabDropTreeDataSaveInfo. DoPassAction
 * reloads from the database when this item changes or a refresh is passed on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using GarleLia;
using System.Data;
using CWSystem2;
using System.IO;
using System.Windows.Forms;

namespace Premises2009
{
    public class ImageData : PremisesData
    {
        public string FileName = "";
        public string ImageDesc = "";
        public int Index;

        /// <summary>
        /// False only for system bitmap wrappers. It stops Reload, SetFileName, Save and Delete
        /// from reaching the database or copying files.
        /// </summary>
        private bool Persistable = true;

        public Image InternalImage;
        
        /// <summary>
        /// Negative IDs keep these apart from table rows: bitmap 0 gets ID -1 and bitmap 4 gets -5.
        /// A non-positive ID would make Save treat the item as new, which Persistable prevents.
        /// </summary>
        public static ImageData FromSystemBitmap(int SystemBitmapID)
        {
            ImageData item = new ImageData();
            item.Persistable = false;
            item.ID = -(1 + SystemBitmapID);
            item.Name = "System bitmap " + SystemBitmapID.ToString();
            item.InternalImage = MainForm.SystemImages.Images[SystemBitmapID];
            return item;
        }
        protected override string DoGetParam(string ParamName)
        {
            switch (ParamName)
            {
                case "FileName":
                    return FileName;
                case "ImageDesc":
                    return ImageDesc;
                case "Index":
                    return Index.ToString();
                default:
                    // An unlisted name returns a marker string instead of failing.
                    return "(unknown field)";
            }
        }
        public ImageData()
        {
        }
        public ImageData(int ID)
        {
            this.ID = ID;
        }

        public ImageData(DataRow row)
        {
            LoadData(row);
        }
        public void Reload()
        {
            if (!Persistable) { return; }

            System.Data.DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Image WHERE ImageID = " + ID.ToString());
            if (ds == null) { return; }
            if (ds.Tables[0].Rows.Count == 0) { return; }
            LoadData(ds.Tables[0].Rows[0]);
        }
        /// <summary>
        /// Persistable is set back to true here, so loading a row into a system bitmap wrapper
        /// makes it writable.
        /// </summary>
        public void LoadData(DataRow row)
        {
            ID = CWDatabase.GetInt(row, "ImageID");

            Name = CWDatabase.GetString(row, "ImageName");
            FileName = CWDatabase.GetString(row, "ImageFileName");
            ImageDesc = CWDatabase.GetString(row, "ImageDesc");
            Index = CWDatabase.GetInt(row, "ImageIndex");
            Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));

            Persistable = true;

            try
            {
                // Backslashes are swapped for the platform separator before the file is opened.
                // Any failure to load falls back to system image 0, so InternalImage is not left
                // unset.
                InternalImage = Image.FromFile((MainForm.Globals.SharedDataPath + "Images\\" + FileName).Replace('\\', Path.DirectorySeparatorChar));
            }
            catch (Exception)
            {
                InternalImage = MainForm.SystemImages.Images[0];
            }
        }
        /// <summary>
        /// With no image, draws a red box crossed by both diagonals. Otherwise draws the image at
        /// its own size, clipped to rect.
        /// </summary>
        public void Draw(Graphics g, Rectangle rect)
        {
            if (InternalImage == null)
            {
                using (Pen p = new Pen(Color.Red,1))
                {
                    g.DrawRectangle(p, rect);
                    g.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Bottom);
                    g.DrawLine(p, rect.Right, rect.Top, rect.Left, rect.Bottom);
                }
            }
            else
            {
                g.DrawImageUnscaledAndClipped(InternalImage, rect);
            }
        }
        /// <summary>
        /// Keeps only the file name, copies the source into the shared Images folder unless it is
        /// already that file (compared case-insensitively), then loads it. For example,
        /// C:\pics\a.png is stored as a.png and copied into the folder. Any failure restores the
        /// old name, and Save runs in both cases.
        /// </summary>
        public void SetFileName(string NewFileName)
        {
            if (!Persistable) { return; }

            string oldFileName = FileName;
            try
            {
                FileName = NewFileName;
                // Looks for both a backslash and the platform separator, so Windows-style paths
                // are cut correctly on any platform.
                int fileNameStart = FileName.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar });
                if (fileNameStart > -1)
                {
                    FileName = FileName.Substring(fileNameStart + 1);
                }

                string imageFile = MainForm.Globals.SharedDataPath + "Images\\" + FileName;
                if (string.Compare(imageFile, NewFileName, true) != 0)
                {
                    File.Copy(NewFileName, imageFile, true);
                }

                InternalImage = Image.FromFile(imageFile.Replace('\\', Path.DirectorySeparatorChar));
            }
            catch (Exception)
            {
                FileName = oldFileName;
            }
            Save("FileName");
        }
        public override void Save(string ActionData)
        {
            if (!Persistable) {return;}

            // An ID of 0 or below is treated as a new row. ID then takes whatever Execute returns.
            CWTabDropTreeDataActionType Action = CWTabDropTreeDataActionType.Add;
            if (ID > 0)
            {
                Action = CWTabDropTreeDataActionType.Edit;
            }

            CWTabDropTreeDataSaveInfo saveInfo;

            saveInfo = new CWTabDropTreeDataSaveInfo("Image", "ImageID", ID);
            saveInfo.AddField("ImageName", Name);
            saveInfo.AddField("ImageFileName", FileName);
            saveInfo.AddField("ImageDesc", ImageDesc);
            saveInfo.AddField("ImageIndex", Index);
            saveInfo.AddField("Archived", Archived);
            ID = saveInfo.Execute();

            // A null ActionData saves without raising Action.
            if (ActionData != null)
            {
                DoAction(Action, ActionData);
            }
        }
        public override string ToSortString()
        {
            return Index.ToString();
        }
        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if (Item == this || Action == CWTabDropTreeDataActionType.Refresh)
            {
                Reload();
            }
        }
        /// <summary>
        /// Archived images get a suffix and dark gray text; all others get Transparent as their
        /// text color.
        /// </summary>
        public void LoadIntoCWImageComboBoxItem(CWImageComboBoxItem item)
        {
            if (Archived)
            {
                item.ItemText = Name + " (archived)";
                item.TextColor = Color.DarkGray;
            }
            else
            {
                item.ItemText = Name;
                item.TextColor = Color.Transparent;
            }
            item.ItemImage = InternalImage;
            item.Tag = this;
        }
        /// <summary>
        /// Deletes the row, removes this item from the owner collection, then raises Delete so
        /// listeners can react.
        /// </summary>
        public void Delete(ImageDataCollection owner)
        {
            if (!Persistable) { return; }

            CWDatabase.ExecuteQuery("DELETE * FROM Image WHERE ImageID = " + ID.ToString());
            owner.Remove(this);
            DoAction(CWTabDropTreeDataActionType.Delete, "Deleted");
        }
    }
}
