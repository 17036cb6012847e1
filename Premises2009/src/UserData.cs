/*
 * Represents one row of the User table. It loads from a DataRow, either given directly or fetched
 * by ID, exposes its fields as display strings through DoGetParam, and writes them back through
 * Save. Each rights area is a UserRightsActions built from an integer column on load and turned
 * back into a code by ToCode on save, so the two must stay in step. Passwords are kept only as the
 * string from HashPassword: SetPassword stores the new hash and saves at once, and PasswordMatches
 * hashes a candidate the same way and compares. Delete removes the database row, then the object
 * from its owning collection, and raises a Deleted action.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class UserData : PremisesData
    {
        /// <summary>
        /// Maps onto the inherited Archived flag, so disabling a user is the same state as
        /// archiving it; it is loaded from and saved to the Disabled column.
        /// </summary>
        public bool IsDisabled
        {
            get { return Archived; }
            set { Archived = value; }
        }
        /// <summary>
        /// Stays at CWDateTime.UnassignedDate until a row is loaded; DoGetParam formats it as day,
        /// short month name, year and 24-hour time.
        /// </summary>
        public DateTime LastLogIn = CWDateTime.UnassignedDate;
        public bool AllowRemoteLogIn;

        public string PassHash = "";
        public bool IsAdministrator;
        public int IncorrectCount;
        public object Tag;

        #region Rights
        /// <summary>
        /// Every rights field starts as an empty UserRightsActions so a new user never has a null
        /// rights object; LoadData replaces each one with an object built from its column.
        /// </summary>
        public UserRightsActions LocationRights = new UserRightsActions();
        public UserRightsActions LocationClassRights = new UserRightsActions();
        public UserRightsActions ClosureRights = new UserRightsActions();
        public UserRightsActions ClosureClassRights = new UserRightsActions();
        public UserRightsActions CustomerRights = new UserRightsActions();
        public UserRightsActions CustomerClassRights = new UserRightsActions();
        public UserRightsActions BookingRights = new UserRightsActions();
        public UserRightsActions InvoiceRights = new UserRightsActions();
        public UserRightsActions ReportRights = new UserRightsActions();
        public UserRightsActions ImageRights = new UserRightsActions();
        public UserRightsActions UsageRights = new UserRightsActions();
        public UserRightsActions SalesTaxRateRights = new UserRightsActions();
        public UserRightsActions HireableItemClassRights = new UserRightsActions();
        public UserRightsActions HireableItemRights = new UserRightsActions();		
        public UserRightsActions PaymentRights = new UserRightsActions();		
		#endregion

        /// <summary>
        /// Only the display name is set here; every other field keeps its initialiser.
        /// </summary>
        public UserData() //New User
        {
            Name = "New User";
        }

        /// <summary>
        /// Queries the User table for that ID; when the result is null or has no rows, the object
        /// is left with its field initialisers.
        /// </summary>
        public UserData(int ID)
        {
            DataSet dsUserSelect = CWDatabase.GetDataSet(
                    "SELECT * FROM User WHERE UserID = " + ID.ToString());

            if (dsUserSelect == null ) { return; }
            if (dsUserSelect.Tables[0].Rows.Count == 0)         { return; }

            this.LoadData(dsUserSelect.Tables[0].Rows[0]);
        }

        /// <summary>
        /// IconImage is created first, then every field is filled from the row.
        /// </summary>
        public UserData(DataRow row)
        {
            IconImage = MainForm.DataSystem.CreateImageData();
            LoadData(row);
        }

        /// <summary>
        /// Column names differ from field names in places: SalesTaxRateRights comes from
        /// VATRateRights and IsDisabled comes from Disabled. Boolean columns are read as strings
        /// and converted by MainForm.StrToBool.
        /// </summary>
        public void LoadData(DataRow row)
        {
            ID                  = CWDatabase.GetInt      (row, "UserID");
            Name                = CWDatabase.GetString   (row, "UserName");

            SetImage    (CWDatabase.GetInt(row, "ImageID"));
            PassHash            = CWDatabase.GetString(row, "PassHash");
            LastLogIn           = CWDatabase.GetDateTime (row, "LastLogIn");
            AllowRemoteLogIn    = MainForm.StrToBool    (CWDatabase.GetString(row, "AllowRemoteLogin"));
            IsAdministrator     = MainForm.StrToBool    (CWDatabase.GetString(row, "Administrator"));

            // Each rights column holds an integer that UserRightsActions turns into the action
            // set; Save writes the same columns back through ToCode.
            LocationRights       = new UserRightsActions(CWDatabase.GetInt(row, "LocationRights"));
            LocationClassRights  = new UserRightsActions(CWDatabase.GetInt(row, "LocationClassRights"));
            ClosureRights      = new UserRightsActions(CWDatabase.GetInt(row, "ClosureRights"));
            ClosureClassRights = new UserRightsActions(CWDatabase.GetInt(row, "ClosureClassRights"));
            CustomerRights       = new UserRightsActions(CWDatabase.GetInt(row, "CustomerRights"));
            CustomerClassRights  = new UserRightsActions(CWDatabase.GetInt(row, "CustomerClassRights"));
            BookingRights      = new UserRightsActions(CWDatabase.GetInt(row, "BookingRights"));
            InvoiceRights      = new UserRightsActions(CWDatabase.GetInt(row, "InvoiceRights"));
            ReportRights       = new UserRightsActions(CWDatabase.GetInt(row, "ReportRights"));
            ImageRights        = new UserRightsActions(CWDatabase.GetInt(row, "ImageRights"));
            UsageRights        = new UserRightsActions(CWDatabase.GetInt(row, "UsageRights"));
            SalesTaxRateRights = new UserRightsActions(CWDatabase.GetInt(row, "VATRateRights"));
            HireableItemClassRights = new UserRightsActions(CWDatabase.GetInt(row, "HireableItemClassRights"));
            HireableItemRights = new UserRightsActions(CWDatabase.GetInt(row, "HireableItemRights"));			
            PaymentRights = new UserRightsActions(CWDatabase.GetInt(row, "PaymentRights"));			

            IsDisabled          = MainForm.StrToBool(CWDatabase.GetString(row, "Disabled"));
            IncorrectCount      = CWDatabase.GetInt(row, "IncorrectCount");
        }

        /// <summary>
        /// Some parameter names differ from the field names: LocationGroupRights reads
        /// LocationClassRights, HireableItemGroupRights reads HireableItemClassRights, and both
        /// VATRateRights and SalesTaxRateRights read SalesTaxRateRights. Booleans become yes/no
        /// text through CWString2.BoolToYesNo, and PassHash is always masked.
        /// </summary>
        protected override string DoGetParam(string ParamName)
        {
            if      (ParamName == "LastLogIn"           ) { return LastLogIn.ToString("dd MMM yyyy HH:mm:ss"); }
            else if (ParamName == "AllowRemoteLogIn"    ) { return AllowRemoteLogIn.ToString(); }
            else if (ParamName == "LocationRights"      ) { return LocationRights.ToString(); }
            else if (ParamName == "LocationGroupRights" ) { return LocationClassRights.ToString(); }
            else if (ParamName == "ClosureRights"       ) { return ClosureRights.ToString(); }
            else if (ParamName == "ClosureTypeRights"   ) { return ClosureClassRights.ToString(); }
            else if (ParamName == "CustomerRights"      ) { return CustomerRights.ToString(); }
            else if (ParamName == "CustomerGroupRights" ) { return CustomerClassRights.ToString(); }
            else if (ParamName == "BookingRights"       ) { return BookingRights.ToString(); }
            else if (ParamName == "InvoiceRights"       ) { return InvoiceRights.ToString(); }
            else if (ParamName == "ReportRights"        ) { return ReportRights.ToString(); }
            else if (ParamName == "ImageRights"         ) { return ImageRights.ToString(); }
            else if (ParamName == "UsageRights"         ) { return UsageRights.ToString(); }
            else if (ParamName == "VATRateRights" || ParamName == "SalesTaxRateRights" ) { return SalesTaxRateRights.ToString(); }
            else if (ParamName == "HireableItemGroupRights") { return HireableItemClassRights.ToString(); }
            else if (ParamName == "HireableItemRights"  ) { return HireableItemRights.ToString(); }			
            else if (ParamName == "PaymentRights") { return PaymentRights.ToString(); }
			else if (ParamName == "IsDisabled"          ) { return CWString2.BoolToYesNo(IsDisabled); }
            else if (ParamName == "IsAdministrator"     ) { return CWString2.BoolToYesNo(IsAdministrator); }
            else if (ParamName == "Image"               ) { return IconImage.Name; }
            else if (ParamName == "PassHash"            ) { return "***********"; }
            else {
                // Dotted names go to a sub-object. For Image.Name, pp is 5, sec is Image and
                // secParam is Name, which IconImage is then asked for. Only the first dot splits,
                // so A.B.C passes B.C on.
                int pp = ParamName.IndexOf(".");
                // A name that starts with a dot (pp is 0) or has none (pp is -1) gives the
                // unknown-field result.
                if (pp > 0) {
                    string sec = ParamName.Substring(0, pp);
                    string secParam = ParamName.Substring(pp + 1);
                    CWTabDropTreeData subData = null;
                    // Image is the only section recognised; any other section, or a null
                    // IconImage, returns (null).
                    if  (sec == "Image" && IconImage      != null  ) { subData = IconImage; }
                    if (subData == null) { return "(null)"; }
                    return subData.GetParam(secParam);
                }
                else {
                    return "(unknown field)";
                }
            }
        }

        /// <summary>
        /// ActionData is passed to DoAction after the write; a null ActionData saves without
        /// raising an action.
        /// </summary>
        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType sa = CWTabDropTreeDataActionType.Edited;
            // An ID of zero or below marks a record not yet in the database, so the action
            // reported is Added rather than Edited.
            if (ID <= 0) {
                sa = CWTabDropTreeDataActionType.Added; 
            }

            CWTabDropTreeDataSaveInfo Info = new CWTabDropTreeDataSaveInfo("User", "UserID", ID);

            Info.AddField("UserName", Name);
            Info.AddField("PassHash", PassHash);
            Info.AddField("LastLogIn", LastLogIn);
            Info.AddField("AllowRemoteLogIn", AllowRemoteLogIn);
            Info.AddField("ImageID", IconImage);

            Info.AddField("LocationRights", LocationRights.ToCode());
            Info.AddField("LocationClassRights", LocationClassRights.ToCode());
            Info.AddField("ClosureRights", ClosureRights.ToCode());
            Info.AddField("ClosureClassRights", ClosureClassRights.ToCode());
            Info.AddField("CustomerRights", CustomerRights.ToCode());
            Info.AddField("CustomerClassRights", CustomerClassRights.ToCode());
            Info.AddField("BookingRights", BookingRights.ToCode());
            Info.AddField("InvoiceRights", InvoiceRights.ToCode());
            Info.AddField("ReportRights", ReportRights.ToCode());
            Info.AddField("ImageRights", ImageRights.ToCode());
            Info.AddField("UsageRights", UsageRights.ToCode());
            // Written to the VATRateRights column, the same column LoadData reads it from.
            Info.AddField("VATRateRights", SalesTaxRateRights.ToCode());
            Info.AddField("HireableItemClassRights", HireableItemClassRights.ToCode());
            Info.AddField("HireableItemRights", HireableItemRights.ToCode());
            Info.AddField("PaymentRights", PaymentRights.ToCode());
            
            Info.AddField("Disabled", IsDisabled);
            Info.AddField("IncorrectCount", IncorrectCount);
            

            // The result of Execute is stored as ID, which later Save and Delete calls use.
            ID = Info.Execute();

            if (ActionData != null) { DoAction(sa, ActionData); }
        }

        /// <summary>
        /// Users sort by display name.
        /// </summary>
        public override string ToSortString()
        {
            return this.Name;
        }

        /// <summary>
        /// Comparing against MainForm.DataSystem.User stops the logged-in user from deleting their
        /// own record, and in that case nothing changes. Otherwise the row is deleted first, then
        /// the object leaves owner, and then a Deleted action is raised.
        /// </summary>
        public void Delete(UserDataCollection owner)
        {
            if ((ID == MainForm.DataSystem.User.ID) ) {
                MessageBox.Show("You cannot delete yourself. To delete your profile, you must first log in as another user",
                                  "Unable to delete user", MessageBoxButtons.OK, MessageBoxIcon.Error    );
                return;
            }
            CWDatabase.ExecuteQuery("DELETE * FROM User WHERE UserID = " + ID.ToString());
            owner.Remove(this);
            DoAction(CWTabDropTreeDataActionType.Deleted, "Deleted");
        }

        /// <summary>
        /// Hashes the candidate the same way SetPassword does and compares the strings, so both
        /// stored and checked values must come from HashPassword.
        /// </summary>
        public bool PasswordMatches(string Password)
        {
            if (PassHash == HashPassword(Password)) { return true; }
                                          return false;
        }

        /// <summary>
        /// Saves immediately with PassHash as the action data, so every other field is written too.
        /// </summary>
        public void SetPassword(string NewPassword)
        {
            PassHash = HashPassword(NewPassword);
            this.Save("PassHash");
        }

        /// <summary>
        /// Encodes the text as UTF-8, takes its SHA-1 digest, and turns the digest bytes back into
        /// a string with the same UTF-8 encoder; that string is what PassHash holds.
        /// </summary>
        private string HashPassword(string ClearPassword)
        {
            System.Text.UTF8Encoding encoder     = new System.Text.UTF8Encoding();
            Byte[]                   textBytes   = encoder.GetBytes(ClearPassword);

            System.Security.Cryptography.SHA1        sha         = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            Byte[]                                   hashBytes   = sha.ComputeHash(textBytes);
            return encoder.GetString(hashBytes);
        }
    }
}
