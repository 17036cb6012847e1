/*
 * Shows a scrollable timeline in which each location of the chosen view gets one row, under a
 * header of slot labels and date captions. SetTimeSpan works out the layout (slot count, slot
 * length, pixels per step) from the span and the start date. CalculateLinesArray turns that layout
 * into one LineDetails per slot, and every location row shares that list. GetTimePoint and
 * GetPointTime convert between times and x positions. The back/forward, today and calendar
 * controls move the start and redraw. Pop-up menus held in bdd handle location, free-time,
 * closure, view and span choices, and the view and span for this position are stored through
 * CWRegistry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

using GarleLia;
using CWSystem2;
using CWAccounting;

namespace Premises2009
{
	/// <summary>
	/// Layout uses fixed pixel figures throughout: a 196-pixel left column before the first slot, a
	/// 64-pixel header above panel1, and a 28-pixel right margin (224 in all) taken off the width
	/// in SetTimeSpan.
	/// </summary>
	public class TimeLineView : Premises2009.TabView
	{
        private int fLineHeight = 96;
        public int LineHeight
        {
            get { return fLineHeight; }
            // Setting the height only stores it and repaints; no layout is recomputed.
            set { fLineHeight = value; Invalidate(); }
        }

        /// <summary>
        /// useStartDateTime is the start snapped to the span's boundary and is the zero point for
        /// GetTimePoint and GetPointTime. useEndDateTime is that start plus numslots slots, as
        /// worked out in SetTimeSpan.
        /// </summary>
        public System.DateTime useStartDateTime = DateTime.Now;
        public System.DateTime useEndDateTime = DateTime.Now;

        /// <summary>
        /// Setting StartDateTime forces SetTimeSpan to run again, so the new start is snapped at
        /// once (to the hour, day, Sunday or first of the month, depending on the span).
        /// </summary>
        private System.DateTime fStartDateTime = DateTime.Now;
        public System.DateTime StartDateTime 
        { 
            get { return fStartDateTime; }
            set { fStartDateTime = value; SetTimeSpan(theTimeSpan, true); }
        }

		private System.ComponentModel.Container components;

		/// <summary>
		/// The code treats the span's integer value as an ordered zoom level: ZoomIn and ZoomOut
		/// step by one, the span menu maps option index to value, and any value &gt;= months2
		/// counts as month-based.
		/// </summary>
		private TimeLineSpan theTimeSpan = TimeLineSpan.hours24;

		/// <summary>
		/// Only one pop-up menu exists at a time; each menu-building path calls
		/// CloseBookingDropDown, which disposes the old one, before it creates a new one.
		/// </summary>
		private GarleLia.CWDropDownMenu bdd;

		private System.Drawing.Brush fTopBrush = new SolidBrush(Color.White); 
		private System.Drawing.Bitmap fTopBack;

		/// <summary>
		/// WidthStep is the number of pixels for one timeperstep. For example, a 23-pixel slot
		/// split into 2 steps gives 11.5 pixels per 30 minutes.
		/// </summary>
		public int HeightStep = 1;
		public float WidthStep = 1;
        /// <summary>
        /// Set by SetTimeSpan together with timeperstep so that PartWidthSteps times timeperstep
        /// covers one slot for the span.
        /// </summary>
        private int PartWidthSteps = 1; // Number of steps to a slot

		public ArrayList arrLocationControls = new ArrayList();
		public ArrayList arrLocationsInView = new ArrayList();
		public ArrayList arrBookingsInView = new ArrayList();
		private int numslots = 1;
        private TimeSpan slotspan = new TimeSpan(1, 0, 0, 0, 0);
		private Rectangle clipRect = new Rectangle(0, 0, 1, 1);
		private int mainareaheight = 1;
		private int mainareawidth = 1;
		private int slotwidth = 1;
        private TimeSpan timeperstep = new TimeSpan(1, 0, 0, 0, 0);
		private DateTime LastDateTime = DateTime.Now;

		private int locationWidth = 1;
		private ViewData view;

		/// <summary>
		/// Holds the time under the pointer when a free-time or closure menu was opened, for use
		/// when an option is picked.
		/// </summary>
		private DateTime contextDateTime = CWDateTime.UnassignedDate;

		public Bitmap TopBack
		{
			// A null bitmap falls back to a plain white brush; otherwise the bitmap is tiled
			// across the lower header band.
			set
			{
				fTopBack = value;
				if (fTopBack == null)
					fTopBrush = new SolidBrush(Color.White);
				else
					fTopBrush = new TextureBrush(fTopBack, WrapMode.Tile);
				Invalidate();
			}
			get
			{
				return fTopBack;
			}
		}

		private System.Drawing.Brush backBrushNormal = new SolidBrush(Color.White);
		private System.Drawing.Brush backBrushSmall = new SolidBrush(Color.White);

		private System.Windows.Forms.Button btnBackwards;
		private System.Windows.Forms.Button btnForwards;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.MonthCalendar monthCalendar;
		private System.Windows.Forms.Button btnCalendar;
		private System.Windows.Forms.Button btnToday;
        private LocationControl_Location contextLocation;
        private int fposition;
        private bool fSynchronised;
        private Label lbViewName;
        private Button btnSelViewName;
        private Label lbTimeSpan;
        private Button btnSelTimeSpan;
        private Button btnZoomOut;
        private Button btnZoomIn;
        private bool DoNotSavePersonals;

        /// <summary>
        /// SetView and RedrawLocations hand this same list to every row. CalculateLinesArray clears
        /// and refills it in place, so the rows and the header always read the same slot lines.
        /// </summary>
        ArrayList arrLines = new ArrayList();

		/// <summary>
		/// Same as the positional constructor with position 0 and no synchronisation.
		/// </summary>
		public TimeLineView()
		{
			view = MainForm.DataSystem.CreateViewData();
			InitializeComponent();
            SetUp(0, false);
		}

        public TimeLineView(int position, bool Synchronised)
        {
            view = MainForm.DataSystem.CreateViewData();
            InitializeComponent();
            SetUp(position, Synchronised);
        }

        /// <summary>
        /// The base tab view's data-object and read-only hooks do nothing here; the content comes
        /// from the view's locations instead.
        /// </summary>
        protected override void SetDataObject(PremisesData data)
        {
        }

        protected override void SetControls()
        {
        }

        protected override void SaveDataObject(string ActionData)
        {
        }

        protected override void CreateDataObject()
        {
        }

        protected override void SetControlsToReadOnly()
        {
        }

        protected override void SetControlsToReadWrite()
        {
        }


        /// <summary>
        /// Turns on double-buffered user painting, then restores the view and span saved for this
        /// position. DoNotSavePersonals stays true during the restore so SetView and SetTimeSpan do
        /// not write back the values being read.
        /// </summary>
        void SetUp(int position, bool Synchronised)
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            fposition = position;
            fSynchronised = Synchronised;
            DoNotSavePersonals = true;
            // This first width is provisional; SetTimeSpan recomputes locationWidth from the slot
            // layout.
            locationWidth = this.Size.Width - 32;

            // Force is passed so the layout is built even if the stored span equals the current
            // default of hours24.
            SetView(MainForm.DataSystem.Views.Find(CWString.StrToInt(CWRegistry.GetRegValue("View" + position.ToString()))), true);
            SetTimeSpan((TimeLineSpan)CWString.StrToInt(CWRegistry.GetRegValue("TimeSpan" + position.ToString())), true);
            DoNotSavePersonals = false;
        }


        public int SetView(ViewData newView)
        {
            return SetView(newView, false);
        }

        /// <summary>
        /// Applies the view's own span, throws away the old location rows, and stacks one new row
        /// per location, each placed below the last using its GetHeight. With a null view nothing
        /// changes. Either way the current span is returned as an int.
        /// </summary>
        public int SetView(ViewData newView, bool ForceChange)
        {
            view = newView;
            if (view != null)
            {
                // This runs before the rows are built, so that locationWidth and slotwidth already
                // fit the new span when each row is created.
                SetTimeSpan(view.ViewTimeSpan, ForceChange);
                int a;
                LocationControl lc;

                for (a = 0; a < arrLocationControls.Count; a++)
                {
                    lc = (LocationControl)arrLocationControls[a];
                    panel1.Controls.Remove(lc);
                    // Each old row is removed from panel1 before it is disposed. The list itself
                    // is cleared only after this loop.
                    lc.Dispose();
                }

                CalculateLinesArray();

                arrLocationControls.Clear();
                int heightpos = 0;
                for (int i = 0; i < view.LocationsInView.Count; i++)
                {
                    LocationControl_Location lc2 = new LocationControl_Location(view.LocationsInView[i], locationWidth, this, view);
                    lc2.Location = new Point(0, heightpos);
                    // Every row reports menu requests through Location_Action, which casts the
                    // sender back to LocationControl_Location.
                    lc2.OnAction += new LocationEventActionHandler(Location_Action);
                    lc2.linesArray = arrLines;
                    heightpos += lc2.GetHeight();
                    panel1.Controls.Add(lc2);
                    arrLocationControls.Add(lc2);
                }

                lbViewName.Text = view.Name;
                this.Refresh();
            }
            return (int)theTimeSpan;
        }

        /// <summary>
        /// Stores the current view ID and span under keys suffixed with this view's position. It
        /// does nothing during SetUp's restore or when no view is set.
        /// </summary>
        private void SavePersonals()
        {
            if (DoNotSavePersonals)
                return;

            if (view == null)
                return;

            int ts = (int)theTimeSpan;

            CWRegistry.SetRegValue("View" + fposition.ToString(), view.ID.ToString());
            CWRegistry.SetRegValue("TimeSpan" + fposition.ToString(), ts.ToString());
        }

        /// <summary>
        /// Rebuilds all rows for the current view without forcing, so the span is only recomputed
        /// if the view's span differs.
        /// </summary>
        public void RefreshLocations()
        {
            SetView(view);
        }
        
        public void SetTimeSpan(TimeLineSpan newtheTimeSpan)
        {
            SetTimeSpan(newtheTimeSpan, false);
        }

        /// <summary>
        /// Returns at once when the span is unchanged and not forced. Otherwise it sizes the main
        /// area from the control size (height minus the 64 header, width minus 196 and 28), then
        /// sets the slot length, slot count, snapped start, steps per slot and time per step for
        /// the chosen span.
        /// </summary>
        public void SetTimeSpan(TimeLineSpan newtheTimeSpan, bool ForceChange)
        {
            if (newtheTimeSpan == theTimeSpan && !ForceChange)
                return;

            Rectangle theClip = new Rectangle(this.Location, this.Size);
            mainareaheight = theClip.Height - 64;
            mainareawidth = theClip.Width - 196 - 28;

            theTimeSpan = newtheTimeSpan;
            int a;
            switch (theTimeSpan)
            {
                case TimeLineSpan.hours6:
                    slotspan = new TimeSpan(0, 1, 0, 0, 0);
                    numslots = 6;
                    // Hour spans snap to the start of the current hour, with 15-minute steps (6
                    // and 12 hours) or 30-minute steps (24 hours).
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, fStartDateTime.Hour, 0, 0, 0);
                    PartWidthSteps = 4;
                    timeperstep = new TimeSpan(0, 0, 15, 0, 0);
                    break;
                case TimeLineSpan.hours12:
                    slotspan = new TimeSpan(0, 1, 0, 0, 0);
                    numslots = 12;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, fStartDateTime.Hour, 0, 0, 0);
                    PartWidthSteps = 4;
                    timeperstep = new TimeSpan(0, 0, 15, 0, 0);
                    break;
                case TimeLineSpan.hours24:
                    slotspan = new TimeSpan(0, 1, 0, 0, 0);
                    numslots = 24;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, fStartDateTime.Hour, 0, 0, 0);
                    PartWidthSteps = 2;
                    timeperstep = new TimeSpan(0, 0, 30, 0, 0);
                    break;
                case TimeLineSpan.days2:
                    slotspan = new TimeSpan(1, 0, 0, 0, 0);
                    numslots = 2;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, 0, 0, 0, 0);
                    PartWidthSteps = 24;
                    timeperstep = new TimeSpan(0, 1, 0, 0, 0);
                    break;
                case TimeLineSpan.days4:
                    slotspan = new TimeSpan(1, 0, 0, 0, 0);
                    numslots = 4;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, 0, 0, 0, 0);
                    PartWidthSteps = 12;
                    timeperstep = new TimeSpan(0, 2, 0, 0, 0);
                    break;
                case TimeLineSpan.days7:
                    slotspan = new TimeSpan(1, 0, 0, 0, 0);
                    numslots = 7;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, 0, 0, 0, 0);
                    // Sunday has DayOfWeek value 0, so this moves back to the Sunday of that week.
                    // For example, a Wednesday (3) goes back 3 days.
                    a = (int)fStartDateTime.DayOfWeek;
                    useStartDateTime = useStartDateTime.AddDays(-a);
                    PartWidthSteps = 4;
                    timeperstep = new TimeSpan(0, 6, 0, 0, 0);
                    break;
                case TimeLineSpan.days14:
                    slotspan = new TimeSpan(1, 0, 0, 0, 0);
                    numslots = 14;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, 0, 0, 0, 0);
                    a = (int)fStartDateTime.DayOfWeek;
                    useStartDateTime = useStartDateTime.AddDays(-a);
                    PartWidthSteps = 2;
                    timeperstep = new TimeSpan(0, 12, 0, 0, 0);
                    break;
                case TimeLineSpan.months1:
                    slotspan = new TimeSpan(1, 0, 0, 0, 0);
                    // A month view is 31 one-day slots from the snapped day, whatever the month's
                    // real length.
                    numslots = 31;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, fStartDateTime.Day, 0, 0, 0, 0);
                    PartWidthSteps = 1;
                    timeperstep = new TimeSpan(1, 0, 0, 0, 0);
                    break;
                case TimeLineSpan.months2:
                    // For month-based spans the 7- and 31-day slot lengths are not used to move
                    // between slots, because AddSlotSpan steps by calendar months instead.
                    slotspan = new TimeSpan(7, 0, 0, 0, 0);
                    numslots = 2;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, 1, 0, 0, 0, 0);
                    PartWidthSteps = 7;
                    timeperstep = new TimeSpan(1, 0, 0, 0, 0);
                    break;
                case TimeLineSpan.months3:
                    slotspan = new TimeSpan(7, 0, 0, 0, 0);
                    numslots = 3;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, 1, 0, 0, 0, 0);
                    PartWidthSteps = 1;
                    timeperstep = new TimeSpan(7, 0, 0, 0, 0);
                    break;
                case TimeLineSpan.months6:
                    slotspan = new TimeSpan(31, 0, 0, 0, 0);
                    numslots = 6;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, 1, 0, 0, 0, 0);
                    PartWidthSteps = 1;
                    timeperstep = new TimeSpan(7, 0, 0, 0, 0);
                    break;
                case TimeLineSpan.year1:
                    slotspan = new TimeSpan(31, 0, 0, 0, 0);
                    numslots = 12;
                    useStartDateTime = new DateTime(fStartDateTime.Year,
                        fStartDateTime.Month, 1, 0, 0, 0, 0);
                    PartWidthSteps = 1;
                    timeperstep = new TimeSpan(31, 0, 0, 0, 0);
                    break;
            }
            // The requested start is replaced with the snapped one, so later navigation and
            // zooming start from the boundary.
            fStartDateTime = useStartDateTime;
            useEndDateTime = useStartDateTime;
            // For example, months3 starting 1 January adds three calendar months and gives 1 April
            // as the end.
            for (a = 0; a < numslots; a++)
                useEndDateTime = AddSlotSpan(useEndDateTime);

            // This uses integer division, so the leftover pixels stay unused. For example, a
            // 792-pixel control gives a 568-pixel main area; hours24 then gives 568/24 = 23 pixels
            // per slot, and WidthStep = 23/2 = 11.5.
            slotwidth = mainareawidth / numslots;
            WidthStep = (float)slotwidth / (float)PartWidthSteps;

            HeightStep = 112;

            lbTimeSpan.Text = TimeLineSpanString.ToString(theTimeSpan);

            // Rows are as wide as the left column plus every slot, for example 196 + 23 * 24 =
            // 748, and the existing rows are resized to match.
            locationWidth = 196 + (slotwidth * numslots);

            for (int i = 0; i < arrLocationControls.Count; i++)
            {
                LocationControl lc = (LocationControl)arrLocationControls[i];
                lc.Size = new Size(locationWidth, lc.Size.Height);
            }

            SavePersonals();
            RedrawLocations();

            this.Refresh();
        }


        /// <summary>
        /// Month-based spans (value &gt;= months2) advance one calendar month per slot, so slots
        /// follow the real month lengths. All other spans add the fixed slotspan.
        /// </summary>
        private DateTime AddSlotSpan(DateTime prevDateTime)
        {
            if (theTimeSpan >= TimeLineSpan.months2)
                return prevDateTime.AddMonths(1);

            return prevDateTime + slotspan;
        }

		/// <summary>
		/// Records the control's bounds for the header captions, resets the start to now, and
		/// publishes this view through TimeLineControl.timeLine. The span passed is the current one
		/// and ForceChange is false, so SetTimeSpan returns without re-laying out.
		/// </summary>
		public void Initialise()
		{
			clipRect = new Rectangle(this.Location, this.Size);
			fStartDateTime = DateTime.Now;

            SetTimeSpan(theTimeSpan);

            TimeLineControl.timeLine = this;
		}

        void AddBookingEvent(BookingData book)
        {
        }


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimeLineView));
            this.btnBackwards = new System.Windows.Forms.Button();
            this.btnForwards = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.monthCalendar = new System.Windows.Forms.MonthCalendar();
            this.btnCalendar = new System.Windows.Forms.Button();
            this.btnToday = new System.Windows.Forms.Button();
            this.lbViewName = new System.Windows.Forms.Label();
            this.btnSelViewName = new System.Windows.Forms.Button();
            this.lbTimeSpan = new System.Windows.Forms.Label();
            this.btnSelTimeSpan = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnBackwards
            // 
            this.btnBackwards.BackColor = System.Drawing.SystemColors.Control;
            this.btnBackwards.Location = new System.Drawing.Point(8, 24);
            this.btnBackwards.Name = "btnBackwards";
            this.btnBackwards.Size = new System.Drawing.Size(26, 24);
            this.btnBackwards.TabIndex = 0;
            this.btnBackwards.Click += new System.EventHandler(this.btnBackwards_Click);
            // 
            // btnForwards
            // 
            this.btnForwards.BackColor = System.Drawing.SystemColors.Control;
            this.btnForwards.Location = new System.Drawing.Point(104, 24);
            this.btnForwards.Name = "btnForwards";
            this.btnForwards.Size = new System.Drawing.Size(26, 24);
            this.btnForwards.TabIndex = 1;
            this.btnForwards.Click += new System.EventHandler(this.btnForwards_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Location = new System.Drawing.Point(0, 64);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(792, 496);
            this.panel1.TabIndex = 2;
            // 
            // monthCalendar
            // 
            this.monthCalendar.Location = new System.Drawing.Point(72, 48);
            this.monthCalendar.MaxSelectionCount = 1;
            this.monthCalendar.Name = "monthCalendar";
            this.monthCalendar.TabIndex = 17;
            this.monthCalendar.Visible = false;
            this.monthCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar_DateSelected);
            // 
            // btnCalendar
            // 
            this.btnCalendar.ImageIndex = 3;
            this.btnCalendar.Location = new System.Drawing.Point(72, 24);
            this.btnCalendar.Name = "btnCalendar";
            this.btnCalendar.Size = new System.Drawing.Size(24, 24);
            this.btnCalendar.TabIndex = 16;
            this.btnCalendar.Click += new System.EventHandler(this.btnCalendar_Click);
            // 
            // btnToday
            // 
            this.btnToday.ImageIndex = 2;
            this.btnToday.Location = new System.Drawing.Point(40, 24);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(24, 24);
            this.btnToday.TabIndex = 15;
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // lbViewName
            // 
            this.lbViewName.BackColor = System.Drawing.Color.Transparent;
            this.lbViewName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbViewName.ForeColor = System.Drawing.Color.White;
            this.lbViewName.Location = new System.Drawing.Point(0, 0);
            this.lbViewName.Name = "lbViewName";
            this.lbViewName.Size = new System.Drawing.Size(192, 16);
            this.lbViewName.TabIndex = 18;
            this.lbViewName.Text = "<< View Name >>";
            this.lbViewName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSelViewName
            // 
            this.btnSelViewName.Location = new System.Drawing.Point(200, 1);
            this.btnSelViewName.Name = "btnSelViewName";
            this.btnSelViewName.Size = new System.Drawing.Size(14, 14);
            this.btnSelViewName.TabIndex = 19;
            this.btnSelViewName.Click += new System.EventHandler(this.btnSelViewName_Click);
            // 
            // lbTimeSpan
            // 
            this.lbTimeSpan.BackColor = System.Drawing.Color.Transparent;
            this.lbTimeSpan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTimeSpan.ForeColor = System.Drawing.Color.White;
            this.lbTimeSpan.Location = new System.Drawing.Point(240, 0);
            this.lbTimeSpan.Name = "lbTimeSpan";
            this.lbTimeSpan.Size = new System.Drawing.Size(136, 16);
            this.lbTimeSpan.TabIndex = 20;
            this.lbTimeSpan.Text = "<< TimeSpan >>";
            this.lbTimeSpan.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSelTimeSpan
            // 
            this.btnSelTimeSpan.Location = new System.Drawing.Point(376, 1);
            this.btnSelTimeSpan.Name = "btnSelTimeSpan";
            this.btnSelTimeSpan.Size = new System.Drawing.Size(14, 14);
            this.btnSelTimeSpan.TabIndex = 21;
            this.btnSelTimeSpan.Click += new System.EventHandler(this.btnSelTimeSpan_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Location = new System.Drawing.Point(392, 1);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(14, 14);
            this.btnZoomOut.TabIndex = 22;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Location = new System.Drawing.Point(224, 1);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(14, 14);
            this.btnZoomIn.TabIndex = 23;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // TimeLineView
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.monthCalendar);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnSelTimeSpan);
            this.Controls.Add(this.lbTimeSpan);
            this.Controls.Add(this.btnSelViewName);
            this.Controls.Add(this.lbViewName);
            this.Controls.Add(this.btnCalendar);
            this.Controls.Add(this.btnToday);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnForwards);
            this.Controls.Add(this.btnBackwards);
            this.Name = "TimeLine";
            this.Size = new System.Drawing.Size(792, 568);
            this.Click += new System.EventHandler(this.BaseClick);
            this.Resize += new System.EventHandler(this.TimeLine_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TimeLine_Paint);
            this.DoubleClick += new System.EventHandler(this.TimeLine_DoubleClick);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Sends the base class's paint request through the same header painting used by the Paint
        /// event.
        /// </summary>
        protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
        {
            TimeLine_Paint(this, new PaintEventArgs(g, ClipRectangle));
        }

		/// <summary>
		/// Draws only the header and frame: a dark green top band (y 0 to 16), a lower band (16 to
		/// 64) filled with fTopBrush, one tick and label per slot line, the date captions, a green
		/// strip at the bottom and a bevelled border.
		/// </summary>
		private void TimeLine_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			#region Draw-Headers

            int right = this.Size.Width - 4;
            int width = this.Size.Width;
            int height = 60;
            int height2 = 64;
            Point p1 = new Point(4, 0);
            Point p2 = new Point(right, 0);
            Point p3 = new Point(width, 4);
            Point p4 = new Point(width, height);
            Point p5 = new Point(right, height2);
            Point p6 = new Point(4, height2);
            Point p7 = new Point(0, height);
            Point p8 = new Point(0, 4);
            Point p9 = new Point(width, 16);
            Point p10 = new Point(0, 16);
            // The corners are cut off by 4 pixels. points1 is the top band, points2 the lower
            // band, and pointsborder the outline of both together.
            Point[] points1 = new Point[] { p1, p2, p3, p9, p10, p8 };
            Point[] points2 = new Point[] { p10, p9, p4, p5, p6, p7 };
            Point[] pointsborder = new Point[] { p1, p2, p3, p4, p5, p6, p7, p8 };

            using (Brush topgreen = new SolidBrush(Color.DarkGreen))
                g.FillPolygon(topgreen, points1, FillMode.Alternate);
            g.FillPolygon(fTopBrush, points2, FillMode.Alternate);

			Font fonttext = new Font("Arial", 14, FontStyle.Bold);
			Font fonttextsmall = new Font("Arial", 10, FontStyle.Bold);
			Font fonttextsmalltiny = new Font("Arial", 7, FontStyle.Bold);
			Brush brushtext = new SolidBrush(Color.Black);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
            Pen borderpen = new Pen(Color.DarkSlateGray, 2);
            Pen spacingpen = new Pen(Color.DarkSlateGray, 1);
            Pen borderpen2 = new Pen(Color.Silver, 2);
            spacingpen.DashStyle = DashStyle.Dash;

            int xcentre = slotwidth / 2;
            for (int a = 0; a < arrLines.Count; a++)
            {
                LineDetails detail = (LineDetails)arrLines[a];
                // Major lines, where a new day, month or year group begins, are solid, thicker and
                // start at y 52. Minor lines are dashed and start at y 56.
                if (detail.IsMajor)
                    g.DrawLine(borderpen, detail.xpos, height - 8, detail.xpos, height2); 
                else
                    g.DrawLine(spacingpen, detail.xpos, height - 4, detail.xpos, height2); 

                // When Centralise is set, the label box is centred on the tick; otherwise it runs
                // from the tick across its own slot. In both cases the text is centred inside the
                // box.
                if (detail.Centralise)
                    xcentre = slotwidth / 2;
                else
                    xcentre = 0;

                Rectangle rdet = new Rectangle(detail.xpos - xcentre, 36, slotwidth, 16);
                g.DrawString(detail.Line1, fonttextsmall, brushtext, rdet, format);
            }

            

            // The caption area starts at the first slot. When the visible range crosses a day,
            // month or year boundary, it is split at that boundary into two captions, the second
            // naming the next period.
            int dright1 = clipRect.Left + 196;
            int dleft2 = clipRect.Left + 196;
            int dright2 = clipRect.Right - 28;
            int dright3 = clipRect.Right - 28;
            string topstring = "";
            string topstring2 = "";
            int days;

            switch (theTimeSpan)
            {
                case TimeLineSpan.hours6:
                case TimeLineSpan.hours12:
                case TimeLineSpan.hours24:
                    // For example, hours24 starting at 14:00 gives 14 + 24 - 1 = 37 > 23, so the
                    // first caption covers 24 - 14 = 10 slots and the rest show the next day.
                    if (useStartDateTime.Hour + numslots - 1 > 23)
                    {
                        dright2 = dright1 + ((24 - useStartDateTime.Hour) * slotwidth);
                        dleft2 = dright2;
                        topstring = useStartDateTime.ToString("dd MMM yyyy");
                        topstring2 = useStartDateTime.AddDays(1).ToString("dd MMM yyyy");
                    }
                    else
                        topstring = useStartDateTime.ToString("dd MMM yyyy");
                    break;
                case TimeLineSpan.days2:
                case TimeLineSpan.days4:
                case TimeLineSpan.days7:
                case TimeLineSpan.days14:
                case TimeLineSpan.months1:
                    days = DateTime.DaysInMonth(useStartDateTime.Year, useStartDateTime.Month);
                    // For example, days4 starting on the 29th of a 30-day month gives 29 + 3 = 32
                    // > 30, so the first caption covers 30 - 29 + 1 = 2 slots.
                    if (useStartDateTime.Day + numslots - 1 > days)
                    {
                        dright2 = dright1 + ((days - useStartDateTime.Day + 1) * slotwidth);
                        dleft2 = dright2;
                        topstring = useStartDateTime.ToString("MMMM yyyy");
                        topstring2 = useStartDateTime.AddMonths(1).ToString("MMMM yyyy");
                    }
                    else
                        topstring = useStartDateTime.ToString("MMMM yyyy");
                    break;
                case TimeLineSpan.months2:
                case TimeLineSpan.months3:
                case TimeLineSpan.months6:
                case TimeLineSpan.year1:
                    // For example, year1 starting in November gives 11 + 11 = 22 > 12, so the
                    // first caption covers 12 - 11 + 1 = 2 slots.
                    if (useStartDateTime.Month + numslots - 1 > 12)
                    {
                        dright2 = dright1 + ((12 - useStartDateTime.Month + 1) * slotwidth);
                        dleft2 = dright2;
                        topstring = useStartDateTime.ToString("yyyy");
                        topstring2 = useStartDateTime.AddYears(1).ToString("yyyy");
                    }
                    else
                        topstring = useStartDateTime.ToString("yyyy");
                    break;
            }
            if (topstring != "")
                g.DrawString(topstring, fonttext, brushtext, new Rectangle(dright1, 16, dright2 - dright1, 20), format);
            if (topstring2 != "")
                g.DrawString(topstring2, fonttext, brushtext, new Rectangle(dleft2, 16, dright3 - dleft2, 20), format);

            Point p11 = new Point(0, this.Size.Height - 8);
            Point p12 = new Point(width, this.Size.Height - 8);
            Point p13 = new Point(width, this.Size.Height - 4);
            Point p14 = new Point(right, this.Size.Height);
            Point p15 = new Point(4, this.Size.Height);
            Point p16 = new Point(0, this.Size.Height - 4);
            Point[] pointsbottom = new Point[] { p11, p12, p13, p14, p15, p16 };

            using (Brush bottomgreen = new SolidBrush(Color.DarkGreen))
                g.FillPolygon(bottomgreen, pointsbottom, FillMode.Alternate);

            g.DrawPolygon(borderpen, pointsborder);

            // The fonts, brush, format and pens are created on every paint, so they are disposed
            // here before leaving.
            fonttext.Dispose();
            fonttextsmall.Dispose();
            fonttextsmalltiny.Dispose();
            brushtext.Dispose();
            format.Dispose();
            borderpen.Dispose();
            spacingpen.Dispose();
            borderpen2.Dispose();
			#endregion
		}

        /// <summary>
        /// Moves the start back by a step that suits the span (4 hours for 24 hours, 7 days for a
        /// month, 3 months for a year) and copies it into fStartDateTime. SetTimeSpan is not
        /// called, so the start is not re-snapped and useEndDateTime keeps its old value.
        /// </summary>
        private void btnBackwards_Click(object sender, System.EventArgs e)
        {
            switch (theTimeSpan)
            {
                case TimeLineSpan.hours6:
                    useStartDateTime = useStartDateTime.AddHours(-1);
                    break;
                case TimeLineSpan.hours12:
                    useStartDateTime = useStartDateTime.AddHours(-2);
                    break;
                case TimeLineSpan.hours24:
                    useStartDateTime = useStartDateTime.AddHours(-4);
                    break;
                case TimeLineSpan.days2:
                    useStartDateTime = useStartDateTime.AddDays(-1);
                    break;
                case TimeLineSpan.days4:
                    useStartDateTime = useStartDateTime.AddDays(-1);
                    break;
                case TimeLineSpan.days7:
                    useStartDateTime = useStartDateTime.AddDays(-1);
                    break;
                case TimeLineSpan.days14:
                    useStartDateTime = useStartDateTime.AddDays(-1);
                    break;
                case TimeLineSpan.months1:
                    useStartDateTime = useStartDateTime.AddDays(-7);
                    break;
                case TimeLineSpan.months2:
                    useStartDateTime = useStartDateTime.AddMonths(-1);
                    break;
                case TimeLineSpan.months3:
                    useStartDateTime = useStartDateTime.AddMonths(-1);
                    break;
                case TimeLineSpan.months6:
                    useStartDateTime = useStartDateTime.AddMonths(-2);
                    break;
                case TimeLineSpan.year1:
                    useStartDateTime = useStartDateTime.AddMonths(-3);
                    break;
            }

            fStartDateTime = useStartDateTime;
            Refresh();
            RedrawLocations();
        }

        /// <summary>
        /// Mirrors btnBackwards_Click with the same step sizes in the forward direction.
        /// </summary>
        private void btnForwards_Click(object sender, System.EventArgs e)
        {
            switch (theTimeSpan)
            {
                case TimeLineSpan.hours6:
                    useStartDateTime = useStartDateTime.AddHours(1);
                    break;
                case TimeLineSpan.hours12:
                    useStartDateTime = useStartDateTime.AddHours(2);
                    break;
                case TimeLineSpan.hours24:
                    useStartDateTime = useStartDateTime.AddHours(4);
                    break;
                case TimeLineSpan.days2:
                    useStartDateTime = useStartDateTime.AddDays(1);
                    break;
                case TimeLineSpan.days4:
                    useStartDateTime = useStartDateTime.AddDays(1);
                    break;
                case TimeLineSpan.days7:
                    useStartDateTime = useStartDateTime.AddDays(1);
                    break;
                case TimeLineSpan.days14:
                    useStartDateTime = useStartDateTime.AddDays(1);
                    break;
                case TimeLineSpan.months1:
                    useStartDateTime = useStartDateTime.AddDays(7);
                    break;
                case TimeLineSpan.months2:
                    useStartDateTime = useStartDateTime.AddMonths(1);
                    break;
                case TimeLineSpan.months3:
                    useStartDateTime = useStartDateTime.AddMonths(1);
                    break;
                case TimeLineSpan.months6:
                    useStartDateTime = useStartDateTime.AddMonths(2);
                    break;
                case TimeLineSpan.year1:
                    useStartDateTime = useStartDateTime.AddMonths(3);
                    break;
            }

            fStartDateTime = useStartDateTime;
            Refresh();
            RedrawLocations();
        }

        public void RecalculateBookingPositions()
        {
        }

        /// <summary>
        /// Reports every booking as on screen.
        /// </summary>
        public bool IsOnScreen(BookingData book)
        {
            return true;
        }

        /// <summary>
        /// Converts a time to an x position. For month-based spans it uses whole months times the
        /// slot width, plus the day's share of that month. Otherwise it uses elapsed steps times
        /// WidthStep. For example, with hours24 and WidthStep 11.5, 90 minutes after the start is 3
        /// steps, giving 196 + 34 = 230.
        /// </summary>
        public int GetTimePoint(DateTime theTime)
        {
            if (theTimeSpan >= TimeLineSpan.months2)
            {
                int monthsdiff = (theTime.Year * 12 + theTime.Month) - (useStartDateTime.Year * 12 + useStartDateTime.Month);
                int ret = 196 + (monthsdiff * slotwidth);

                DateTime xx = useStartDateTime.AddMonths(monthsdiff);
                // For example, with a 47-pixel slot, a January start and 16 March (31 days): 196 +
                // 2 * 47 = 290, plus 15 * 47 / 31 = 22, giving 312.
                ret += (theTime.Day - 1) * slotwidth / DateTime.DaysInMonth(xx.Year, xx.Month);

                return ret;
            }
            else
            {
                TimeSpan diff = theTime - useStartDateTime;
                double thepos = (double)diff.Ticks / (double)timeperstep.Ticks;

                return 196 + (int)(thepos * this.WidthStep);
            }
        }

        /// <summary>
        /// Turns an x position back into a time, rounding down. For month-based spans, x 312 with a
        /// 47-pixel slot gives 2.468 slots: 2 months, then 0.468 * 31 = 14 days, so 15 March.
        /// </summary>
        public DateTime GetPointTime(int xpos)
        {
            int usexpos = xpos - 196;
            DateTime ret = useStartDateTime;

            float dfnum = (float)usexpos / (float)slotwidth;

            if (theTimeSpan >= TimeLineSpan.months2)
            {
                int months = (int)dfnum;
                dfnum -= months;
                ret = ret.AddMonths(months);
                ret = ret.AddDays((int)(dfnum * DateTime.DaysInMonth(ret.Year, ret.Month)));
            }
            else
            {
                // This truncates to whole steps, so the result lands on a step boundary. For
                // example, x 230 with WidthStep 11.5 gives 34 / 11.5 = 2.95, which becomes 2
                // steps, or one hour after the start.
                int numsteps = (int)((double)(xpos - 196) / this.WidthStep);
                TimeSpan stepspan = new TimeSpan(numsteps * timeperstep.Ticks);
                return useStartDateTime + stepspan;
            }

            return ret;
        }

        /// <summary>
        /// Forcing the rebuild makes the slot widths and row widths follow the new size.
        /// </summary>
        private void TimeLine_Resize(object sender, System.EventArgs e)
        {
            SetView(view, true);
        }

        /// <summary>
        /// Moves to the next finer span and passes the resulting value back in newindex. It returns
        /// false when already at 0 or when it has just reached 0, so the caller can disable the
        /// button.
        /// </summary>
        public bool ZoomIn(ref int newindex)
        {
            newindex = (int)theTimeSpan;
            int ts = (int)theTimeSpan;
            if (ts == 0)
                return false;

            SetTimeSpan((TimeLineSpan)(ts - 1));
            RedrawLocations();
            newindex = (int)theTimeSpan;
            if ((int)theTimeSpan == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Moves to the next coarser span. It treats 11 as the upper limit and returns false once
        /// year1 is reached.
        /// </summary>
        public bool ZoomOut(ref int newindex)
        {
            newindex = (int)theTimeSpan;
            int ts = (int)theTimeSpan;
            if (ts == 11)
                return false;

            SetTimeSpan((TimeLineSpan)(ts + 1));
            RedrawLocations();
            newindex = (int)theTimeSpan;
            if (theTimeSpan == TimeLineSpan.year1)
                return false;
            return true;
        }

        /// <summary>
        /// Rebuilds the slot lines, hands them to every row, reloads closures on location rows, and
        /// repaints each row and then this control.
        /// </summary>
        public void RedrawLocations()
        {
            CalculateLinesArray();

            for (int a = 0; a < arrLocationControls.Count; a++)
            {
                LocationControl loccontrol = (LocationControl)arrLocationControls[a];
                loccontrol.linesArray = arrLines;

                LocationControl_Location locloc = loccontrol as LocationControl_Location;
                if (locloc != null)
                    locloc.LoadClosures();

                loccontrol.Refresh();
            }

            this.Refresh();
        }

        /// <summary>
        /// Makes one LineDetails per slot, starting at x 196 and moving one slot width each time,
        /// and walks the dates with AddSlotSpan. Hour spans group by day, day spans by month, and
        /// month spans by two-digit year. A line is major when its group differs from the previous
        /// line's, so the first line is always major.
        /// </summary>
        private void CalculateLinesArray()
        {
            this.arrLines.Clear();

            int xpos = 196;
            DateTime rollingDate = useStartDateTime;
            string lastgroup = "";
            for (int a = 0; a < numslots; a++)
            {
                LineDetails det = new LineDetails();
                det.Group = rollingDate.ToString("dd");
                det.Line0 = "";
                det.Line1 = rollingDate.ToString("HH:mm");
                det.xpos = xpos;

                switch (theTimeSpan)
                {
                    case TimeLineSpan.hours6:
                    case TimeLineSpan.hours12:
                        det.Group = rollingDate.ToString("dd");
                        det.Line0 = "";
                        det.Line1 = rollingDate.ToString("HH:mm");
                        break;
                    case TimeLineSpan.hours24:
                        det.Group = rollingDate.ToString("dd");
                        det.Line0 = "";
                        det.Line1 = rollingDate.ToString("HH");
                        break;
                    case TimeLineSpan.days2:
                    case TimeLineSpan.days4:
                    case TimeLineSpan.days7:
                    case TimeLineSpan.days14:
                        det.Group = rollingDate.ToString("MM");
                        det.Line0 = "";
                        det.Line1 = rollingDate.ToString("ddd dd");
                        det.Centralise = false;
                        break;
                    case TimeLineSpan.months1:
                        det.Group = rollingDate.ToString("MM");
                        det.Line0 = "";
                        det.Line1 = rollingDate.ToString("dd");
                        det.Centralise = false;
                        break;
                    case TimeLineSpan.months2:
                    case TimeLineSpan.months3:
                    case TimeLineSpan.months6:
                    case TimeLineSpan.year1:
                        det.Group = rollingDate.ToString("yy");
                        det.Line0 = "";
                        det.Line1 = rollingDate.ToString("MMM");
                        det.Centralise = false;
                        break;
                }
                // For example, hours24 from 20:00 gives labels 20, 21, 22, 23, 00, and the 00 line
                // becomes major because the day changes.
                if (lastgroup != det.Group)
                    det.IsMajor = true;
                arrLines.Add(det);

                lastgroup = det.Group;

                xpos += slotwidth;
                rollingDate = AddSlotSpan(rollingDate);
            }
        }

        /// <summary>
        /// Only double-clicks in the slot area below the header and left of the right margin are
        /// considered.
        /// </summary>
        private void TimeLine_DoubleClick(object sender, System.EventArgs e)
        {
            Point mpos = Control.MousePosition;

            mpos = new Point(mpos.X - this.Location.X, Control.MousePosition.Y - this.Location.Y);
            if (mpos.X >= 196 && mpos.X < this.Width - 24 && mpos.Y >= 64)
            {
                int ypos = mpos.Y - 64;
                int maxypos = 64 + this.arrLocationsInView.Count * 112;
            }
        }

        public void BookingEvent_Action(object sender, BookingEventActionArgs e)
        {
        }

        /// <summary>
        /// Requires bdd to have been created by the caller. It wires the click and leave handlers,
        /// shows the menu, and adds it to this control's children.
        /// </summary>
        public void OpenBookingDropDown()
        {
            bdd.ButtonClick += new CWBDDClickEventHandler(this.bdd_ButtonClick);
            bdd.Leave += new EventHandler(this.bdd_Leave);
            bdd.ShowControl();
            bdd.BringToFront();
            bdd.Focus();
            this.Controls.Add(bdd);

        }

        /// <summary>
        /// Does nothing when no menu is open. Otherwise it removes and disposes the menu and its
        /// side bitmap, then clears bdd so a new menu can be built.
        /// </summary>
        public void CloseBookingDropDown()
        {
            if (bdd == null)
                return;
            this.Controls.Remove(bdd);
            bdd.Dispose();
            if (bdd.BackBmp != null) bdd.BackBmp.Dispose();
            bdd = null;
        }

        /// <summary>
        /// The row's event coordinates are shifted by the row's and panel1's positions into this
        /// control's coordinates. The free-time and closure menus use these to find the time
        /// clicked and to place the menu at the pointer.
        /// </summary>
        public void Location_Action(object sender, LocationEventActionArgs e)
        {
			contextLocation = (LocationControl_Location)sender;
            int xpos = e.X + contextLocation.Location.X + panel1.Location.X;
            int ypos = e.Y + contextLocation.Location.Y + panel1.Location.Y;

            switch (e.action)
            {
                case LocationEventActionType.Progress:
                    CloseBookingDropDown();
                    bdd = new CWDropDownMenu();
                    bdd.BackBmp = new Bitmap(MainForm.ApplicationFilePath + "\\dialogside.bmp");
                    bdd.SideName = "Location menu";
                    // There is no None case in bdd_ButtonClick, so options from this location menu
                    // only close it.
                    bdd.Context = LocationEventActionType.None;
                    bdd.Location = new Point(196, contextLocation.Location.Y);
                    bdd.theParent = this;
                    bdd.AddOption("Charges", 6, true);
                    bdd.AddOption("Closures", 7, true);
                    bdd.AddOption("Features", 10, true);
                    bdd.AddOption("Restrictions", 48, true);
                    bdd.AddOption("Optional extras", 49, true);
                    OpenBookingDropDown();
                    break;
                case LocationEventActionType.FreeTimeContext:
                    contextDateTime = GetPointTime(xpos);
                    CloseBookingDropDown();
                    bdd = new CWDropDownMenu();
                    bdd.BackBmp = new Bitmap(MainForm.ApplicationFilePath + "\\dialogside.bmp");
                    bdd.SideName = "Free time";
                    bdd.Location = new Point(xpos, ypos);
                    bdd.Context = LocationEventActionType.FreeTimeContext;
                    bdd.AddOption("Add booking", 6, true);
                    bdd.AddOption("Add closure", 7, true);
                    bdd.AddOption("Add closure ...", 7, true);
                    OpenBookingDropDown();
                    break;
                case LocationEventActionType.ClosureContext:
                    contextDateTime = GetPointTime(xpos);
                    CloseBookingDropDown();
                    bdd = new CWDropDownMenu();
                    bdd.BackBmp = new Bitmap(MainForm.ApplicationFilePath + "\\dialogside.bmp");
                    bdd.SideName = "Closure";
                    bdd.Location = new Point(xpos, ypos);
                    bdd.Context = LocationEventActionType.ClosureContext;
                    bdd.AddOption("Edit closure", 6, true);
                    bdd.AddOption("Delete closure", 7, true);
                    OpenBookingDropDown();
                    break;
                case LocationEventActionType.Expand:
                    break;
                case LocationEventActionType.BookingContext:
                    break;
            }
        }

        /// <summary>
        /// Handles a click according to the menu's Context. A view is found by the option's name.
        /// For the span menu, the option index is used directly as the span value, so the menu must
        /// list spans in enum order. Every click ends by closing the menu.
        /// </summary>
        private void bdd_ButtonClick(object sender, CWBDDClickEventArgs e)
        {
            if (!(e.Context is LocationEventActionType))
                return;
            switch ((LocationEventActionType)e.Context)
            {
                case LocationEventActionType.ViewMenu:
                    ViewData newView = MainForm.DataSystem.Views.Find(e.Name);
                    if (newView != null)
                        SetView(newView);
                    break;
                case LocationEventActionType.TimeSpanMenu:
                    if (e.Index >= 0 && e.Index <= 11)
                        SetTimeSpan((TimeLineSpan)e.Index);
                    break;
                case LocationEventActionType.FreeTimeContext:
                    if (e.Index == 1)
                    {
                        DateTime sEditStart = DateTime.Now;
                        DateTime sEditEnd = DateTime.Now;
                        // Works out the bounds of the slot that holds the clicked time, then
                        // repaints.
                        GetSlotTime(contextDateTime, ref sEditStart, ref sEditEnd);
                        this.Refresh();
                    }
                    break;
            }

            CloseBookingDropDown();
        }

        /// <summary>
        /// Gives the slot that contains thetime, with end one minute before the next slot. For
        /// example, in hour spans 14:37 gives 14:00 to 14:59.
        /// </summary>
        public void GetSlotTime(DateTime thetime, ref DateTime start, ref DateTime end)
        {
            switch (theTimeSpan)
            {
                case TimeLineSpan.hours6:
                case TimeLineSpan.hours12:
                case TimeLineSpan.hours24:
                    start = new DateTime(thetime.Year, thetime.Month, thetime.Day, thetime.Hour, 0, 0, 0);
                    end = start.AddHours(1).AddMinutes(-1);
                    break;
                case TimeLineSpan.days2:
                case TimeLineSpan.days4:
                case TimeLineSpan.days7:
                case TimeLineSpan.days14:
                case TimeLineSpan.months1:
                    start = new DateTime(thetime.Year, thetime.Month, thetime.Day, 0, 0, 0, 0);
                    end = start.AddDays(1).AddMinutes(-1);
                    break;
                case TimeLineSpan.months2:
                case TimeLineSpan.months3:
                    start = new DateTime(thetime.Year, thetime.Month, thetime.Day, 0, 0, 0, 0);
                    // Weeks are counted from the view's start date. For example, with a 1 January
                    // start, 10 January is 9 days in, and 9 % 7 = 2, so the week is 8 January
                    // 00:00 to 14 January 23:59.
                    TimeSpan ts = start - useStartDateTime.Date;
                    int diffdays = ts.Days % 7;
                    start = start.AddDays(-diffdays);
                    end = start.AddDays(7).AddMinutes(-1);
                    break;
                case TimeLineSpan.months6:
                case TimeLineSpan.year1:
                    start = new DateTime(thetime.Year, thetime.Month, 1, 0, 0, 0, 0);
                    end = start.AddMonths(1).AddMinutes(-1);
                    break;
            }
        }



        private void bdd_Leave(object sender, System.EventArgs e)
        {
            CloseBookingDropDown();
        }

        private void BaseClick(object sender, System.EventArgs e)
        {
            CloseBookingDropDown();
        }

        /// <summary>
        /// Gives a minimum closure length for each span, mostly just under the display's
        /// granularity, such as 11:59 for day spans. Any other value gets one day.
        /// </summary>
        public TimeSpan GetMinClosurePeriod()
        {
            switch (theTimeSpan)
            {
                case TimeLineSpan.hours6:
                case TimeLineSpan.hours12:
                case TimeLineSpan.hours24:
                    return new TimeSpan(0, 0, 1, 0, 0); // 1 minute
                case TimeLineSpan.days2:
                    return new TimeSpan(0, 0, 59, 0, 0); // 59 minutes
                case TimeLineSpan.days4:
                case TimeLineSpan.days7:
                case TimeLineSpan.days14:
                case TimeLineSpan.months1:
                    return new TimeSpan(0, 11, 59, 0, 0);
                case TimeLineSpan.months2:
                case TimeLineSpan.months3:
                    return new TimeSpan(6, 23, 59, 0, 0);
                case TimeLineSpan.months6:
                case TimeLineSpan.year1:
                    return new TimeSpan(13, 23, 59, 0, 0);
            }
            return new TimeSpan(1, 0, 0, 0, 0);
        }

        private void btnToday_Click(object sender, System.EventArgs e)
        {
            // Going through the StartDateTime setter forces a re-layout snapped around now.
            StartDateTime = DateTime.Now;
        }


        private void btnCalendar_Click(object sender, System.EventArgs e)
        {
            // The calendar opens on the current start; picking a date sets StartDateTime and hides
            // the calendar again.
            monthCalendar.SelectionStart = StartDateTime;
            monthCalendar.SelectionEnd = StartDateTime;
            monthCalendar.Visible = true;
        }

        private void btnZoomOut_Click(object sender, System.EventArgs e)
        {
            int a=0;

            // A button is disabled once its limit is reached, and the opposite zoom button is
            // always enabled again.
            btnZoomOut.Enabled = ZoomOut(ref a);
            btnZoomIn.Enabled = true;
            SavePersonals();
        }

        private void btnZoomIn_Click(object sender, System.EventArgs e)
        {
            int a=0;
            btnZoomIn.Enabled = ZoomIn(ref a);
            btnZoomOut.Enabled = true;
            SavePersonals();
        }

        private void monthCalendar_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
        {
            this.StartDateTime = e.Start;
            monthCalendar.Visible = false;
        }

        private void btnSelViewName_Click(object sender, EventArgs e)
        {
            this.CloseBookingDropDown();
            bdd = new CWDropDownMenu();
            bdd.BackBmp = new Bitmap(MainForm.ApplicationFilePath + "\\dialogside.bmp");
            bdd.SideName = "View";
            bdd.Location = new Point(btnSelViewName.Left, 16);
            bdd.Context = LocationEventActionType.ViewMenu;
            bdd.ButtonClick += new CWBDDClickEventHandler(this.bdd_ButtonClick);

            // Lists every view by name; bdd_ButtonClick finds the chosen view again by that name.
            for (int a = 0; a < MainForm.DataSystem.Views.Count; a++)
                bdd.AddOption(MainForm.DataSystem.Views[a].Name, 8, true);

            OpenBookingDropDown();
        }

        private void btnSelTimeSpan_Click(object sender, EventArgs e)
        {
            this.CloseBookingDropDown();
            bdd = new CWDropDownMenu();
            bdd.BackBmp = new Bitmap(MainForm.ApplicationFilePath + "\\dialogside.bmp");
            bdd.SideName = "Time Span";
            bdd.Location = new Point(btnSelTimeSpan.Left, 16);
            bdd.Context = LocationEventActionType.TimeSpanMenu;
            bdd.ButtonClick += new CWBDDClickEventHandler(this.bdd_ButtonClick);

            // A temporary ComboBox is filled only to get the span names in order; the position of
            // each option becomes the span value.
            ComboBox cbb = new ComboBox();
            TimeLineSpanString.FillCombo(cbb);
            for (int a = 0; a < cbb.Items.Count; a++)
                bdd.AddOption(cbb.Items[a].ToString(), 15, true);

            OpenBookingDropDown();
        }

        private void btnSelActivities_Click(object sender, EventArgs e)
        {
        }
    }

}
