/*
 * Keeps company-wide settings in memory and moves them between the System table and the
 * application's fields. In that table each setting is one row keyed by a short identifier.
 * LoadVariablesFromDatabase reads every setting through GetSystemString, and Save writes them back
 * through SetSystemString and then raises a GlobalVariablesChanged action. SetSystemVariables
 * publishes a subset as named report variables, while the shared data folder alone lives in the
 * registry. LockGlobals and UnlockGlobals use a LOCK row as a cross-user mutex, and three helpers
 * derive financial year, quarter and week ranges from today's date.
 */
namespace Premises2009
{
    using System;
    using GarleLia;
    using CWReport;
    using CWSystem2;

    public class GlobalVariables : PremisesData
    {
        public bool UsageRequired;

        public SalesTaxRateData HireSalesTaxRate;

        public SalesTaxRateData RetainerSalesTaxRate;

        public int FirstDayOfWeek;

        public bool EnableMultiUser;

        public CWPostcodeCheckType DefaultPostCodeCountry;

        public bool CheckPostCodes;

        public int DatabaseVersion;

        /// <summary>
        /// Starts empty until LoadVariablesFromRegistry or the property setter fills it.
        /// </summary>
        private string fSharedDataPath = "";

        /// <summary>
        /// The setter adds a trailing backslash when missing, so callers can append a file name
        /// directly ("Data" becomes "Data\"), and it stores the result in the registry on every
        /// assignment.
        /// </summary>
        public string SharedDataPath
        {
            get
            {
                return this.fSharedDataPath;
            }
            set
            {
                this.fSharedDataPath = value;
                if (!this.fSharedDataPath.EndsWith(@"\"))
                {
                    this.fSharedDataPath += @"\";
                }
                CWRegistry.SetRegValue("SharedDataPath", this.fSharedDataPath);
            }
        }

        /// <summary>
        /// These defaults stand until LoadVariablesFromDatabase overwrites them.
        /// </summary>
        public string CompanyName = "New company";

        public string CurrencySymbol = "£";

        public string CurrencySymbolHTML = "&pound;";

        public string CompanyAddress = "";

        public string CompanyTelephone = "";

        public string CompanyRegistrationNumber = "";

        public bool ShowPricesInclusiveOfSalesTax = true;

        public bool SalesTaxRegistered = true;

        public string SalesTaxRegistration = "";

        /// <summary>
        /// Defaults to 1 April of the current year; only its month and day matter to GetFYDates and
        /// GetFQDates, because both rebuild the date in the current year.
        /// </summary>
        public DateTime StartOfFinancialYear = new DateTime(DateTime.Today.Year, 4, 1);

        public CWProgramVersion LatestProgramVersion = MainForm.PROGRAM_VERSION;

        public string CompanyEmail = "";

        public string SMTPHostName = "";

        /// <summary>
        /// 25 is the standard SMTP port.
        /// </summary>
        public int SMTPPort = 25;

        public string SMTPUserName = "";

        public string SMTPPassword = "";

        public string InvoiceFooter = "";

        public string SalesTaxName = "";

        /// <summary>
        /// Gives both tax-rate fields blank objects from the data system, so Save and other readers
        /// can use their ID before any database load.
        /// </summary>
        public GlobalVariables()
        {
            this.HireSalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData();
            this.RetainerSalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData();
        }

        /// <summary>
        /// Assigns the backing field rather than the property, so the normalized path is not
        /// written back to the registry; MainForm.UserDataFilePath is passed as the value to use
        /// when nothing is stored.
        /// </summary>
        public void LoadVariablesFromRegistry()
        {
            this.fSharedDataPath = CWRegistry.GetRegValue("SharedDataPath", MainForm.UserDataFilePath);
            if (!this.fSharedDataPath.EndsWith(@"\"))
            {
                this.fSharedDataPath += @"\";
            }
        }

        /// <summary>
        /// Overwrites each field from its System row. Tax rates are resolved by ID through
        /// MainForm.DataSystem.SalesTaxRates, so that list must already be loaded, and an ID that
        /// Find cannot match yields a blank rate rather than null.
        /// </summary>
        public void LoadVariablesFromDatabase()
        {
            this.CompanyName = this.GetSystemString("CONAME");
            this.CurrencySymbol = this.GetSystemString("CURSYM");
            this.CurrencySymbolHTML = this.GetSystemString("CURHTM");
            // Addresses are stored on one line with '|' standing for each line break; Save does
            // the reverse, so a literal '|' typed into an address comes back as a line break.
            this.CompanyAddress = this.GetSystemString("COADDR").Replace("|", "\n");
            this.CompanyTelephone = this.GetSystemString("COTELE");
            this.CompanyRegistrationNumber = this.GetSystemString("COREGN");
            this.UsageRequired = MainForm.StrToBool(this.GetSystemString("USEREQ"));
            this.HireSalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find(CWString.StrToInt(this.GetSystemString("HIRVAT")));
            if (this.HireSalesTaxRate == null)
            {
                this.HireSalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData();
            }
            this.RetainerSalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find(CWString.StrToInt(this.GetSystemString("RETVAT")));
            if (this.RetainerSalesTaxRate == null)
            {
                this.RetainerSalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData();
            }
            this.ShowPricesInclusiveOfSalesTax = MainForm.StrToBool(this.GetSystemString("INCVAT"));
            this.SalesTaxRegistered = MainForm.StrToBool(this.GetSystemString("USEVAT"));
            this.SalesTaxRegistration = this.GetSystemString("VATREG");
            this.StartOfFinancialYear = CWString2.StrToDate3(this.GetSystemString("FYDATE"));
            this.FirstDayOfWeek = CWString.StrToInt(this.GetSystemString("FDWEEK"));
            this.DatabaseVersion = CWString.StrToInt(this.GetSystemString("DBVERS"));
            // DBVERS and PRVERS are read here but Save does not write them.
            this.LatestProgramVersion = new CWProgramVersion(this.GetSystemString("PRVERS"));
            this.CompanyEmail = this.GetSystemString("COMAIL");
            this.SMTPHostName = this.GetSystemString("SMTPHN");
            this.SMTPPort = CWString.StrToInt(this.GetSystemString("SMTPPN"));
            this.SMTPUserName = this.GetSystemString("SMTPUN");
            this.SMTPPassword = this.GetSystemString("SMTPPW");
            this.InvoiceFooter = this.GetSystemString("INVFTR");
            this.EnableMultiUser = MainForm.StrToBool(this.GetSystemString("ENMUUS"));
            this.SalesTaxName = this.GetSystemString("STNAME");
            // An empty stored name falls back to "VAT".
            if (this.SalesTaxName == "")
            {
                this.SalesTaxName = "VAT";
            }
            this.CheckPostCodes = MainForm.StrToBool(this.GetSystemString("CHKPCO"));
            // Any exception from reading or converting this value is swallowed, leaving
            // DefaultPostCodeCountry at its previous value.
            try
            {
                this.DefaultPostCodeCountry = (CWPostcodeCheckType)CWString.StrToInt(this.GetSystemString("DEFPCC"));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Upserts every setting row, converting booleans with ToString and the financial-year
        /// start to yyyyMMdd, then raises GlobalVariablesChanged with the "GlobalVars" tag so
        /// listeners can react.
        /// </summary>
        public override void Save()
        {
            this.SetSystemString("CONAME", this.CompanyName);
            this.SetSystemString("CURSYM", this.CurrencySymbol);
            this.SetSystemString("CURHTM", this.CurrencySymbolHTML);
            this.SetSystemString("COADDR", this.CompanyAddress.Replace("\n", "|"));
            this.SetSystemString("COTELE", this.CompanyTelephone);
            this.SetSystemString("COREGN", this.CompanyRegistrationNumber);
            this.SetSystemString("USEREQ", this.UsageRequired.ToString());
            this.SetSystemString("HIRVAT", this.HireSalesTaxRate.ID.ToString());
            this.SetSystemString("RETVAT", this.RetainerSalesTaxRate.ID.ToString());
            this.SetSystemString("INCVAT", this.ShowPricesInclusiveOfSalesTax.ToString());
            this.SetSystemString("USEVAT", this.SalesTaxRegistered.ToString());
            this.SetSystemString("VATREG", this.SalesTaxRegistration);
            this.SetSystemString("FYDATE", this.StartOfFinancialYear.ToString("yyyyMMdd"));
            this.SetSystemString("FDWEEK", this.FirstDayOfWeek.ToString());
            this.SetSystemString("COMAIL", this.CompanyEmail);
            this.SetSystemString("SMTPHN", this.SMTPHostName);
            this.SetSystemString("SMTPPN", this.SMTPPort.ToString());
            this.SetSystemString("SMTPUN", this.SMTPUserName);
            this.SetSystemString("SMTPPW", this.SMTPPassword);
            this.SetSystemString("INVFTR", this.InvoiceFooter);
            this.SetSystemString("ENMUUS", this.EnableMultiUser.ToString());
            this.SetSystemString("STNAME", this.SalesTaxName);
            this.SetSystemString("DEFPCC", ((int)this.DefaultPostCodeCountry).ToString());
            this.SetSystemString("CHKPCO", this.CheckPostCodes.ToString());
            base.DoAction(CWTabDropTreeDataActionType.GlobalVariablesChanged, "GlobalVars");
        }

        /// <summary>
        /// Copies the company fields into the shared report variable table under fixed names;
        /// COMPANY_ADDRESS_NOCR swaps each line break for a space for single-line layouts. It then
        /// calls UpdateSynch with the same "GlobalVars" tag that Save uses.
        /// </summary>
        public void SetSystemVariables()
        {
            CWTabDropTreeData.SystemVariables.Add("COMPANY_NAME", this.CompanyName);
            CWTabDropTreeData.SystemVariables.Add("CURRENCY_SYMBOL", this.CurrencySymbol);
            CWTabDropTreeData.SystemVariables.Add("CURRENCY_SYMBOL_HTML", this.CurrencySymbolHTML);
            CWTabDropTreeData.SystemVariables.Add("COMPANY_ADDRESS", this.CompanyAddress);
            CWTabDropTreeData.SystemVariables.Add("COMPANY_ADDRESS_NOCR", this.CompanyAddress.Replace("\n", " "));
            CWTabDropTreeData.SystemVariables.Add("COMPANY_TELEPHONE", this.CompanyTelephone);
            CWTabDropTreeData.SystemVariables.Add("COMPANY_REGISTRATION_NUMBER", this.CompanyRegistrationNumber);
            CWTabDropTreeData.SystemVariables.Add("COMPANY_EMAIL", this.CompanyEmail);
            CWTabDropTreeData.SystemVariables.Add("INVOICE_FOOTER", this.InvoiceFooter);
            MainForm.DataSystem.UpdateSynch("GlobalVars");
        }

        /// <summary>
        /// Reads one System row's value; single quotes in the key are doubled so the key stays a
        /// valid SQL string literal.
        /// </summary>
        public string GetSystemString(string Ident)
        {
            return CWDatabase.GetSingleString("SELECT SystemName FROM System WHERE SystemID = '" + Ident.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Inserts a row when none has this key and updates it otherwise, so each key keeps a
        /// single row; quotes in both key and value are doubled.
        /// </summary>
        public void SetSystemString(string Ident, string Value)
        {
            if (CWDatabase.GetSingleInt("SELECT COUNT(*) AS Total FROM System WHERE SystemID = '" + Ident.Replace("'", "''") + "'") == 0)
            {
                CWDatabase.ExecuteQuery("INSERT INTO System (SystemID, SystemName) VALUES ('" + Ident.Replace("'", "''") + "', '" + Value.Replace("'", "''") + "')");
            }
            else
            {
                CWDatabase.ExecuteQuery("UPDATE System SET SystemName = '" + Value.Replace("'", "''") + "' WHERE SystemID = '" + Ident.Replace("'", "''") + "'");
            }
        }

        /// <summary>
        /// Blocks until this user holds the LOCK row, polling every 100 ms. A free lock (empty
        /// holder) is taken directly, and a held lock is taken over only when LOCKTM is more than
        /// 15 minutes old. Each call is meant to be paired with UnlockGlobals.
        /// </summary>
        public void LockGlobals()
        {
            while (true)
            {
                string holder = this.GetSystemString("LOCK");
                if (holder == "" && this.TryTakeLock(holder))
                {
                    return;
                }
                // If LOCKTM was stamped 20 minutes ago, adding 15 minutes still gives a past time,
                // so the lock counts as abandoned and TryTakeLock is tried with the current
                // holder's name as the expected value.
                DateTime lockTime = CWString.StrToDate2(this.GetSystemString("LOCKTM"));
                if (lockTime.AddMinutes(15.0) < DateTime.Now && this.TryTakeLock(holder))
                {
                    return;
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Creates the LOCK row if absent, stamps LOCKTM, then runs an UPDATE that changes LOCK
        /// only while it still equals the holder the caller saw; reading LOCK back tells whether
        /// this user's name landed.
        /// </summary>
        private bool TryTakeLock(string holder)
        {
            if (CWDatabase.GetSingleInt("SELECT COUNT(*) AS Total FROM System WHERE SystemID = 'LOCK'") == 0)
            {
                this.SetSystemString("LOCK", "");
            }
            this.SetSystemString("LOCKTM", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            // The WHERE clause on the old holder makes the swap conditional, so when two clients
            // compete only the one whose expected holder still matches changes the row.
            CWDatabase.ExecuteQuery("UPDATE System SET SystemName = ? WHERE SystemID = 'LOCK' AND SystemName = ?", new string[] { MainForm.DataSystem.User.Name, holder });
            return this.GetSystemString("LOCK") == MainForm.DataSystem.User.Name;
        }

        /// <summary>
        /// Clears LOCK only when this user is the holder, so calling it without holding the lock
        /// leaves another user's lock in place.
        /// </summary>
        public void UnlockGlobals()
        {
            if (this.GetSystemString("LOCK") == MainForm.DataSystem.User.Name)
            {
                this.SetSystemString("LOCK", "");
            }
        }

        /// <summary>
        /// Anchors on the financial-year start in the current calendar year and steps back a year
        /// if that anniversary is still ahead, so YearAdjust 0 means the year containing today.
        /// With a 1 April start and today in February, StartDate is 1 April last year and EndDate
        /// 31 March this year; YearAdjust 1 gives the following year.
        /// </summary>
        public void GetFYDates(ref DateTime StartDate, ref DateTime EndDate, int YearAdjust)
        {
            DateTime TempDate = new DateTime(DateTime.Today.Year, this.StartOfFinancialYear.Month, this.StartOfFinancialYear.Day);
            if (TempDate > DateTime.Today)
            {
                YearAdjust--;
            }
            StartDate = TempDate.AddYears(YearAdjust);
            EndDate = StartDate.AddYears(1).AddDays(-1);
        }

        /// <summary>
        /// Finds the anniversary on or before today, then advances in three-month steps until it
        /// passes today, which lands on the start of the next quarter; QtrAdjust - 1 then steps
        /// back, so 0 is the current quarter. With a 1 April start and today in May, the loop stops
        /// at 1 July, and QtrAdjust 0 gives 1 April to 30 June.
        /// </summary>
        public void GetFQDates(ref DateTime StartDate, ref DateTime EndDate, int QtrAdjust)
        {
            DateTime TempDate = new DateTime(DateTime.Today.Year, this.StartOfFinancialYear.Month, this.StartOfFinancialYear.Day);
            if (TempDate > DateTime.Today)
            {
                TempDate = TempDate.AddYears(-1);
            }
            while (TempDate <= DateTime.Today)
            {
                TempDate = TempDate.AddMonths(3);
            }
            StartDate = TempDate.AddMonths(3 * (QtrAdjust - 1));
            EndDate = StartDate.AddMonths(3).AddDays(-1);
        }

        /// <summary>
        /// Subtracting DayOfWeek, which is 0 for Sunday, moves to the Sunday of the current week;
        /// WeekAdjust shifts by whole weeks and EndDate is the Saturday six days later.
        /// </summary>
        public void GetTWDates(ref DateTime StartDate, ref DateTime EndDate, int WeekAdjust)
        {
            StartDate = DateTime.Today.Date.AddDays(7 * WeekAdjust - (int)DateTime.Today.DayOfWeek);
            EndDate = StartDate.AddDays(6);
        }
    }
}
