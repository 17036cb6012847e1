/*
 * Lays out a view spec's bookings as a grid of columns, one per day and location. A time gutter
 * runs down the left and a header strip runs along the top. DoPaint draws the headers, column
 * bodies, closures and hour lines itself. SetViewSpec picks the day count and column size from the
 * view's format, refills the view list and calls LoadDiary. LoadDiary rebuilds the column data in
 * diaryLocations and one DiaryBookingControl per booking location that has a column. FirstDate,
 * the navigation buttons and the view combo all end in LoadDiary, so columns, booking controls and
 * page size are rebuilt together. The mouse handlers share hitLocation: a press records the column
 * and time under the pointer, and a double click turns that into a new-booking request.
 */
namespace Premises2009
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using GarleLia;
    using CWSystem2;

    /// <summary>
    /// The Diary tab. It shows the bookings of the chosen days in one column per day and location
    /// of the view spec, from the view's start hour to its end hour, with the closures of each
    /// column behind them; a view spec of the time line type shows the time line instead.
    /// </summary>
    public class DiaryView : TabView
    {
        /// <summary>
        /// Height in pixels of the header strip above each column; column bodies start at this y,
        /// and the hour lines are offset by it.
        /// </summary>
        private const int HeaderHeight = 36;
        /// <summary>
        /// Width of the left gutter that holds the hour labels; the first column starts at this x.
        /// </summary>
        private const int TimeWidth = 40;

        /// <summary>
        /// Null until SetViewSpec receives a spec; LoadDiary and DoPaint return at once while it is
        /// null, and DoPassAction returns false.
        /// </summary>
        private ViewData view;
        /// <summary>
        /// The FirstDate setter keeps only the date part of this value.
        /// </summary>
        private DateTime fFirstDate = DateTime.Today;
        private ImageList fLocationImages;
        private DiaryViewType diaryType = DiaryViewType.basic_1_day;
        private ShowLocationSize locationSize = ShowLocationSize.Full;
        /// <summary>
        /// Set by LoadDiary from GetNumDays. StepDate moves by it, and DoPaint adds the date to
        /// each header when it is above one.
        /// </summary>
        private int numDays = 1;
        /// <summary>
        /// Right edge of the last column, set by LoadDiary; the hour lines are drawn out to this x.
        /// </summary>
        private int pageWidth;
        /// <summary>
        /// One DiaryLocationData per column, day by day: entry d * numLocations + l is location l
        /// on day d.
        /// </summary>
        private ArrayList diaryLocations = new ArrayList();
        /// <summary>
        /// The booking controls placed on pnlDrawing, kept so that ClearBookings can remove and
        /// dispose them and DoTick can pass the tick on.
        /// </summary>
        private ArrayList bookingControls = new ArrayList();
        /// <summary>
        /// The column under the last press on the drawing panel, or null if the press missed every
        /// column; the double-click handler reads it.
        /// </summary>
        private DiaryLocationData hitLocation;
        /// <summary>
        /// Created the first time a time line spec is shown, then kept and only shown or hidden.
        /// </summary>
        private TimeLineView timeLine;
        /// <summary>
        /// True while LoadViewList refills the combo, so the selection changes that causes do not
        /// call SetViewSpec again.
        /// </summary>
        private bool LoadingData;

        private System.ComponentModel.IContainer components;
        private Panel pnlHeader;
        private Button btnPrevious;
        private Button btnToday;
        private Button btnNext;
        private Label lblDate;
        private ComboBox cbView;
        private BookingContextMenu bookingContextMenu1;

        #region Constructors

        public DiaryView(CWTabDropTreeDataActionHandler handler)
        {
            // Must run before the menu's event is hooked, because it creates bookingContextMenu1.
            InitializeComponent();
            MainTitle = "Diary";
            // the booking menu's commands go straight to the handler
            bookingContextMenu1.Action += handler;
        }
        #endregion

        #region Public Methods

        public DateTime FirstDate
        {
            get { return fFirstDate; }
            set
            {
                // Every assignment rebuilds the whole diary.
                fFirstDate = value.Date;
                LoadDiary();
            }
        }

        public ImageList LocationImages
        {
            get { return fLocationImages; }
            set
            {
                // Only repaints; the images are read during DoPaint.
                fLocationImages = value;
                pnlDrawing.Invalidate();
            }
        }

        public void SetViewSpec(ViewData viewData)
        {
            view = viewData;
            // A null spec is stored and nothing is rebuilt.
            if (view == null) return;

            // Only specs with a positive ID are written to the registry as the last view.
            if (view.ID > 0)
                CWRegistry.SetRegValue("LastViewID", view.ID.ToString());
            // Fills view.LocationsInView, which LoadDiary's column loop and booking lookup depend
            // on.
            view.SetLocationsInView();

            // 2-day specs get two days. 7-day and 1-month specs share the 7-day type, and
            // GetNumDays then widens a month spec to a whole month. Every other format, time line
            // included, falls back to one day.
            switch (view.ViewType)
            {
                case ViewFormatType.Diary2Day:
                    diaryType = DiaryViewType.basic_2_days;
                    break;
                case ViewFormatType.Diary7Day:
                case ViewFormatType.Diary1Month:
                    diaryType = DiaryViewType.basic_7_days;
                    break;
                default:
                    diaryType = DiaryViewType.basic_1_day;
                    break;
            }
            // Column size shrinks as the day count grows: Full for one day, Normal for two, Mini
            // for the rest.
            switch (diaryType)
            {
                case DiaryViewType.basic_1_day:
                    locationSize = ShowLocationSize.Full;
                    break;
                case DiaryViewType.basic_2_days:
                    locationSize = ShowLocationSize.Normal;
                    break;
                default:
                    locationSize = ShowLocationSize.Mini;
                    break;
            }

            // The list is refilled before the reload so the combo shows the new spec.
            LoadViewList();
            LoadDiary();
        }
        #endregion

        #region Private Methods

        private void LoadViewList()
        {
            LoadingData = true;
            cbView.Items.Clear();
            // Index i in the combo matches index i in DataSystem.Views, and
            // cbView_SelectedIndexChanged relies on this.
            for (int i = 0; i < MainForm.DataSystem.Views.Count; i++)
                cbView.Items.Add(MainForm.DataSystem.Views[i].Name);
            // IndexOf gives -1 for a spec that is not in the list, which leaves the combo with no
            // selection.
            cbView.SelectedIndex = MainForm.DataSystem.Views.IndexOf(view);
            LoadingData = false;
        }

        private int GetNumDays()
        {
            // For a month spec the count is the length of the starting month: 31 from the 10th of
            // January. From the 31st of January, AddMonths clamps to the end of February, so the
            // count is 28 or 29.
            if (view.ViewType == ViewFormatType.Diary1Month)
                return (fFirstDate.AddMonths(1) - fFirstDate).Days;
            switch (diaryType)
            {
                case DiaryViewType.basic_2_days:
                    return 2;
                case DiaryViewType.basic_7_days:
                    return 7;
            }
            return 1;
        }

        private int GetColumnWidth()
        {
            // Pixel width per column: 200, 150, or 100 for Mini.
            switch (locationSize)
            {
                case ShowLocationSize.Full:
                    return 200;
                case ShowLocationSize.Normal:
                    return 150;
            }
            return 100;
        }

        private int GetHourHeight()
        {
            // Pixels per hour. The column height, GetY, the hour lines and the press-to-time
            // conversion all use this value, so they stay in step.
            switch (locationSize)
            {
                case ShowLocationSize.Full:
                    return 48;
                case ShowLocationSize.Normal:
                    return 40;
            }
            return 32;
        }

        /// <summary>
        /// Rebuilds the columns, their closures and the booking controls for the chosen days.
        /// </summary>
        private void LoadDiary()
        {
            if (view == null) return;

            // The tab's subtitle shows only the first date, whatever the day count.
            SubTitle = fFirstDate.ToString("dd MMM yyyy");
            if (owner != null) owner.SetTitles(this);

            // Old controls and columns go first. hitLocation is cleared so a double click cannot
            // point at a column that no longer exists.
            ClearBookings();
            diaryLocations.Clear();
            hitLocation = null;

            // A time line spec hides the drawing panel and hands the start date to TimeLineView;
            // only the titles are set before returning.
            bool showTimeLine = (view.ViewType == ViewFormatType.TimeLine);
            ShowTimeLine(showTimeLine);
            numDays = GetNumDays();
            // A range ends at FirstDate plus numDays - 1, so a 7-day label runs from the first day
            // to the sixth day after it.
            if (numDays == 1 || showTimeLine)
                lblDate.Text = fFirstDate.ToString("dddd dd MMMM yyyy");
            else
                lblDate.Text = fFirstDate.ToString("dd MMM yyyy") + " - " + fFirstDate.AddDays(numDays - 1).ToString("dd MMM yyyy");
            if (showTimeLine) return;

            int numLocations = view.LocationsInView.Count;
            int columnWidth = GetColumnWidth();
            // Column height in pixels: with StartHour 8, EndHour 18 and Normal size this is 10 *
            // 40 = 400.
            int height = (view.EndHour - view.StartHour) * GetHourHeight();

            // All locations of one day are added before the next day, which gives the index d *
            // numLocations + l used below.
            for (int d = 0; d < numDays; d++)
            {
                DateTime day = fFirstDate.AddDays(d);
                for (int l = 0; l < numLocations; l++)
                {
                    DiaryLocationData dl = new DiaryLocationData(view.LocationsInView[l], view);
                    // Each column covers its whole day, from midnight to one second before the
                    // next midnight.
                    dl.SetDates(day, day.AddDays(1).AddSeconds(-1));
                    // Column k = d * numLocations + l starts at TimeWidth + k * columnWidth. With
                    // 3 locations at width 150, day 1 location 2 starts at 40 + 5 * 150 = 790.
                    // Taking 2 off the width leaves a gap between columns.
                    dl.diaryRect = new Rectangle(TimeWidth + (d * numLocations + l) * columnWidth, HeaderHeight, columnWidth - 2, height);
                    diaryLocations.Add(dl);
                }

                // Bookings are loaded one day at a time. A booking gets one control for each of
                // its locations in the view; for its other locations IndexOf returns -1 and they
                // are skipped.
                BookingDataCollection bookings = new BookingDataCollection();
                bookings.LoadOneDay(day, null);
                for (int b = 0; b < bookings.Count; b++)
                {
                    for (int li = 0; li < bookings[b].Locations.Count; li++)
                    {
                        int l = view.LocationsInView.IndexOf(bookings[b].Locations[li]);
                        if (l < 0) continue;
                        // li is the location's index within the booking, not the column index.
                        AddBooking(bookings[b], li, (DiaryLocationData)diaryLocations[d * numLocations + l]);
                    }
                }
            }

            // The page covers the gutter, every column and the header, plus one pixel so the
            // bottom edge that DrawRectangle draws at diaryRect.Bottom lies inside the page.
            pageWidth = TimeWidth + numDays * numLocations * columnWidth;
            pnlDrawing.SetPageSize(pageWidth, HeaderHeight + height + 1);
            pnlDrawing.Invalidate();
        }

        private void AddBooking(BookingData booking, int LocationIndex, DiaryLocationData dl)
        {
            DiaryBookingControl bc = new DiaryBookingControl(booking, LocationIndex);
            // Places the control vertically in the column by the view's hour range.
            bc.SetLocation(view.StartHour, view.EndHour, dl.diaryRect);
            bc.ContextMenuStrip = bookingContextMenu1;
            bc.BookingSelected += new EventHandler(this.Booking_Selected);
            bc.MouseDown += new MouseEventHandler(this.Booking_MouseDown);
            bc.MouseClick += new MouseEventHandler(this.Booking_MouseClick);
            pnlDrawing.Controls_Add(bc);
            bookingControls.Add(bc);
        }

        private void ClearBookings()
        {
            // The menu's booking is dropped before the controls it came from are disposed.
            bookingContextMenu1.Booking = null;
            for (int i = 0; i < bookingControls.Count; i++)
            {
                DiaryBookingControl bc = (DiaryBookingControl)bookingControls[i];
                pnlDrawing.Controls_Remove(bc);
                bc.Dispose();
            }
            bookingControls.Clear();
        }

        private void ShowTimeLine(bool show)
        {
            if (show && timeLine == null)
            {
                timeLine = new TimeLineView();
                timeLine.Dock = DockStyle.Fill;
                Controls.Add(timeLine);
                // Child index 0 puts the time line at the front of the z-order.
                Controls.SetChildIndex(timeLine, 0);
                timeLine.Initialise();
            }
            if (timeLine != null)
            {
                timeLine.Visible = show;
                if (show)
                {
                    timeLine.SetView(view, true);
                    timeLine.StartDateTime = fFirstDate;
                }
            }
            // The drawing panel and the time line are shown in turn, never both.
            pnlDrawing.Visible = !show;
        }

        private int GetY(DiaryLocationData dl, TimeSpan time)
        {
            // Converts a time of day to a y inside the column. With StartHour 8, hour height 48
            // and top 36, 09:30 gives 36 + 1.5 * 48 = 108. Times before StartHour pin to the top
            // and times after EndHour pin to the bottom.
            int y = dl.diaryRect.Top + (int)((time.TotalHours - view.StartHour) * GetHourHeight());
            if (y < dl.diaryRect.Top) y = dl.diaryRect.Top;
            if (y > dl.diaryRect.Bottom) y = dl.diaryRect.Bottom;
            return y;
        }

        private DateTime StepDate(int direction)
        {
            // Month specs move by a calendar month; other specs move by the shown day count, so
            // Next on a 7-day view advances a week.
            if (view != null && view.ViewType == ViewFormatType.Diary1Month)
                return fFirstDate.AddMonths(direction);
            return fFirstDate.AddDays(direction * numDays);
        }
        #endregion

        #region Overrides

        protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
        {
            // Nothing is painted while the time line is showing.
            if (view == null || !pnlDrawing.Visible) return;

            Font font = new Font("Arial", 8);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;

            for (int i = 0; i < diaryLocations.Count; i++)
            {
                DiaryLocationData dl = (DiaryLocationData)diaryLocations[i];

                // header: date, location name and icon
                Rectangle header = new Rectangle(dl.diaryRect.Left, 0, dl.diaryRect.Width, HeaderHeight - 2);
                g.FillRectangle(new SolidBrush(dl.colorA0), header);
                // Location icons come after the system images in the image list, so the index is
                // offset by the system image count; an index past the end draws no icon.
                int imageIndex = MainForm.SystemImages.Images.Count + dl.Location.ImageID;
                if (fLocationImages != null && imageIndex < fLocationImages.Images.Count)
                    fLocationImages.Draw(g, header.Left + 2, header.Top + 2, imageIndex);
                string text = dl.Location.Name;
                // Multi-day views put the date above the name so that columns for the same
                // location on different days can be told apart.
                if (numDays > 1)
                    text = dl.DiaryDate.ToString("ddd dd MMM") + "\n" + text;
                g.DrawString(text, font, Brushes.Black, header, format);

                // body and closures
                g.FillRectangle(new SolidBrush(dl.colorA1), dl.diaryRect);
                for (int c = 0; c < dl.closures.Count; c++)
                {
                    LocationClosureData closure = dl.closures[c];
                    Rectangle r = dl.diaryRect;
                    // All-day closures fill the whole body. Others are cut to their start and end
                    // times through GetY, so a closure reaching past the view's hours is clipped
                    // to the body.
                    if (!closure.AllDay)
                    {
                        int top = GetY(dl, closure.StartDate.TimeOfDay);
                        r = new Rectangle(r.Left, top, r.Width, GetY(dl, closure.EndDate.TimeOfDay) - top);
                    }
                    // SetColorBaseB and ResetColors bracket the drawing of each closure.
                    dl.SetColorBaseB(closure.ToColor());
                    g.FillRectangle(new SolidBrush(dl.colorB1), r);
                    g.DrawRectangle(new Pen(dl.colorB0), r);
                    g.DrawString(closure.Name, font, Brushes.Black, r, format);
                    dl.ResetColors();
                }
                g.DrawRectangle(new Pen(dl.colorA0), dl.diaryRect);
            }

            // hour lines
            for (int h = view.StartHour; h <= view.EndHour; h++)
            {
                // EndHour is included, so the last line falls on the bottom edge of the bodies;
                // labels are drawn in the gutter at x 2.
                int y = HeaderHeight + (h - view.StartHour) * GetHourHeight();
                g.DrawLine(Pens.LightGray, TimeWidth, y, pageWidth, y);
                g.DrawString(h.ToString("00") + ":00", font, Brushes.Black, 2, y);
            }
        }

        protected override void DoTick()
        {
            // Passes the tab's tick on to each booking control.
            for (int i = 0; i < bookingControls.Count; i++)
                ((DiaryBookingControl)bookingControls[i]).DoTick();
        }

        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if (view == null) return false;

            // A changed location or view spec reruns SetViewSpec with the current spec, which
            // refreshes LocationsInView and the view list.
            if (Item is LocationData || Item is ViewData)
            {
                SetViewSpec(view);
                return true;
            }
            if (Item is BookingData || Item is LocationClosureData)
            {
                // A changed booking or closure only reloads the days.
                LoadDiary();
                return true;
            }
            return false;
        }
        #endregion

        #region Event Handlers

        private void Booking_Selected(object sender, EventArgs e)
        {
            // Drops focus from every other booking control so that only the sender stays selected.
            for (int i = 0; i < bookingControls.Count; i++)
            {
                if (bookingControls[i] != sender)
                    ((DiaryBookingControl)bookingControls[i]).DropFocus();
            }
            DoShowInfo(((DiaryBookingControl)sender).booking);
        }

        private void Booking_MouseDown(object sender, MouseEventArgs e)
        {
            // A right press records which booking the shared context menu acts on.
            if (e.Button == MouseButtons.Right)
                bookingContextMenu1.Booking = ((DiaryBookingControl)sender).booking;
        }

        private void Booking_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click requests the booking's edit action.
            if (e.Button == MouseButtons.Left)
                RequestAction(((DiaryBookingControl)sender).booking, "data.booking.edit");
        }

        private void pnlDrawing_MouseDown(object sender, MouseEventArgs e)
        {
            hitLocation = null;
            // The loop does not stop at a hit, but columns are spaced a full column width apart
            // and are 2 pixels narrower than that, so at most one column matches.
            for (int i = 0; i < diaryLocations.Count; i++)
            {
                DiaryLocationData dl = (DiaryLocationData)diaryLocations[i];
                if (dl.diaryRect.Contains(e.X, e.Y))
                {
                    // With StartHour 8, hour height 48 and body top 36, a press at y 132 gives (96
                    // * 60) / 48 = 120 minutes, which is 10:00.
                    dl.hitTime = new TimeSpan(view.StartHour, 0, 0).Add(TimeSpan.FromMinutes((e.Y - dl.diaryRect.Top) * 60 / GetHourHeight()));
                    hitLocation = dl;
                    // The column's selected closure, if there is one, is shown instead of its
                    // location.
                    if (dl.SelectedClosure != null)
                        DoShowInfo(dl.SelectedClosure);
                    else
                        DoShowInfo(dl.Location);
                }
            }
        }

        private void pnlDrawing_DoubleClick(object sender, EventArgs e)
        {
            // A press outside every column leaves hitLocation null, so the double click does
            // nothing.
            if (hitLocation == null) return;

            // a new booking of an hour at the location and hour clicked
            BookingClickData click = new BookingClickData();
            click.location = hitLocation.Location;
            // Only the whole hour of the press is used, so a press at 10:45 requests 10:00 to
            // 11:00.
            click.bookingStart = hitLocation.DiaryDate.AddHours(hitLocation.hitTime.Hours);
            click.bookingEnd = click.bookingStart.AddHours(1);
            RequestAction(click, "data.booking.new");
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            FirstDate = StepDate(-1);
        }

        private void btnToday_Click(object sender, EventArgs e)
        {
            FirstDate = DateTime.Today;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            FirstDate = StepDate(1);
        }

        private void cbView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while LoadViewList refills the combo and when nothing is selected.
            if (LoadingData || cbView.SelectedIndex == -1) return;
            SetViewSpec(MainForm.DataSystem.Views[cbView.SelectedIndex]);
        }
        #endregion

        #region Component Designer generated code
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
        /// pnlDrawing is not created here; it is inherited from TabView, and this method only sets
        /// it up and wires its mouse handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnToday = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.lblDate = new System.Windows.Forms.Label();
            this.cbView = new System.Windows.Forms.ComboBox();
            this.bookingContextMenu1 = new Premises2009.BookingContextMenu();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDrawing.DoubleBuffered = true;
            this.pnlDrawing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlDrawing_MouseDown);
            this.pnlDrawing.DoubleClick += new System.EventHandler(this.pnlDrawing_DoubleClick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.btnPrevious);
            this.pnlHeader.Controls.Add(this.btnToday);
            this.pnlHeader.Controls.Add(this.btnNext);
            this.pnlHeader.Controls.Add(this.lblDate);
            this.pnlHeader.Controls.Add(this.cbView);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(792, 30);
            this.pnlHeader.TabIndex = 1;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new System.Drawing.Point(4, 4);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(26, 23);
            this.btnPrevious.TabIndex = 0;
            this.btnPrevious.Text = "<";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnToday
            // 
            this.btnToday.Location = new System.Drawing.Point(34, 4);
            this.btnToday.Name = "btnToday";
            this.btnToday.Size = new System.Drawing.Size(50, 23);
            this.btnToday.TabIndex = 1;
            this.btnToday.Text = "Today";
            this.btnToday.UseVisualStyleBackColor = true;
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(88, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(26, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = ">";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblDate
            // 
            this.lblDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate.Location = new System.Drawing.Point(120, 4);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(440, 23);
            this.lblDate.TabIndex = 3;
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbView
            // 
            this.cbView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbView.Location = new System.Drawing.Point(604, 5);
            this.cbView.Name = "cbView";
            this.cbView.Size = new System.Drawing.Size(184, 21);
            this.cbView.TabIndex = 4;
            this.cbView.SelectedIndexChanged += new System.EventHandler(this.cbView_SelectedIndexChanged);
            // 
            // bookingContextMenu1
            // 
            this.bookingContextMenu1.Name = "contextMenuStrip1";
            this.bookingContextMenu1.Size = new System.Drawing.Size(167, 192);
            // 
            // DiaryView
            // 
            this.Controls.Add(this.pnlHeader);
            this.Name = "DiaryView";
            this.Size = new System.Drawing.Size(792, 568);
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
