using System;
using CWSystem2;
using GarleLia;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CWAccounting;

namespace Premises2009
{
	///<summary>System Data.</summary>
    public class DataSystemData
    {
		///<summary>All Sales Tax rates in the system.</summary>
        public SalesTaxRateDataCollection SalesTaxRates;
		///<summary>All Customer classes in the system.</summary>
        public CustomerClassDataCollection CustomerClasses;
		///<summary>All Customers in the system.</summary>
        public CustomerDataCollection Customers;
        ///<summary>All Locations in the system.</summary>
        public LocationDataCollection Locations;
        ///<summary>All Location classes in the system.</summary>
        public LocationClassDataCollection LocationClasses;
		///<summary>All Images in the system.</summary>
        public ImageDataCollection Images;
		///<summary>All Views in the system.</summary>
        public ViewDataCollection Views;
		///<summary>All Location features in the system.</summary>
        public LocationFeatureDataCollection LocationFeatures;
		///<summary>All Location Feature groups in the system.</summary>
        public LocationFeatureClassDataCollection LocationFeatureGroups;
		///<summary>All Location Closures in the system.</summary>
        public LocationClosureDataCollection LocationClosures;
		///<summary>All Location Closure classes in the system.</summary>
        public LocationClosureClassDataCollection LocationClosureClasses;
		///<summary>All Location Charges in the system.</summary>
        public LocationChargeDataCollection LocationCharges;
		///<summary>All Usages in the system.</summary>
        public UsageDataCollection Usages;
		///<summary>All Users in the system.</summary>
        public UserDataCollection Users;
		///<summary>All Extra classes in the system.</summary>
        public HireableItemClassDataCollection ExtraClasses;
		///<summary>All Extras in the system.</summary>
        public HireableItemDataCollection Extras;
		///<summary>The current logged in User.</summary>
        public UserData User;
		///<summary>All accounts in the system.</summary>
        public AccountDataCollection Accounts;
		///<summary>All payment methods in the system.</summary>
        public PaymentMethodDataCollection PaymentMethods;
		///<summary>The currently selected Customer, or null.</summary>
        public CustomerData selCustomer;
        public event CWTabDropTreeDataActionHandler Action;
        public event CWTabDropTreeDataActionHandler InternalAction;
		///<summary>Creates a new System Data.</summary>
        public DataSystemData()
        {
            SalesTaxRates = new SalesTaxRateDataCollection();
            CustomerClasses = new CustomerClassDataCollection();
            Customers = new CustomerDataCollection();
            Locations = new LocationDataCollection();
            LocationClasses = new LocationClassDataCollection();
            LocationFeatureGroups = new LocationFeatureClassDataCollection();
            LocationFeatures = new LocationFeatureDataCollection();
            Images = new ImageDataCollection();
            Views = new ViewDataCollection();
            LocationClosures = new LocationClosureDataCollection();
            LocationClosureClasses = new LocationClosureClassDataCollection();
            LocationCharges = new LocationChargeDataCollection();
            Usages = new UsageDataCollection();
            Users = new UserDataCollection();
            User = new UserData();
            ExtraClasses = new HireableItemClassDataCollection();
            Extras = new HireableItemDataCollection();
            Accounts = new AccountDataCollection();
            PaymentMethods = new PaymentMethodDataCollection();
            InternalAction += new CWTabDropTreeDataActionHandler(DataSystemData_InternalAction);
        }

        ///<summary>Updates the synchronisation code for a class.</summary>
        public void UpdateSynch(string ClassName)
        {
            string SafeClassName = (ClassName ?? "").Replace("'", "''");
            int NextCode = CWDatabase.GetSingleInt("SELECT SynchCode FROM Synch WHERE SynchType = 'NEXT'");
            int NewNextCode = NextCode + 1;
            CWDatabase.ExecuteQuery("UPDATE Synch SET SynchCode = " + NewNextCode.ToString() + " WHERE SynchType = 'NEXT'");
            if (CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Synch WHERE SynchType = '" + SafeClassName + "'") == 0)
            {
                CWDatabase.ExecuteQuery("INSERT INTO Synch (SynchType, SynchCode) VALUES ('" + SafeClassName + "', " + NextCode.ToString() + ")");
            } else {
                CWDatabase.ExecuteQuery("UPDATE Synch SET SynchCode = " + NextCode.ToString() + " WHERE SynchType = '" + SafeClassName + "'");
            }
        }

        ///<summary>Called internally.</summary>
        public void DataSystemData_InternalAction(object sender, CWTabDropTreeDataActionEventArgs e)
        {
            CWTabDropTreeData data = sender as CWTabDropTreeData;
            if (data != null)
            {
                string TypeName = data.GetType().ToString().Replace("Premises2009.", "");
                UpdateSynch(TypeName);
            }
            if (Action != null)
            {
                Action(sender, e);
            }
        }

        ///<summary>Get a Booking with an ID.</summary>
        public BookingData GetBookingByID(int BookingID)
        {
          BookingData myData = new BookingData(BookingID);
          myData.Action += new CWTabDropTreeDataActionHandler(DataSystemData_InternalAction);
          return myData;
        }

        ///<summary>Get Bookings for a Customer for a period.</summary>
        public BookingDataCollection GetBookingsByCustomer(CustomerData customer, BookingDataPeriod period)
        {
          BookingDataCollection coll = new BookingDataCollection();
          coll.GetByCustomer(customer, period, InternalAction);
          return coll;
        }

        ///<summary>Loads all data in the system.</summary>
        public void LoadAll()
        {
            Images.LoadAll(InternalAction);
            Accounts.LoadAll(InternalAction);
            PaymentMethods.LoadAll(InternalAction);
            SalesTaxRates.LoadAll(InternalAction);
            Usages.LoadAll(InternalAction);
            Users.LoadAll(InternalAction);
            LocationClosureClasses.LoadAll(InternalAction);
            CustomerClasses.LoadAll(InternalAction);
            Customers.LoadAll(InternalAction);
            LocationFeatureGroups.LoadAll(InternalAction);
            LocationFeatures.LoadAll(InternalAction);
            LocationClasses.LoadAll(InternalAction);
            Locations.LoadAll(InternalAction);
            LocationClosures.LoadAll(InternalAction);
            Views.LoadAll(InternalAction);
            LocationCharges.LoadAll(InternalAction);
            ExtraClasses.LoadAll(InternalAction);
            Extras.LoadAll(InternalAction);
        }

        ///<summary>Passes an action through all the classes in the system.</summary>
        public void PassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, Object Data)
        {
            ExtraClasses.PassAction(Item, Action, Data);
            Extras.PassAction(Item, Action, Data);
            Images.PassAction(Item, Action, Data);
            CustomerClasses.PassAction(Item, Action, Data);
            Customers.PassAction(Item, Action, Data);
            LocationCharges.PassAction(Item, Action, Data);
            LocationClosureClasses.PassAction(Item, Action, Data);
            LocationClosures.PassAction(Item, Action, Data);
            LocationFeatureGroups.PassAction(Item, Action, Data);
            LocationFeatures.PassAction(Item, Action, Data);
            LocationClasses.PassAction(Item, Action, Data);
            Locations.PassAction(Item, Action, Data);
            Usages.PassAction(Item, Action, Data);
            Users.PassAction(Item, Action, Data);
            SalesTaxRates.PassAction(Item, Action, Data);
            Views.PassAction(Item, Action, Data);
            PaymentMethods.PassAction(Item, Action, Data);
            Accounts.PassAction(Item, Action, Data);
        }

        ///<summary>Gets an object from its type and Database ID.</summary>
        ///<returns>A data object, or null.</returns>
        public CWTabDropTreeData GetObject(string ObjectClass, int ID)
        {
            if (ObjectClass == "BookingData")
            {
              BookingData myBooking = new BookingData(ID);
              myBooking.Action += new CWTabDropTreeDataActionHandler(DataSystemData_InternalAction);
              if (myBooking.ID > 0)
              {
                return myBooking;
              } else
              {
                return null;
              }
            } else if (ObjectClass == "CustomerClassData")
            {
                return CustomerClasses.Find(ID);
            } else if (ObjectClass == "CustomerData")
            {
                return Customers.Find(ID);
            } else if (ObjectClass == "HireableItemClassData")
            {
                return ExtraClasses.Find(ID);
            } else if (ObjectClass == "HireableItemData")
            {
                return Extras.Find(ID);
            } else if (ObjectClass == "ImageData")
            {
                return Images.Find(ID);
            } else if (ObjectClass == "InvoiceData")
            {
              InvoiceData invData = new InvoiceData(ID);
              invData.Action += new CWTabDropTreeDataActionHandler(DataSystemData_InternalAction);
              if (invData.ID > 0)
              {
                return invData;
              } else
              {
                return null;
              }
            } else if (ObjectClass == "LocationChargeData")
            {
                return LocationCharges.Find(ID);
            } else if (ObjectClass == "LocationClosureClassData")
            {
                return LocationClosureClasses.Find(ID);
            } else if (ObjectClass == "LocationClosureData")
            {
                return LocationClosures.Find(ID);
            } else if (ObjectClass == "LocationClassData")
            {
                return LocationClasses.Find(ID);
            } else if (ObjectClass == "LocationData")
            {
                return Locations.Find(ID);
            } else if (ObjectClass == "LocationFeatureClassData")
            {
                return LocationFeatureGroups.Find(ID);
            } else if (ObjectClass == "LocationFeatureData")
            {
                return LocationFeatures.Find(ID);
            } else if (ObjectClass == "UsageData")
            {
                return Usages.Find(ID);
            } else if (ObjectClass == "UserData")
            {
                return Users.Find(ID);
            } else if (ObjectClass == "VATRateData")
            {
                return SalesTaxRates.Find(ID);
            } else if (ObjectClass == "SalesTaxRateData")
            {
                return SalesTaxRates.Find(ID);
            } else if (ObjectClass == "ViewData")
            {
                return Views.Find(ID);
            } else if (ObjectClass == "Account")
            {
                return Accounts.Find(ID);
            } else
            {
                return null;
            }
        }

		///<summary>Creates a new BookingData in the system.</summary>
        public BookingData CreateBookingData()
        {
            BookingData data = new BookingData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new BookingData with an ID in the system.</summary>
        public BookingData CreateBookingData(int BookingID)
        {
            BookingData data = new BookingData(BookingID);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new CustomerClassData in the system.</summary>
        public CustomerClassData CreateCustomerClassData()
        {
            CustomerClassData data = new CustomerClassData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new CustomerData in the system.</summary>
        public CustomerData CreateCustomerData()
        {
            CustomerData data = new CustomerData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new InvoiceData in the system.</summary>
        public InvoiceData CreateInvoiceData()
        {
            InvoiceData data = new InvoiceData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new InvoiceData with an ID in the system.</summary>
        public InvoiceData CreateInvoiceData(int InvoiceID)
        {
            InvoiceData data = new InvoiceData(InvoiceID);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new InvoiceData with an ID in the system, specifying whether to load Invoice links to Bookings and Payments.</summary>
        public InvoiceData CreateInvoiceData(int InvoiceID, bool LoadLinks)
        {
            InvoiceData data = new InvoiceData(InvoiceID, LoadLinks);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new HireableItemClassData in the system.</summary>
        public HireableItemClassData CreateHireableItemClassData()
        {
            HireableItemClassData data = new HireableItemClassData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new HireableItemData in the system.</summary>
        public HireableItemData CreateHireableItemData()
        {
            HireableItemData data = new HireableItemData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new HiredItemData in the system.</summary>
        public HiredItemData CreateHiredItemData(LocationData Location, HireableItemData Extra, int BookingID)
        {
            HiredItemData data = new HiredItemData(Location, Extra, BookingID);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new ImageData in the system.</summary>
        public ImageData CreateImageData()
        {
            ImageData data = new ImageData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new ImageData with an ID in the system.</summary>
        public ImageData CreateImageData(int ImageID)
        {
            ImageData data = new ImageData(ImageID);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new ImageData using an internal system image.</summary>
        public ImageData CreateImageDataFromSystemImage(int ImageID)
        {
            ImageData data = new ImageData();
            data.InternalImage = MainForm.SystemImages.Images[ImageID];
            data.ImageID = -ImageID;
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new PaymentData in the system.</summary>
        public PaymentData CreatePaymentData()
        {
            PaymentData data = new PaymentData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new PaymentData with an ID in the system.</summary>
        public PaymentData CreatePaymentData(int PaymentID)
        {
            PaymentData data = new PaymentData(PaymentID);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new UsageData in the system.</summary>
        public UsageData CreateUsageData()
        {
            UsageData data = new UsageData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new LocationClosureData in the system.</summary>
        public LocationClosureData CreateLocationClosureData()
        {
            LocationClosureData data = new LocationClosureData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new LocationClosureClassData in the system.</summary>
        public LocationClosureClassData CreateLocationClosureClassData()
        {
            LocationClosureClassData data = new LocationClosureClassData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new ViewData in the system.</summary>
        public ViewData CreateViewData()
        {
            ViewData data = new ViewData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new LocationData in the system.</summary>
        public LocationData CreateLocationData()
        {
            LocationData data = new LocationData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new LocationClassData in the system.</summary>
        public LocationClassData CreateLocationClassData()
        {
            LocationClassData data = new LocationClassData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new SalesTaxRateData in the system.</summary>
        public SalesTaxRateData CreateSalesTaxRateData()
        {
            SalesTaxRateData data = new SalesTaxRateData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new SalesTaxRateData with an ID in the system.</summary>
        public SalesTaxRateData CreateSalesTaxRateData(int SalesTaxRateID)
        {
            SalesTaxRateData data = new SalesTaxRateData(SalesTaxRateID);
            data.Action += InternalAction;
            return data;
        }

        ///<summary>Creates a new SalesTaxRateData in the system, copied from another.</summary>
        public SalesTaxRateData CreateSalesTaxRateData(SalesTaxRateData copyFrom)
        {
            SalesTaxRateData data = new SalesTaxRateData(copyFrom);
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new UserData in the system.</summary>
        public UserData CreateUserData()
        {
            UserData data = new UserData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new LocationChargeData in the sytem.</summary>
        public LocationChargeData CreateLocationChargeData()
        {
            LocationChargeData data = new LocationChargeData();
            data.Action += InternalAction;
            return data;
        }

		///<summary>Creates a new LocationFeatureClassData in the system.</summary>
        public LocationFeatureClassData CreateLocationFeatureClassData()
        {
            LocationFeatureClassData data = new LocationFeatureClassData();
            data.Action += InternalAction;
            return data;
        }

        ///<summary>Creates a new PaymentMethodData in the system.</summary>
        public PaymentMethodData CreatePaymentMethodData()
        {
            PaymentMethodData data = new PaymentMethodData();
            data.Action += InternalAction;
            return data;
        }

        ///<summary>Creates a new PaymentAllocationData in the system.</summary>
        public PaymentAllocationData CreatePaymentAllocationData()
        {
            PaymentAllocationData data = new PaymentAllocationData();
            data.Action += InternalAction;
            return data;
        }

        ///<summary>Creates a new TransactionData in the system.</summary>
        public TransactionData CreateTransactionData()
        {
            TransactionData data = new TransactionData();
            data.Action += InternalAction;
            return data;
        }

        ///<summary>Creates a new RetainerCreditInfoData in the system.</summary>
        public RetainerCreditInfoData CreateRetainerCreditInfoData()
        {
            RetainerCreditInfoData data = new RetainerCreditInfoData();
            data.Action += InternalAction;
            return data;
        }

        ///<summary>Clears all data in the system.</summary>
        public void ClearAll()
        {
            Extras.Clear();
            ExtraClasses.Clear();
            LocationCharges.Clear();
            Views.Clear();
            Locations.Clear();
            LocationClosures.Clear();
            LocationClasses.Clear();
            LocationFeatures.Clear();
            LocationFeatureGroups.Clear();
            Customers.Clear();
            CustomerClasses.Clear();
            LocationClosureClasses.Clear();
            Users.Clear();
            Usages.Clear();
            SalesTaxRates.Clear();
            PaymentMethods.Clear();
            Accounts.Clear();
            Images.Clear();
        }
    }

	///<summary>Customer system data object.</summary>
    public class CustomerData : PremisesData
    {
		///<summary>The Customer class this Customer belongs to.</summary>
        public CustomerClassData Class;
		///<summary>Contact for the Customer.</summary>
        public string Contact = "";
		///<summary>This Customer's Address.</summary>
        public string Address = "";
		///<summary>The Town or City for this Customer.</summary>
        public string TownCity = "";
		///<summary>The Post Code for this Customer.</summary>
        public string PostCode = "";
		///<summary>The Telephone Number for this Customer.</summary>
        public string Telephone = "";
		///<summary>The e-Mail Address for this Customer.</summary>
        public string Email = "";
		///<summary>The Customer's Country.</summary>
        public string Country = "";
		///<summary>Balance owed by this Customer (maintained automatically in the Accounting system).</summary>
        public double Balance;
		///<summary>Number of future Bookings for this Customer.</summary>
        public int FutureBookings;
		///<summary>Specifies whether this Customer is exempt from charges.</summary>
        public bool NoCharge;
		///<summary>Specifies whether this Customer is exempt from deposits.</summary>
        public bool NoDeposit;
		///<summary>Specifies whether this Customer is exempt from retainers.</summary>
        public bool NoRetainer;
		///<summary>Specifies whether this Customer is exempt from Sales Tax.</summary>
        public bool NoSalesTax;
		///<summary>The Customer's opening balance.</summary>
        public double OpeningBalance;

		///<summary>Gets a parameter as a string.</summary>
        protected override string DoGetParam(string ParamName)
        {
            string RestOfParam;
            int DotPos;
            CWTabDropTreeData SubThing = null;
            string SubThingName;

            switch (ParamName)
            {
                case ("Balance"): return Balance.ToString();
                case ("FutureBookings"): return FutureBookings.ToString();
                case ("Contact"): return Contact;
                case ("Address"): return this.Address;
                case ("TownCity"): return TownCity;
                case ("PostCode"): return PostCode;
                case ("Telephone"): return Telephone;
                case ("Email"): return Email;
                case ("Address1"):
                    {
                        string[] Lines = this.Address.Replace("\r", "").Split('\n');
                        if (Lines.Length < 1)
                        {
                            return "";
                        } else
                        {
                            return Lines[0];
                        }
                    }
                case ("Address2"):
                    {
                        string[] Lines = this.Address.Replace("\r", "").Split('\n');
                        if (Lines.Length < 2)
                        {
                            return "";
                        } else
                        {
                            return Lines[1];
                        }
                    }
                case ("Address3"):
                    {
                        string[] Lines = this.Address.Replace("\r", "").Split('\n');
                        if (Lines.Length < 3)
                        {
                            return "";
                        } else
                        {
                            return Lines[2];
                        }
                    }
                case ("Address4"):
                    {
                        string[] Lines = this.Address.Replace("\r", "").Split('\n');
                        if (Lines.Length < 4)
                        {
                            return "";
                        } else
                        {
                            return Lines[3];
                        }
                    }
                case ("NoCharge"):
                    {
                        return CWString2.BoolToYesNo(this.NoCharge);
                    }
                case ("NoDeposit"):
                    {
                        return CWString2.BoolToYesNo(this.NoDeposit);
                    }
                case ("NoRetainer"):
                    {
                        return CWString2.BoolToYesNo(this.NoRetainer);
                    }
                case ("NoVAT"):
                    {
                        return CWString2.BoolToYesNo(this.NoSalesTax);
                    }
                case ("NoSalesTax"):
                    {
                        return CWString2.BoolToYesNo(this.NoSalesTax);
                    }
                case ("Class"): return Class.Name;
                case ("Image"): return IconImage.Name;
                case ("OpeningBalance"): return OpeningBalance.ToString("0.00");
                case ("Country"): return Country;
                default:
                    {
                        DotPos = ParamName.IndexOf(".");
                        if (DotPos > 0)
                        {
                            SubThingName = ParamName.Substring(0, DotPos);
                            RestOfParam = ParamName.Substring(DotPos + 1);
                            switch (SubThingName)
                            {
                                case ("Class"): SubThing = Class; break;
                                case ("Image"): SubThing = IconImage; break;
                            }
                            if (SubThing == null)
                            {
                                return "(null)";
                            } else
                            {
                                return SubThing.GetParam(RestOfParam);
                            }
                        } else
                        {
                            return "(unknown field)";
                        }
                    }
            }
        }

		///<summary>Creates a new customer data.</summary>
        public CustomerData()
        {
            Class = MainForm.DataSystem.CreateCustomerClassData();
            IconImage = MainForm.DataSystem.CreateImageData();
        }

		///<summary>Creates a new customer data with an ID.</summary>
        public CustomerData(int ID)
        {
            Class = MainForm.DataSystem.CreateCustomerClassData();
            IconImage = MainForm.DataSystem.CreateImageData();
            this.ID = ID;
            Reload();
        }

		///<summary>Creates a new customer data with a database row.</summary>
        public CustomerData(DataRow row)
        {
            Class = MainForm.DataSystem.CreateCustomerClassData();
            IconImage = MainForm.DataSystem.CreateImageData();
            LoadData(row);
        }

		///<summary>Reloads this data from the database.</summary>
        public void Reload()
        {
            DataSet ds = CWDatabase.GetDataSet("SELECT * FROM Customer WHERE CustomerID = " + this.ID.ToString());
            if (ds == null)
            {
                return;
            }
            if (ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            LoadData(ds.Tables[0].Rows[0]);
        }

		///<summary>Loads this data from a database row.</summary>
        public void LoadData(DataRow row)
        {
            this.ID = CWDatabase.GetInt(row, "CustomerID");
            this.Name = CWDatabase.GetString(row, "CustomerName");
            this.Contact = CWDatabase.GetString(row, "CustomerContact");
            this.Balance = CWDatabase.GetDouble(row, "CustomerBalance");
            this.FutureBookings = CWDatabase.GetInt(row, "CustomerFutureBookings");
            this.Address = CWDatabase.GetString(row, "CustomerAddress").Replace("|", "\r\n");
            this.TownCity = CWDatabase.GetString(row, "CustomerTownCity");
            this.PostCode = CWDatabase.GetString(row, "CustomerPostCode");
            this.Telephone = CWDatabase.GetString(row, "CustomerTelephone");
            this.Email = CWDatabase.GetString(row, "CustomerEmail");
            this.Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
            this.NoCharge = MainForm.StrToBool(CWDatabase.GetString(row, "NoCharge"));
            this.NoDeposit = MainForm.StrToBool(CWDatabase.GetString(row, "NoDeposit"));
            this.NoRetainer = MainForm.StrToBool(CWDatabase.GetString(row, "NoRetainer"));
            this.NoSalesTax = MainForm.StrToBool(CWDatabase.GetString(row, "NoVAT"));
            this.OpeningBalance = CWDatabase.GetDouble(row, "OpeningBalance");
            this.Country = CWDatabase.GetString(row, "Country");
            this.SetParent(CWDatabase.GetInt(row, "CustomerClassID"));
            this.SetImage(CWDatabase.GetInt(row, "CustomerIconID"));
        }

		///<summary>Set the Parent.</summary>
        public override void SetParent(CWTabDropTreeData Parent)
        {
            CustomerClassData myParent = Parent as CustomerClassData;
            if (myParent == null)
            {
              return;
            }
            Class = myParent;
            ParentID = Class.ID;
        }

		///<summary>Set the Parent.</summary>
        public override void SetParent(int ParentID)
        {
            this.ParentID = ParentID;
            Class = MainForm.DataSystem.CustomerClasses.Find(ParentID);
            if (Class == null)
            {
                Class = MainForm.DataSystem.CreateCustomerClassData();
                this.ParentID = Class.ID;
            }
        }

		///<summary>Saves this Customer to the database.</summary>
        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType AT = CWTabDropTreeDataActionType.Create;
            if (this.ID > 0)
            {
                AT = CWTabDropTreeDataActionType.Save;
            }
            CWTabDropTreeDataSaveInfo info = new CWTabDropTreeDataSaveInfo("Customer", "CustomerID", ID);
            info.AddField("CustomerName", this.Name);
            info.AddField("CustomerClassID", Class);
            info.AddField("CustomerIconID", IconImage);
            info.AddField("CustomerBalance", Balance);
            info.AddField("CustomerFutureBookings", FutureBookings);
            info.AddField("CustomerContact", this.Contact);
            info.AddField("CustomerAddress", this.Address.Replace("\r\n", "|"));
            info.AddField("CustomerTownCity", this.TownCity);
            info.AddField("CustomerPostCode", this.PostCode);
            info.AddField("CustomerTelephone", this.Telephone);
            info.AddField("CustomerEmail", this.Email);
            info.AddField("Archived", this.Archived);
            info.AddField("NoCharge", this.NoCharge);
            info.AddField("NoDeposit", this.NoDeposit);
            info.AddField("NoRetainer", this.NoRetainer);
            info.AddField("NoVAT", this.NoSalesTax);
            info.AddField("OpeningBalance", this.OpeningBalance);
            info.AddField("Country", this.Country);
            ID = info.Execute();
            if (ActionData != null)
            {
                DoAction(AT, ActionData);
            }
        }

		///<summary>Pass an action to this data. Never call this directly.</summary>
        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, Object Data)
        {
            if ((Item == this) || (Action == CWTabDropTreeDataActionType.Refresh))
            {
                Reload();
            }
        }

		///<summary>Returns a string for use in sorting.</summary>
        public override string ToSortString()
        {
            return Name;
        }

		///<summary>Deletes this Customer.</summary>
        public void Delete(CustomerDataCollection owner)
        {
            if (this.ID != 0)
            {
                CWDatabase.ExecuteQuery("DELETE FROM Customer WHERE CustomerID = " + this.ID.ToString());
            }
            owner.Remove(this);
            DoAction(CWTabDropTreeDataActionType.Delete, "Deleted");
        }

		///<summary>Countes all Bookings for this Customer.</summary>
        public int CountBookings() 
        {
          return CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking WHERE CustomerID = " + this.ID.ToString());
        }

		///<summary>Counts all active Bookings for this Customer.</summary>
        public int CountActiveBookings() 
        {
          return CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking WHERE CustomerID = " + this.ID.ToString() + " AND BookingStatus <> " + ((int)BookedStatus.Cancelled).ToString() + " AND BookingStatus <> " + ((int)BookedStatus.Completed).ToString());
        }

		///<summary>Counts all future Bookings for this Customer.</summary>
        public int CountFutureBookings()
        {
            int c;
            c = CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Booking WHERE CustomerID = " + this.ID.ToString() + " AND BookingEnd >= #" +
                              DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#");
            return c;
        }

		///<summary>Sets the future Bookings for this Customer.</summary>
        public void SetFutureBookings()
        {
            int NewFutureBookings = CountFutureBookings();
            if (NewFutureBookings != FutureBookings)
            {
                FutureBookings = NewFutureBookings;
                if (this.ID > 0)
                {
                    Save("FutureBookings");
                }
            }
        }

		///<summary>Gets the number of levels of parent classes of this object above it. Used when selecting Customer Classes as parents.</summary>
        public int GetSubLevel()
        {
            return 1 + Class.GetSubLevel();
        }

        ///<summary>Updates the balance for this Customer.</summary>
        public void UpdateBalance(bool SaveIfChanged)
        {
            AccountData Debtors = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable);
            double NewBalance = OpeningBalance + CWDatabase.GetSingleDouble("SELECT SUM(Amount) FROM Transaction WHERE AccountID = " + Debtors.ID.ToString() + " AND CustomerID = " + this.ID.ToString());
            if (NewBalance == Balance)
            {
                return;
            }
            Balance = NewBalance;
            if (this.ID > 0)
            {
                if (SaveIfChanged)
                {
                    Save("Balance");
                }
            }
        }
    }
}
