/*
 * A fixed dialog that checks a one-line licence file in the application folder and, if it fails,
 * asks to download one from a server keyed by a machine code taken from the system volume serial.
 * The line has 48 characters: a ddMMyy load date, a ddMMyy registration date, an 8-character
 * machine code, an 8-character serial code, a 16-character registration code and a 4-digit hex
 * checksum. ReadLicenceFile parses the line into the public fields and CheckLicenceFile validates
 * those fields, so the two must run in that order. A timer tick after loading drives the check and
 * the 30-day trial count, and registering rewrites the file with today as the registration date.
 */
using System;
using System.Text;
using System.Security;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Net;
using Microsoft.Win32;
using System.Management;


namespace Premises2009
{
    public class Licence : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Panel panel3;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnPurcNow;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Timer timer1;
        private System.Net.WebClient webClient1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnRegister;
        /// <summary>
        /// MaxValue until a file is parsed; it marks the start of the 30-day trial.
        /// </summary>
        public DateTime loadDate = DateTime.MaxValue;
        /// <summary>
        /// MinValue means unregistered; the code tests regDate &gt; MinValue wherever it asks
        /// whether the licence is registered.
        /// </summary>
        public DateTime regDate = DateTime.MinValue;
        public string regCode = "";
        public string serialCode = "";                                  
        public string machineCode = "";
        public string IntCode = "";
        /// <summary>
        /// The en-GB culture makes the dd/MM/yy strings built in ReadLicenceFile parse day first.
        /// </summary>
        private System.IFormatProvider GBdates = new System.Globalization.CultureInfo("en-GB",true);
        private string CWD = "" ;

        public Licence()
        {
            this.InitializeComponent();
            // The path is lower-cased and every \bin, \debug and \release segment is removed, so a
            // run from a build output folder finds licence.lic in the folder above it.
            CWD = Application.StartupPath ;                        
            CWD = CWD.ToLower();
            CWD = CWD.Replace("\\bin", "");
            CWD = CWD.Replace("\\debug", "");
            CWD = CWD.Replace("\\release", "");

            Bitmap myvarbitmap = Premises2009.Properties.Resources.shortback;
            this.BackgroundImage = myvarbitmap;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Licence));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnPurcNow = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.webClient1 = new System.Net.WebClient();
            this.label5 = new System.Windows.Forms.Label();
            this.btnRegister = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(536, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Thank you for evaluating the demo version of Premises 2009 by Bluefield Software.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(8, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(536, 32);
            this.label2.TabIndex = 1;
            this.label2.Text = "You can purchase this product at any time, by clicking on the button below";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Arial Narrow", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(8, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(536, 40);
            this.label3.TabIndex = 4;
            this.label3.Text = "Checking licence file";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(8, 264);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(536, 48);
            this.label4.TabIndex = 5;
            this.label4.Text = "You can find out more details about the benefits of purchasing Premises 2009 by c" +
                "licking on the link below";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.MidnightBlue;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(8, 88);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(536, 2);
            this.panel1.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.MidnightBlue;
            this.panel2.Location = new System.Drawing.Point(50, 380);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(100, 20);
            this.panel2.TabIndex = 7;
            // 
            // linkLabel1
            // 
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Location = new System.Drawing.Point(16, 312);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(528, 23);
            this.linkLabel1.TabIndex = 7;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "www.bluefield.example";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.MidnightBlue;
            this.panel3.Location = new System.Drawing.Point(8, 344);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(536, 2);
            this.panel3.TabIndex = 8;
            // 
            // btnContinue
            // 
            this.btnContinue.Enabled = false;
            this.btnContinue.Location = new System.Drawing.Point(408, 360);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(136, 40);
            this.btnContinue.TabIndex = 9;
            this.btnContinue.Text = "Continue";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnPurcNow
            // 
            this.btnPurcNow.Location = new System.Drawing.Point(208, 136);
            this.btnPurcNow.Name = "btnPurcNow";
            this.btnPurcNow.Size = new System.Drawing.Size(136, 32);
            this.btnPurcNow.TabIndex = 10;
            this.btnPurcNow.Text = "Purchase now";
            this.btnPurcNow.Click += new System.EventHandler(this.btnPurcNow_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(8, 360);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(136, 40);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // webClient1
            // 
            this.webClient1.BaseAddress = "";
            this.webClient1.CachePolicy = null;
            this.webClient1.Credentials = null;
            this.webClient1.Encoding = ((System.Text.Encoding)(resources.GetObject("webClient1.Encoding")));
            this.webClient1.Headers = ((System.Net.WebHeaderCollection)(resources.GetObject("webClient1.Headers")));
            this.webClient1.QueryString = ((System.Collections.Specialized.NameValueCollection)(resources.GetObject("webClient1.QueryString")));
            this.webClient1.UseDefaultCredentials = false;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(8, 179);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(536, 32);
            this.label5.TabIndex = 12;
            this.label5.Text = "When you have purchased the full version, click the \"Register\" button below to e" +
                "nable the full version.";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(208, 224);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(136, 32);
            this.btnRegister.TabIndex = 13;
            this.btnRegister.Text = "Register";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // Licence
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
            this.ClientSize = new System.Drawing.Size(552, 407);
            this.ControlBox = false;
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPurcNow);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial Narrow", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Licence";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Demo Protect by Bluefield Software";
            this.Load += new System.EventHandler(this.Licence_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The check runs from the timer and not here, so the form is shown before the licence work
        /// starts.
        /// </summary>
        private void Licence_Load(object sender, EventArgs e)
        {
            timer1.Enabled = true;
        }

        private void btnPurcNow_Click(object sender, EventArgs e)
        {
            this.Purchase();
        }
        public void Purchase()
        {
            MainForm.OpenDocument("http://www.bluefield.example/default.asp?software/product.asp?PID=11&Tab=4");
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        /// <summary>
        /// Only the first line is read; any exception, such as a missing file, returns false and
        /// leaves LicenceDetails unchanged.
        /// </summary>
        private bool OpenLicenceFile(ref string LicenceDetails)
        {
            try
            {
                StreamReader alpha = new StreamReader(CWD + "\\licence.lic");
                LicenceDetails = alpha.ReadLine();
                alpha.Close();

                return true;
            }
            catch
            {
                return false;
            }
            
        }

        /// <summary>
        /// Registered means the licence passes validation and its registration date parsed.
        /// </summary>
        public bool IsRegistered()
        {
           if (!IsLicenceValid()) return false;
           if (regDate > DateTime.MinValue) return true;

           return false ;
        }

        public bool IsLicenceValid()
        {
            string LicenceFile = "";
            // Each step runs only if the one before it passed; parsing fills the fields that
            // CheckLicenceFile compares.
            bool b = OpenLicenceFile(ref LicenceFile);

            if (b) 
                if (!ReadLicenceFile(LicenceFile))
                    b = false;

            if (b)
                if (!CheckLicenceFile(LicenceFile))
                    b = false;

           return b ;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is disabled at once so the check runs only one time per showing.
            timer1.Enabled = false;
            bool ok = IsLicenceValid();
            if (!ok)
            {
                label3.Text = "Downloading licence file from server...";
                label3.Refresh();
                label3.Invalidate();
                // The machine code is set from this machine before downloading, and
                // CheckLicenceFile later compares the file against it.
                machineCode = GetVolumeSerial();

                if (MessageBox.Show("The software needs to connect to the Bluefield Software server via the internet, in order to obtain a temporary licence for this software. The only information that will be sent is an internally generated machine code, which is " + machineCode + ". This connection is only required when you first run the software. \n\nClick OK to continue, or CANCEL to close the software.", "Internet Registration", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    label3.Text = "Aborted by user";
                    return;
                }
                
                string webs = "http://www.bluefield.example/software/getlic.asp?PV=11&MC=" + machineCode.ToString();                         

                try
                {
                    byte[] temp1 = webClient1.DownloadData(webs);
                    string licencefile = System.Text.ASCIIEncoding.ASCII.GetString(temp1);
                    // The checksum covers the first 44 characters, so only a 44-character response
                    // becomes the 48-character line that ReadLicenceFile accepts.
                    licencefile += GetChecksum(licencefile);
                    StreamWriter sw = new StreamWriter(CWD + "\\licence.lic");
                    sw.Write(licencefile);
                    sw.Flush();
                    sw.Close();
                }
                catch (System.Exception)
                {
                    MessageBox.Show("Unable to access the Bluefield Software site to download licence file.\n\nPlease try again later. If the problem continues, please contact your network supervisor.", "Unable to obtain licence file");
                    return;
                }

                // The file just written is read back and validated; a failure at any step shows
                // the expired message and leaves Continue disabled.
                string LicenceFile = "";
                bool fail = false;
                if (!OpenLicenceFile(ref LicenceFile))
                    fail = true;
                if (!ReadLicenceFile(LicenceFile))
                    fail = true;
                if (!CheckLicenceFile(LicenceFile))
                    fail = true;

                if (fail)
                {
                    label3.Text = "Trial period has expired.";
                    return;
                }
            }
            bool regOK = false;
            bool expOK = false;
            int daysleft = 0;
            // expOK is set when registered and closes the dialog with OK; regOK is set when 30 or
            // more days have passed since loadDate. For example, a load date 10 days ago gives
            // daysleft 20.
            if (regDate > DateTime.MinValue)
            {
                expOK = true;
            }
            else
            {
                TimeSpan ts = DateTime.Today.Date - loadDate.Date;
                int days = ts.Days;
                if (days >= 30)
                {
                    regOK = true;
                }
                else
                {
                    daysleft = 30 - days;
               }
            }
            if (regOK)
            {
                label3.Text = "Trial period has expired.";
                return;
            }

            if (expOK)
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }


            // An unregistered trial still within its 30 days shows the days left and enables
            // Continue.
            label3.Text = "This trial expires in " + daysleft.ToString() + " days.";
            btnContinue.Enabled = true;

        }

        // returns TRUE if everything OK
        private bool CheckLicenceFile(string licencefile)
        {
            // Get machine serial number and compare to one in licence file
            string machser = GetVolumeSerial();
            // The licence is bound to this machine: its machine code must equal the current volume
            // serial.
            if (machser != machineCode)
                return false;
            // Get today's date and compare to file date .. 
            if (loadDate.Date > DateTime.Today.Date)
                return false;
            // If registered, continue checking
            {
                if (regDate > DateTime.MinValue)
                {
                    // One hex digit of regCode is XORed with 8 and its last hex character kept.
                    // Characters of the machine and serial codes and that digit are then
                    // rearranged into four 4-digit hex groups, each XORed with its own constant.
                    // The four 4-digit results are joined into 16 characters that must equal
                    // regCode exactly.
                    IntCode = HexToStr(HexToInt(regCode.Substring(9, 1)) ^ 8);
                    IntCode = IntCode.Substring(IntCode.Length - 1, 1);

                    string fa = machineCode.Substring(2,1) + serialCode.Substring(1,1) + machineCode.Substring(4,1) + serialCode.Substring(4,1);
                    string fb = machineCode.Substring(5,1) + serialCode.Substring(0,1) + machineCode.Substring(0,1) + serialCode.Substring(7,1);
                    string fc = serialCode.Substring(6,1) + IntCode + machineCode.Substring(1,1) + machineCode.Substring(6,1);
                    string fd = machineCode.Substring(3,1) + serialCode.Substring(5,1) + machineCode.Substring(7,1) + serialCode.Substring(3,1);

                    int num1 = HexToInt(fa) ^ 62118;
                    int num2 = HexToInt(fb) ^ 23577;
                    int num3 = HexToInt(fc) ^ 55520;
                    int num4 = HexToInt(fd) ^ 14155;

                    string rc = HexToStr(num1) + HexToStr(num2) + HexToStr(num3) + HexToStr(num4);

                    if (rc != regCode)
                        return false;
                }
            }
            // Get checksum on licence file and compare
            if (GetChecksum(licencefile) != licencefile.Substring(44, 4))
                return false;
            // Everything OK for the user ...
            return true;
        }

        public string GetChecksum(string licencefile)
        {
            // Each of the first 44 characters is weighted from 57 down to 14, so a leading "A"
            // adds 10 × 57 = 570. The largest possible sum, 15 × 1562 = 23430, still fits in four
            // hex digits.
            int csum = 0;
            int mult = 57;
            for (int i = 0; i < 44; i++)
            {
                csum += HexToInt(licencefile.Substring(i, 1)) * mult;
                mult--;
            }
            return HexToStr(csum);
        }
       
        /// <summary>
        /// Parses hex most significant digit first: "1F" gives 1, then 16, then 31. Characters
        /// outside 0-9, A-F and a-f add nothing but still shift the value by 16.
        /// </summary>
        public int HexToInt(string HexString)
        {
            int hexnum = 0;
            char[] chars = HexString.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (c >= '0' && c <= '9')
                    hexnum += (int)(c - '0');
                if (c >= 'A' && c <= 'F')
                    hexnum += (int)(c - 'A' + 10);
                if (c >= 'a' && c <= 'f')
                    hexnum += (int)(c - 'a' + 10);

                if (i<chars.Length-1)
                    hexnum *= 16;
            }
            return hexnum;
         }

        public string HexToStr(int HexNum)
        {
            // Upper-case hex left-padded with zeros to at least four digits, so 255 becomes
            // "00FF"; longer values are not truncated.
            string HexString = HexNum.ToString("x").ToUpper();
            string pad = "00000000";
            if (HexString.Length < 4)
                HexString = pad.Substring(0, 4 - HexString.Length) + HexString;
            return HexString;
         }

        // Important - returns true if licence file found and partially OK
        // Needs to be further checked with CheckLicenceFile to check its OK
        public bool ReadLicenceFile()
        {
            string LicenceFile = "" ;

            if (!OpenLicenceFile(ref LicenceFile))
                return false ;

            return ReadLicenceFile(LicenceFile);
        }


        // Important - returns true if licence file found and partially OK
        // Needs to be further checked with CheckLicenceFile to check its OK
        private bool ReadLicenceFile(string licencefile)
        {
            // Only a line of exactly 48 characters is accepted, because the substrings below rely
            // on that layout.
            if (licencefile.Length != 48)
                return false;

            string p = licencefile.Substring(0, 6);
            // The slash is inserted at 4 before 2 so the first insert does not move the second
            // position, turning ddMMyy into dd/MM/yy.
            p = p.Insert(4, "/");
            p = p.Insert(2, "/");
            try
            {
                // An unparsable load date rejects the file, while an unparsable registration date
                // below only marks it unregistered.
                loadDate = DateTime.Parse(p,GBdates);
            }
            catch (System.Exception)
            {
                return false;
            }

            p = licencefile.Substring(6, 6);
            p = p.Insert(4, "/");
            p = p.Insert(2, "/");
            try
            {
                regDate = DateTime.Parse(p,GBdates);
            }
            catch (System.Exception)
            {
                regDate = DateTime.MinValue;
            }

            // These fields are overwritten on every successful parse, so they always reflect the
            // last line read.
            machineCode = licencefile.Substring(12, 8);
            regCode = licencefile.Substring(28, 16);
            serialCode = licencefile.Substring(20, 8);

            return true;
        }

        /// <summary>
        /// Returns the WMI volume serial of the drive holding the system directory. If that fails,
        /// it uses the last 13 characters of the registry ProductID with dashes removed, read as a
        /// number and shown as the last 8 upper-case hex digits. On failure it returns "ERROR".
        /// </summary>
        public static string GetVolumeSerial()
        {
            try
            {
                string strDriveLetter = System.Environment.SystemDirectory;
                strDriveLetter = strDriveLetter.Substring(0, 1);
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + strDriveLetter + ":\"");
                disk.Get();
                return disk["VolumeSerialNumber"].ToString();
            }
            catch (System.Exception)
            {
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion", false);
                string e = rkey.GetValue("ProductID", "").ToString();
                if (e.Length < 13)
                {
                    MessageBox.Show("Unable to obtain unique ID. Please contact support@bluefield.example", "Error obtaining ID");
                    return "ERROR";
                }
                try
                {
                    e = e.Substring(e.Length - 13, 13).Replace("-", "");
                    Int64 f = Convert.ToInt64(e);
                    e = "00000000" + String.Format("{0:X}", f);
                    return e.Substring(e.Length - 8, 8);
                }
                catch (System.Exception)
                {
                    MessageBox.Show("Unable to obtain unique ID. Please contact support@bluefield.example", "Error obtaining ID");
                    return "ERROR";
                }
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            this.RegisterNow();
        }
        public void RegisterNow()
        {
            // The registration form receives the current machine and serial codes for display or
            // entry.
            Register regform = new Register();
            regform.Machine = machineCode;
            regform.Serial = serialCode;
            if (regform.ShowDialog() != DialogResult.OK)
                return;
            bool fail = false;
            if (regform.RegistrationCode.Length != 16) fail = true;

            if (!fail)
            {
                string oldlic = "";
                OpenLicenceFile(ref oldlic);
                // The new line keeps the old load date, stamps today as the ddMMyy registration
                // date, keeps characters 12 to 27 (machine and serial codes) and appends the
                // 16-character code and a fresh checksum. It is parsed into the fields so that
                // CheckLicenceFile validates this candidate.
                string licencefile = oldlic.Substring(0, 6) + DateTime.Today.ToString("ddMMyy") + oldlic.Substring(12, 16) + regform.RegistrationCode;
                licencefile += GetChecksum(licencefile);
                ReadLicenceFile(licencefile);
                if (!CheckLicenceFile(licencefile))
                {
                    MessageBox.Show("The serial number and registration code entered are not valid.\n\nPlease check the information and enter them again.\n\nIf the problem persists contact customer services on sales@bluefield.example", "Invalid registration");
                    return;
                }
                else
                {
                    // The file is written only after the candidate passes. The trailing newline is
                    // harmless because OpenLicenceFile reads only the first line.
                    StreamWriter sw = new StreamWriter(CWD + "\\licence.lic");
                    sw.WriteLine(licencefile);
                    sw.Close();
                    MessageBox.Show("Thank you for purchasing " + MainForm.PROGRAM_NAME , "Registration successful");
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.bluefield.example/default.asp?software/product.asp?PID=11");

        }
    }

}
