using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Control to represent a hireable item in a timeline for booking make-up.
	/// </summary>
	public class HireableItemTimeBarControl : System.Windows.Forms.UserControl
	{
        #region Fields (11) 

        private HiredItemData fHiredItem;
        private System.DateTime StartTime = System.DateTime.Now;
        private System.DateTime EndTime = System.DateTime.Now;
        private string PricePerType = "";
        private string BookedPriceStr = "";
        private string NumAvailable = "";
        #region Controls

        private CWTimeRangeControl cwTimes;
        private BookingData fLinkedBooking;
        private NumericUpDown udQuantity;
        private CheckBox cbSelected;

        #endregion Controls

        private Font fExtraNameFont = new System.Drawing.Font("Arial", 8F);
        private Font fExtraDataFont = new System.Drawing.Font("Arial", 8F);
        private bool LoadingData;
        private string ExtraName = "";
        private int Quantity = 1;
        private HireableItemTimeBarEventHandler SelectChangedEvent;
        private HireableItemTimeBarEventHandler QuantityChangedEvent;
        private HireableItemTimeBarEventHandler TimesChangedEvent;
        private HiredItemDataCollection Hirings;
        private IContainer components;
        private double PricePer;
        public double BookedPrice;

        #endregion Fields 

        #region Properties (7) 

        /// <summary>
        /// Data linking this control to a hireable item.
        /// </summary>
        public HiredItemData HiredItem
        {
            get
            {
                return fHiredItem;
            }
            set
            {
                fHiredItem = value;
            }
        }

        /// <summary>
        /// Linked booking containing hiring start and end times, and the item being hired.
        /// Hire prices are normally calculated based on this booking.
        /// </summary>
        public BookingData LinkedBooking
        {
            get
            {
                return fLinkedBooking;
            }
            set
            {
                fLinkedBooking = value;
            }
        }

        /// <summary>
        /// Whether the item is currently selected for making up the booking.
        /// </summary>
        public bool Selected
        {
            get
            {
                return cbSelected.Checked;
            }
            set
            {
                cbSelected.Checked = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Font to display the name of the hirable item in.
        /// </summary>
        public Font ExtraNameFont
        {
            get { return fExtraNameFont; }
            set { fExtraNameFont = value; Invalidate(); }
        }

        /// <summary>
        /// Font to display additional data, such as the charge, in.
        /// </summary>
        public Font ExtraDataFont
        {
            get { return fExtraDataFont; }
            set { fExtraDataFont = value; Invalidate(); }
        }

        /// <summary>
        /// The time in hours, since midnight, for the start of the timeline.
        /// e.g. 8 if the first timeline displayed is 8am.
        /// </summary>
        public int ShowStartHour
        {
            get { return cwTimes.StartHour; }
            set { cwTimes.StartHour = value; }
        }

        /// <summary>
        /// The time in hours, since midnight, for the end of the timeline.
        /// e.g. 23 if the last timeline displayed is 11pm.
        /// </summary>
        public int ShowEndHour
        {
            get { return cwTimes.EndHour; }
            set { cwTimes.EndHour = value; }
        }

        #endregion Properties 

        #region Events (3) 

        // event that fires when the control is enabled (i.e. booked) or disabled
        public event HireableItemTimeBarEventHandler SelectChanged
        {
            add{ SelectChangedEvent += value; }
            remove{ SelectChangedEvent -= value; }
        }

        // event that fires when the quantity of the item is changed
        public event HireableItemTimeBarEventHandler QuantityChanged
        {
            add{ QuantityChangedEvent += value; }
            remove{ QuantityChangedEvent -= value; }
        }

        // event that fires when the times of the item are changed
        public event HireableItemTimeBarEventHandler TimesChanged
        {
            add{ TimesChangedEvent += value; }
            remove{ TimesChangedEvent -= value; }
        }

        #endregion Events 

        #region Constructors (2) 

        // blank constructor
        public HireableItemTimeBarControl()
        {
            InitializeComponent();
        }

        // standard constructor
        public HireableItemTimeBarControl(HiredItemData HiredItem, BookingData LinkedBooking)
        {
            InitializeComponent();
            // copy the data
            fHiredItem = HiredItem;
            fLinkedBooking = LinkedBooking;
            // no create the contained information from the data
            Reload(true);
        }

        #endregion Constructors 

        // check whether the item is available as required
        public bool IsAvailable()
        {
            return !cwTimes.Invalid;
        }

        #region Methods (5) 

        // (Re)Load control data from the hired item and linked booking
        public void Reload(bool ReloadAll)
        {
            if (fHiredItem.Location == null || fHiredItem.Extra == null)
            {
                return;
            }
            LoadingData = true;
            ExtraName = fHiredItem.Extra.Name;
            NumAvailable = fHiredItem.Extra.NumAvailable.ToString();
            if (fHiredItem.Extra.Available == AvailabilityType.Infinite)
            {
                NumAvailable = "inf";
            }
            else
            {
                try
                {
                    udQuantity.Enabled = (fHiredItem.Extra.NumAvailable > 1);
                    udQuantity.Maximum = (decimal)fHiredItem.Extra.NumAvailable;
                }
                catch (Exception)
                {
                }
            }
            PricePer = fHiredItem.Extra.GetCharge(MainForm.Globals.ShowPricesInclusiveOfSalesTax);
            PricePerType = ChargeBasisString.ToString(fHiredItem.Extra.Basis);
            Quantity = fHiredItem.Qty;
            udQuantity.Value = Quantity;
            cwTimes.BarStart = fHiredItem.StartTime.TimeOfDay;
            cwTimes.BarEnd = fHiredItem.EndTime.TimeOfDay;
            cwTimes.ClearSections();
            // load any Hirings that overlap the hiring length...
            //	also reload the LinkedBookings settings while we're here (since they might have been changed)
            if (Hirings == null || ReloadAll)
            {
                if (Hirings == null)
                {
                    Hirings = new HiredItemDataCollection();
                }
                // load all the HiredItems that are at the same location as this one and linked to the same booking
                Hirings.LoadForItem(fHiredItem.Extra, fLinkedBooking, fHiredItem.Location);
                // if there is no booking (i.e. ID is 0) then add all the other bookings being made from the grid
                if (fLinkedBooking.ID == 0)
                {
                    // loop through all the bookings in the grid box
                    for (int i1 = 0; i1 < fLinkedBooking.HiredExtras.Count; i1++)
                    {
                        if (fLinkedBooking.HiredExtras[i1].Extra == fHiredItem.Extra && fLinkedBooking.HiredExtras[i1].Selected)
                        {
                            bool Include = true;
                            // fixed or non-moveable items with a duplicate Hiring must not be at this Location...
                            if (fLinkedBooking.HiredExtras[i1].Extra.Moveable == MoveableType.fixed_listed || fLinkedBooking.HiredExtras[i1].Extra.Moveable == MoveableType.never_listed)
                            {
                                if (fLinkedBooking.HiredExtras[i1].Location != fHiredItem.Location)
                                {
                                    // at another location, so dosn't affect availability at this location
                                    Include = false;
                                }
                            }
                            if (Include)
                            {
                                Hirings.Add(fLinkedBooking.HiredExtras[i1]);
                            }
                        }
                    }
                }
            }
            // create grey sections to cut off parts of the booking that aren't part of it
            if (fLinkedBooking.BookingStart.Minute > 0)
            {
                cwTimes.AddSection(new System.TimeSpan(ShowStartHour, 0, 0), fLinkedBooking.BookingStart.AddMinutes(-1).TimeOfDay, Color.Gray, true);
            }
            if (fLinkedBooking.BookingEnd.Minute > 0)
            {
                cwTimes.AddSection(fLinkedBooking.BookingEnd.AddMinutes(1).TimeOfDay, new System.TimeSpan(ShowEndHour, 0, 0), Color.Gray, true);
            }
            int StartI,
                EndI;
            // not the most efficient code, but fine unless cones are booked over thousands of times in a day
            if (fHiredItem.Extra.Available == AvailabilityType.Asset)
            {
                // this object is an asset, so count the bookings
                StartI = LocationChargeData.GetQuarterFromTime(fLinkedBooking.BookingStart.TimeOfDay);
                DateTime d1 = fLinkedBooking.BookingEnd.AddMinutes(-1);
                EndI = LocationChargeData.GetQuarterFromTime(d1.TimeOfDay);
                int[] UseNoI = new int[EndI + 1];
                int[] Used = new int[EndI + 1];
                for (int i1 = 0; i1 < Hirings.Count; i1++)
                {
                    HiredItemData HI = Hirings[i1];
                    if (HI.BookingID != fLinkedBooking.ID || HI.Location != fHiredItem.Location)
                    { // if this booking is no the current booking, then add that they are using this piece of eq
                        int StartIT = LocationChargeData.GetQuarterFromTime(HI.StartTime.TimeOfDay);
                        DateTime d11 = HI.EndTime.AddMinutes(-1);
                        int EndIT = LocationChargeData.GetQuarterFromTime(d11.TimeOfDay);
                        int UsedQty = HI.Qty;
                        for (int i = StartIT; i <= EndIT; i++)
                        {
                            if (i >= StartI && i <= EndI)
                            {
                                UseNoI[i] += UsedQty;
                            }
                        }
                        DateTime d12 = HI.StartTime.AddMinutes(-HI.Extra.SetUpMins);
                        int StartUsed = LocationChargeData.GetQuarterFromTime(d12.TimeOfDay);
                        DateTime d13 = HI.EndTime.AddMinutes(HI.Extra.StrikeMins - 1);
                        int EndUsed = LocationChargeData.GetQuarterFromTime(d13.TimeOfDay);
                        for (int i = StartUsed; i <= EndUsed; i++)
                        {
                            if (i >= StartI && i <= EndI)
                            {
                                Used[i] += UsedQty;
                            }
                        }
                    }
                }
                // add all the gaps as green sections, until there is a block as large as the needed Qty
                int SectionStart = -1;
                for (int i = StartI; i <= EndI; i++)
                {
                    if (UseNoI[i] > 0)
                    {
                        if (SectionStart == -1)
                        {
                            SectionStart = i;
                        }
                    }
                    else if (SectionStart > -1)
                    {
                        cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(i), Color.LightGreen, false);
                        SectionStart = -1;
                    }
                }
                if (SectionStart > -1)
                {
                    cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(EndI + 1), Color.LightGreen, false);
                }
                // add all the gaps as yellow sections, until there is a block as large as the needed Qty
                SectionStart = -1;
                for (int i = StartI; i <= EndI; i++)
                {
                    if (Used[i] + Quantity > fHiredItem.Extra.NumAvailable)
                    {
                        if (SectionStart == -1)
                        {
                            SectionStart = i;
                        }
                    }
                    else if (SectionStart > -1)
                    {
                        cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(i), Color.Yellow, false);
                        SectionStart = -1;
                    }
                }
                if (SectionStart > -1)
                {
                    cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(EndI + 1), Color.Yellow, false);
                }
                // add all the gaps as orange sections, until there is a block as large as the needed Qty
                SectionStart = -1;
                for (int i = StartI; i <= EndI; i++)
                {
                    if (UseNoI[i] + Quantity > fHiredItem.Extra.NumAvailable)
                    {
                        if (SectionStart == -1)
                        {
                            SectionStart = i;
                        }
                    }
                    else if (SectionStart > -1)
                    {
                        cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(i), Color.Orange, true);
                        SectionStart = -1;
                    }
                }
                if (SectionStart > -1)
                {
                    cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(EndI + 1), Color.Orange, true);
                }
                // add all the gaps as red sections, until there is a block as large as the needed Qty
                bool A = false;
                SectionStart = -1;
                for (int i = StartI; i <= EndI; i++)
                {
                    if (UseNoI[i] >= fHiredItem.Extra.NumAvailable)
                    {
                        if (SectionStart == -1)
                        {
                            SectionStart = i;
                        }
                    }
                    else
                    {
                        A = true;
                        if (SectionStart > -1)
                        {
                            cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(i), Color.Red, true);
                            SectionStart = -1;
                        }
                    }
                }
                if (SectionStart > -1)
                {
                    cwTimes.AddSection(LocationChargeData.GetTimeFromQuarter(SectionStart), LocationChargeData.GetTimeFromQuarter(EndI + 1), Color.Red, true);
                }
                udQuantity.Visible = A && !(fHiredItem.Extra.Basis == ChargeBasis.PerHead);
            }
            else
            {
                // not an asset so don't show the quantity box...
                udQuantity.Visible = !(fHiredItem.Extra.Basis == ChargeBasis.PerHead);
            }
            cbSelected.Enabled = !cwTimes.Invalid || Selected;
            SelectBackColor();
            LoadingData = false;
            this.Invalidate();
        }

        // sets the back color of the control for status
        private void SelectBackColor()
        {
            if (cwTimes.Invalid)
            {
                if (Selected)
                {
                    this.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    this.BackColor = System.Drawing.Color.Silver;
                }
            }
            else if (Selected)
            {
                this.BackColor = System.Drawing.Color.Lime;
            }
            else if (cwTimes.Warning)
            {
                this.BackColor = System.Drawing.Color.Yellow;
            }
            else
            {
                this.BackColor = System.Drawing.Color.White;
            }
        }

        // refresh drawing of the control
        private void HireableItemTimeBarControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            // setup string tools
            StringFormat VC = new StringFormat();
            VC.Alignment = StringAlignment.Far;
            VC.LineAlignment = StringAlignment.Center;
            VC.Trimming = StringTrimming.EllipsisCharacter;
            StringFormat CC = new StringFormat();
            CC.Alignment = StringAlignment.Center;
            CC.LineAlignment = StringAlignment.Center;
            CC.Trimming = StringTrimming.EllipsisCharacter;
            Brush ForeBrush = new SolidBrush(this.ForeColor);
            Brush BlueBrush = new SolidBrush(Color.Blue);
            // write strings onto control
            g.DrawString(ExtraName, fExtraNameFont, ForeBrush, new RectangleF(4, 0, 150, 30), VC);
            if (fHiredItem != null && fHiredItem.Extra != null && (fHiredItem.Extra.Moveable == MoveableType.fixed_listed || fHiredItem.Extra.Moveable == MoveableType.never_listed))
            {
                g.DrawString("Fixed", fExtraNameFont, BlueBrush, new RectangleF(4, 30, 150, 15), VC);
            }
            else if (fHiredItem != null && fHiredItem.Extra != null)
            {
                g.DrawString("Moveable", fExtraNameFont, BlueBrush, new RectangleF(4, 30, 150, 15), VC);
            }
            g.DrawString(BookedPriceStr, fExtraDataFont, ForeBrush, new RectangleF(584, 0, 86, 15), VC);
            g.DrawString(MainForm.Globals.CurrencySymbol + " " + PricePer.ToString("0.00"), fExtraDataFont, BlueBrush, new RectangleF(584, 15, 86, 15), VC);
            g.DrawString(PricePerType, fExtraDataFont, BlueBrush, new RectangleF(584, 30, 86, 15), VC);
            g.DrawString(NumAvailable, fExtraDataFont, ForeBrush, new RectangleF(670, 0, 46, 45), CC);
            ForeBrush.Dispose();
            BlueBrush.Dispose();
            VC.Dispose();
            CC.Dispose();
        }

        // 
        // Actions
        // 

        // when the select checkbox is clicked
        private void cbSelected_CheckedChanged(object sender, System.EventArgs e)
        {
            if (LoadingData)
            {
                return;
            }
            fHiredItem.Selected = Selected;
            CalculateCharge();
            if (SelectChangedEvent != null)
            {
                SelectChangedEvent(this, new HireableItemTimeBarEventArgs(cbSelected.Checked, fHiredItem.Extra, fHiredItem.Location, cwTimes.BarStart, cwTimes.BarEnd, Quantity));
            }
            cbSelected.Enabled = !cwTimes.Invalid || Selected;
            SelectBackColor();
            this.Invalidate();
        }

        // when the quantity up-down box is changed
        private void udQuantity_ValueChanged(object sender, System.EventArgs e)
        {
            if (LoadingData)
            {
                return;
            }
            Quantity = (int)udQuantity.Value;
            fHiredItem.Qty = Quantity;
            CalculateCharge();
            Reload(false);
            if (QuantityChangedEvent != null)
            {
                QuantityChangedEvent(this, new HireableItemTimeBarEventArgs(cbSelected.Checked, fHiredItem.Extra, fHiredItem.Location, cwTimes.BarStart, cwTimes.BarEnd, Quantity));
            }
            cbSelected.Enabled = !cwTimes.Invalid || Selected;
            SelectBackColor();
            this.Invalidate();
        }

        // when the times are changed
        private void cwTimes_TimesChanged(object sender, System.EventArgs e)
        {
            if (LoadingData)
            {
                return;
            }
            DateTime d1 = fLinkedBooking.BookingStart.Date;
            fHiredItem.StartTime = d1.AddMinutes(cwTimes.BarStart.TotalMinutes);
            DateTime d2 = fLinkedBooking.BookingEnd.Date;
            fHiredItem.EndTime = d2.AddMinutes(cwTimes.BarEnd.TotalMinutes);
            CalculateCharge();
            if (TimesChangedEvent != null)
            {
                TimesChangedEvent(this, new HireableItemTimeBarEventArgs(cbSelected.Checked, fHiredItem.Extra, fHiredItem.Location, cwTimes.BarStart, cwTimes.BarEnd, Quantity));
            }
            cbSelected.Enabled = !cwTimes.Invalid || Selected;
            SelectBackColor();
            this.Invalidate();
        }

        private void CalculateCharge()
        {
            if (cbSelected.Checked)
            {
                BookedPrice = fHiredItem.GetPrice(fLinkedBooking, MainForm.Globals.ShowPricesInclusiveOfSalesTax);
                BookedPriceStr = MainForm.Globals.CurrencySymbol + " " + BookedPrice.ToString("0.00");
            }
            else
            {
                BookedPrice = 0;
                BookedPriceStr = "";
            }
        }

        #endregion Methods 

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cwTimes = new GarleLia.CWTimeRangeControl();
            this.udQuantity = new System.Windows.Forms.NumericUpDown();
            this.cbSelected = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.udQuantity)).BeginInit();
            this.SuspendLayout();
            // 
            // cwTimes
            // 
            this.cwTimes.BackColor = System.Drawing.Color.White;
            this.cwTimes.BarColor = System.Drawing.Color.DarkGreen;
            this.cwTimes.BarColorInvalid = System.Drawing.Color.Red;
            this.cwTimes.BarColorWarning = System.Drawing.Color.Yellow;
            this.cwTimes.BarEnd = System.TimeSpan.Parse("12:00:00");
            this.cwTimes.BarStart = System.TimeSpan.Parse("10:00:00");
            this.cwTimes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cwTimes.EndHour = 23;
            this.cwTimes.Invalid = false;
            this.cwTimes.Location = new System.Drawing.Point(158, 2);
            this.cwTimes.Name = "cwTimes";
            this.cwTimes.ReadOnly = false;
            this.cwTimes.ScaleBackColor = System.Drawing.Color.Silver;
            this.cwTimes.ShowTime = false;
            this.cwTimes.Size = new System.Drawing.Size(426, 41);
            this.cwTimes.StartHour = 8;
            this.cwTimes.SubLineColor = System.Drawing.Color.Gray;
            this.cwTimes.TabIndex = 5;
            this.cwTimes.TabStop = false;
            this.cwTimes.Warning = false;
            this.cwTimes.TimesChanged += new System.EventHandler(this.cwTimes_TimesChanged);
            // 
            // udQuantity
            // 
            this.udQuantity.Location = new System.Drawing.Point(716, 12);
            this.udQuantity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udQuantity.Name = "udQuantity";
            this.udQuantity.Size = new System.Drawing.Size(44, 20);
            this.udQuantity.TabIndex = 9;
            this.udQuantity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udQuantity.ValueChanged += new System.EventHandler(this.udQuantity_ValueChanged);
            // 
            // cbSelected
            // 
            this.cbSelected.AutoSize = true;
            this.cbSelected.Location = new System.Drawing.Point(775, 17);
            this.cbSelected.Name = "cbSelected";
            this.cbSelected.Size = new System.Drawing.Size(15, 14);
            this.cbSelected.TabIndex = 8;
            this.cbSelected.UseVisualStyleBackColor = true;
            this.cbSelected.CheckedChanged += new System.EventHandler(this.cbSelected_CheckedChanged);
            // 
            // HireableItemTimeBarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.MintCream;
            this.Controls.Add(this.udQuantity);
            this.Controls.Add(this.cbSelected);
            this.Controls.Add(this.cwTimes);
            this.Name = "HireableItemTimeBarControl";
            this.Size = new System.Drawing.Size(797, 45);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.HireableItemTimeBarControl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.udQuantity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
	}
}
