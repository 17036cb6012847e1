/*
 * Base tab panel whose content is drawn on a scrolling drawing panel; subclasses supply data,
 * controls and painting by overriding the empty virtual hooks. For a first use, NewView stores the
 * data before the control loads, and the Load event then calls SetControls and sets both loaded
 * flags. ReuseView swaps data on an already loaded view and refills the controls at once.
 * ReloadView refills the controls again unless an edit is in progress. A nesting counter lets
 * subclasses mark spans in which their own event handling is suspended.
 */
namespace Premises2009 {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GarleLia;

    public class TabView : GarleLia.CWTabPanelViewBase {

        private string fPanelName = "";
        public string PanelName {
            get {
                return this.fPanelName;
            }
            set {
                this.fPanelName = value;
                this.Invalidate();
            }
        }

        public event ShowInfoEventHandler ShowInfo;
        public event CWTabDropTreeDataActionHandler ActionRequested;

        /// <summary>
        /// Changed only by SetReadOnly, which keeps it equal to the protected ReadOnly field.
        /// </summary>
        private bool fIsReadOnly;
        public bool IsReadOnly {
            get {
                return fIsReadOnly;
            }
        }

        //Form Load and Data Access Flags
        protected bool FormLoaded;
        protected bool DataLoaded = false;

        //Set when the form is in the middle of 'Booking In'
        protected bool BeingEdited;

        protected bool ReadOnly;
        public bool ViewOnlyRights;

        /// <summary>
        /// Nesting depth of SuspendEvents calls; for example, two suspends and one resume leave 1,
        /// so events stay suspended.
        /// </summary>
        private int SuspensionCount;

        protected bool EventsSuspended {
            get {
                return (SuspensionCount > 0);
            }
        }

        protected void SuspendEvents() {
            SuspensionCount += 1;
        }

        protected void ResumeEvents() {
            // Refuses an unmatched resume, so the count never drops below zero.
            if (SuspensionCount == 0) {
                throw new Exception("No EventSuspensions on the stack.");
            } else {
                SuspensionCount -= 1;
            }
        }

        protected virtual void DoShowInfo(CWTabDropTreeData data) {
            if (ShowInfo != null)
                ShowInfo(this, new ShowInfoEventArgs(data));
        }

        /// <summary>
        /// Always raises ActionRequested with the ItemSelected action type, whatever the item.
        /// </summary>
        protected void RequestAction(object Item, object Data) {

            if (ActionRequested != null) {
                ActionRequested(this, new CWTabDropTreeDataActionEventArgs(Item, CWTabDropTreeDataActionType.ItemSelected, Data));
            }

        }


        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data) {
            return base.DoPassAction(Item, Action, Data);
        }

        public void Tick() {

            DoTick();

        }

        protected virtual void DoTick() {
        }


        public TabView() {

            InitializeComponent();
            // InitializeComponent has just set Name to "TabView", so that becomes the panel name.
            fPanelName = this.Name;

        }

        public TabView(string PanelName) {

            InitializeComponent();
            this.fPanelName = PanelName;
            this.Invalidate();

        }

        /// <summary>
        /// Repainting the control invalidates the drawing panel, whose PaintPage event calls
        /// DoPaint.
        /// </summary>
        private void TabPanel_Paint(object sender, PaintEventArgs e) {
            pnlDrawing.Invalidate();
        }

        protected virtual void DoPaint(Rectangle ClipRectangle, Graphics g) {

        }

        private void TabPanel_Resize(object sender, EventArgs e) {
            // Fits the page to the panel's current size, which SetPageSize then widens to at least
            // the client area.
            SetPageSize(this.pnlDrawing.Size.Width, pnlDrawing.Size.Height);
            this.Refresh();
        }

        /// <summary>
        /// Example: with a 400x300 client area, a request for 200x500 gives a 400x500 page.
        /// </summary>
        protected void SetPageSize(int PageWidth, int PageHeight) {

            //Make sure the page is never smaller than the current window size
            if (PageWidth < this.ClientRectangle.Width) {
                PageWidth = ClientRectangle.Width;
            }

            if (PageHeight < ClientRectangle.Height) {
                PageHeight = this.ClientRectangle.Height;
            }

            //Set the document size for the scrollable pane
            this.pnlDrawing.Size = new Size(PageWidth, PageHeight);

        }

        private void pnlDrawing_PaintPage(object sender, PaintEventArgs e) {
            DoPaint(e.ClipRectangle, e.Graphics);
        }

        public void NewView(PremisesData data) {

            // Must come before the Load event; SetControls runs later, in TabView_Load.
            if (this.FormLoaded) {
                throw new Exception("Form has already been loaded.");
            }
            SetDataObject(data);
            DataLoaded = false;

        }

        public void ReuseView(PremisesData data) {

            if (!this.FormLoaded) {
                throw new Exception("Form has not been loaded.");
            }
            SetDataObject(data);
            // DataLoaded stays false while SetControls refills the controls and becomes true
            // afterwards.
            DataLoaded = false;
            SetControls();
            DataLoaded = true;

        }

        public void ReloadView() {

            // BeingEdited is set through MarkForEditing, so a reload never overwrites controls
            // during an edit.
            if (BeingEdited) {
                return;
            }

            // FormLoaded is false only while SetControls runs.
            FormLoaded = false;
            SetControls();
            FormLoaded = true;

        }

        protected virtual void SetDataObject(PremisesData data) {

        }

        protected virtual void SetControls() {

        }

        protected virtual void SaveDataObject(string ActionData) {

        }

        protected virtual void CreateDataObject() {

        }

        protected virtual void SetControlsToReadOnly() {

        }

        protected virtual void SetControlsToReadWrite() {

        }

        private void TabView_Load(object sender, EventArgs e) {
            // Controls are filled before either flag is set, so SetControls always sees both flags
            // as they were before loading.
            SetControls();
            DataLoaded = true;
            FormLoaded = true;
        }

        protected void MarkForEditing(bool Editing) {
            this.BeingEdited = Editing;
        }

        protected void SetReadOnly(bool ReadOnly) {
            // View-only rights override the argument and always give read-only.
            if (ViewOnlyRights) {
                ReadOnly = true;
            }
            if (ReadOnly) {
                SetControlsToReadOnly();
            } else {
                SetControlsToReadWrite();
            }
            this.ReadOnly = ReadOnly;
            this.fIsReadOnly = ReadOnly;
        }

        /// <summary>
        /// Shows one of the HTML engine's dialogs (print, preview, page set-up) for the document in the view; where
        /// there is no such engine (Mono throws NotImplementedException) the system's opener shows the written file,
        /// to print from there. False when nothing can show it.
        /// </summary>
        protected bool ShowBrowserDialog(Action dialog, string file) {
            try {
                dialog();
                return true;
            } catch (NotImplementedException) {
            }
            // Any failure of the system opener leads to the message and a false result.
            try {
                MainForm.OpenDocument(file);
                return true;
            } catch (Exception) {
                MessageBox.Show("No program here can show the document. It is the file " + file, "Print", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        protected override void Dispose(bool disposing) {
            // components is only disposed if the designer created it.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
        private System.ComponentModel.IContainer components;

        private void InitializeComponent() {
            this.pnlDrawing = new GarleLia.CWScrollPanel();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.AutoScroll = true;
            this.pnlDrawing.DoubleBuffered = false;
            this.pnlDrawing.Location = new System.Drawing.Point(0, 0);
            this.pnlDrawing.Name = "pnlDrawing";
            this.pnlDrawing.PageHeight = 0;
            this.pnlDrawing.PageWidth = 0;
            this.pnlDrawing.Size = new System.Drawing.Size(150, 150);
            this.pnlDrawing.TabIndex = 0;
            this.pnlDrawing.PaintPage += new System.Windows.Forms.PaintEventHandler(this.pnlDrawing_PaintPage);
            // 
            // TabView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlDrawing);
            this.Name = "TabView";
            this.Load += new System.EventHandler(this.TabView_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TabPanel_Paint);
            this.Resize += new System.EventHandler(this.TabPanel_Resize);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Scroll panel that holds the drawn page; SetPageSize sets its size, and its PaintPage
        /// event drives DoPaint.
        /// </summary>
        protected CWScrollPanel pnlDrawing;
        #endregion
    }
}
