/*
 * A user control that shows tab pages above a 36-pixel strip of tab buttons (CWTabPanelButtonSet),
 * which scrolls sideways using 17-pixel left and right arrow buttons. Pages added with AddTab fill
 * the area above the strip and live in this control's Controls collection alongside the strip and
 * arrows. Lookups, closing and action passing walk that collection and act only on
 * CWTabPanelViewBase pages, matched by MainTitle. The strip grows to fit its last button but is
 * never narrower than the gap between the arrows. Scrolling moves the strip's X so that a button
 * lines up with the left arrow's right edge. The appearance properties pass straight through to
 * the strip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GarleLia
{
	/// <summary>
	/// Summary description for CWTabPanelControl.
	/// </summary>
	public class CWTabPanelControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private Button btnScrollLeft;
		private CWTabPanelButtonSet cwTabPanelButtonSet1;
		private Button btnScrollRight;
		/// <summary>
		/// Width available between the two 17-pixel arrows, which is the control width minus 34; it
		/// is recomputed on resize.
		/// </summary>
		private int NativeButtonSetWidth;

		public Image BackImage0
		{
			get {return cwTabPanelButtonSet1.BackImage0;}
			set {cwTabPanelButtonSet1.BackImage0=value;}
		}
		public Image BackImage1
		{
			get {return cwTabPanelButtonSet1.BackImage1;}
			set {cwTabPanelButtonSet1.BackImage1=value;}
		}
		public Image BackImageSel0
		{
			get {return cwTabPanelButtonSet1.BackImageSel0;}
			set {cwTabPanelButtonSet1.BackImageSel0=value;}
		}
		public Image BackImageSel1
		{
			get {return cwTabPanelButtonSet1.BackImageSel1;}
			set {cwTabPanelButtonSet1.BackImageSel1=value;}
		}
		public Font TextFont0
		{
			get {return cwTabPanelButtonSet1.TextFont0;}
			set {cwTabPanelButtonSet1.TextFont0=value;Invalidate();}
		}
		public Font TextFont1
		{
			get {return cwTabPanelButtonSet1.TextFont1;}
			set {cwTabPanelButtonSet1.TextFont1=value;Invalidate();}
		}
		public Color TextColor0
		{
			get {return cwTabPanelButtonSet1.TextColor0;}
			set {cwTabPanelButtonSet1.TextColor0=value;Invalidate();}
		}
		public Color TextColor1
		{
			get {return cwTabPanelButtonSet1.TextColor1;}
			set {cwTabPanelButtonSet1.TextColor1=value;Invalidate();}
		}

		public CWTabPanelControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// For example, the designer width of 664 gives 630.
			NativeButtonSetWidth=this.Width-34;
		}

		public Control GetSelectedTab()
		{
			return cwTabPanelButtonSet1.GetSelectedObject();
		}

		public bool PassAction(CWTabDropTreeData Item,CWTabDropTreeDataActionType Action,object Data)
		{
			return this.DoPassAction(Item,Action,Data);
		}

		public void SetTitles()
		{
			cwTabPanelButtonSet1.SetTitles();
		}
		public void SetTitles(CWTabPanelViewBase ctrl)
		{
			cwTabPanelButtonSet1.SetTitles(ctrl,ctrl.MainTitle,ctrl.SubTitle);
		}

		/// <summary>
		/// Every page receives the action, not just the first one that accepts it; each page that
		/// accepts gets its button titles refreshed, and the result is true if any page accepted.
		/// </summary>
		protected virtual bool DoPassAction(CWTabDropTreeData Item,CWTabDropTreeDataActionType Action,object Data)
		{
			var result = false;
			for (int q=0;q<this.Controls.Count;q++)
			{
				var ctrl=this.Controls[q] as CWTabPanelViewBase;
				if (ctrl!=null)
				{
					if (ctrl.PassAction(Item,Action,Data))
					{
						result=true;
						cwTabPanelButtonSet1.SetTitles(ctrl,ctrl.MainTitle,ctrl.SubTitle);
					}
				}
			}
			return result;
		}
		public void AddTab(string MajorText, string MinorText, Control ctrl)
		{
			if (ctrl!=null)
			{
				ctrl.Location=new Point(0,0);
				// Leaves the bottom 36 pixels for the button strip; anchoring on all sides keeps
				// that gap when the control resizes.
				ctrl.Size=new Size(ClientRectangle.Width,ClientRectangle.Height-36);
				ctrl.Visible=true;
				ctrl.Anchor=(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
				this.Controls.Add(ctrl);
			}
			var ctrl2=ctrl as CWTabPanelViewBase;
			// A CWTabPanelViewBase page's own titles override the texts passed in, and the page
			// gets this control as its owner.
			if (ctrl2!=null) MajorText=ctrl2.MainTitle;
			if (ctrl2!=null) MinorText=ctrl2.SubTitle;
			if (ctrl2!=null) ctrl2.owner=this;
			cwTabPanelButtonSet1.AddTab(MajorText,MinorText,ctrl);
			// Runs after the strip has added the button, so the new last button is counted.
			AdjustButtonSetSize();
		}
		private void AdjustButtonSetSize()
		{
			var cnt=cwTabPanelButtonSet1.Controls.Count;
			if (cnt==0) return;
			var lastItem=cwTabPanelButtonSet1.Controls[cnt-1];
			// For example, a last button at X 400 with width 200 gives 600; with 630 available,
			// the strip stays at 630.
			int w=lastItem.Location.X+lastItem.Size.Width;
			if (w<this.NativeButtonSetWidth) w=this.NativeButtonSetWidth;
			cwTabPanelButtonSet1.Size=new Size(w,36);
		}
		private int FindFirstTabWhollyInView()
		{
			for (int q=0;q<cwTabPanelButtonSet1.Controls.Count;q++)
			{
				var btn=cwTabPanelButtonSet1.Controls[q];
				// Converts the button's X into this control's coordinates; 17 is the left arrow's
				// right edge, so the first button starting at or after it is fully visible on the
				// left.
				var x=btn.Location.X+cwTabPanelButtonSet1.Location.X;
				if (x>=17) return q;
			}
			return -1;
		}

		private void btnScrollLeft_Click(object sender, EventArgs e)
		{
			var i=this.FindFirstTabWhollyInView();
			// An index of 0 means the first tab is already in view, and -1 means no button starts
			// at or after X 17 (for example, an empty strip); in both cases nothing moves.
			if (i<1) return;
			var prevbtn=cwTabPanelButtonSet1.Controls[i-1];
			// For example, a previous button at X 150 gives a strip X of -133, which puts that
			// button's left edge at 17.
			var x=17-prevbtn.Location.X;
			cwTabPanelButtonSet1.Location=new Point(x,cwTabPanelButtonSet1.Location.Y);
		}

		private void btnScrollRight_Click(object sender, EventArgs e)
		{
			var i=this.FindFirstTabWhollyInView();
			// Nothing to scroll to when no button is in view or the leftmost visible one is
			// already the last.
			if (i<0 || i>=cwTabPanelButtonSet1.Controls.Count-1) return;
			var lastbtn=cwTabPanelButtonSet1.Controls[cwTabPanelButtonSet1.Controls.Count-1];
			int x=lastbtn.Location.X+lastbtn.Size.Width+cwTabPanelButtonSet1.Location.X;
			// Stops once the last button's right edge is already inside the right arrow's left
			// edge.
			if (x<=this.Width-17) return;
			Control nextBtn=cwTabPanelButtonSet1.Controls[i+1];
			// For example, a next button at X 200 gives a strip X of -183.
			int x2=17-nextBtn.Location.X;
			cwTabPanelButtonSet1.Location=new Point(x2,cwTabPanelButtonSet1.Location.Y);
		}

		private void CWTabPanelControl_Resize(object sender, EventArgs e)
		{
			// Keeps the strip at least as wide as the new gap between the arrows.
			this.NativeButtonSetWidth=this.Width-34;
			AdjustButtonSetSize();
		}

		private void cwTabPanelButtonSet1_TabClosed(object sender, CWTabClosedEventArgs e)
		{
			AdjustButtonSetSize();
		}
		public CWTabPanelViewBase FindTab(string MajorText)
		{
			for (int q=0;q<this.Controls.Count;q++)
			{
				CWTabPanelViewBase cr=Controls[q] as CWTabPanelViewBase;
				if (cr!=null)
				{
					// Case-sensitive exact match on MainTitle; returns the first match, or null if
					// there is none.
					if (cr.MainTitle==MajorText) return cr;
				}
			}
			return null;
		}

		public void SelectTab(CWTabPanelViewBase Tab)
		{
			cwTabPanelButtonSet1.SelectTab(Tab);
		}

		public void KillTab(string TabName,Object Data)
		{
			for (int q=0;q<this.Controls.Count;q++)
			{
				CWTabPanelViewBase cr=Controls[q] as CWTabPanelViewBase;
				if (cr!=null)
				{
					if (cr.MainTitle==TabName)
					{
						// A page that refuses is skipped and the search goes on, so a later page
						// with the same title may be closed instead; at most one page is removed.
						if (cr.CanKill(Data)==true)
						{
							cwTabPanelButtonSet1.KillTab(cr);
							this.Controls.Remove(cr);
							return;
						}
					}
				}
			}
		}
		public void KillTab(CWTabDropTreeData Data)
		{
			for (int q=0;q<this.Controls.Count;q++)
			{
				var cr=this.Controls[q] as CWTabPanelViewBase;
				if (cr!=null)
				{
					// Closes the first page that accepts this data; the search stops after one
					// removal.
					if (cr.CanKillSpecific(Data))
					{
						cwTabPanelButtonSet1.KillTab(cr);
						this.Controls.Remove(cr);
						return;
					}
				}
			}

		}
		public void CloseAllTabs()
		{
			// Walks backwards so that removing a page does not shift the indexes still to be
			// visited.
			for (int q=this.Controls.Count-1;q>=0;q--)
			{
				var cr=this.Controls[q] as CWTabPanelViewBase;
				if (cr!=null)
				{
					cwTabPanelButtonSet1.KillTab(cr);
					this.Controls.Remove(cr);
				}
			}
		}
		public bool TabExists(string TabName)
		{
			if (this.FindTab(TabName)!=null) return true;
			return false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.btnScrollLeft = new System.Windows.Forms.Button();
			this.cwTabPanelButtonSet1 = new GarleLia.CWTabPanelButtonSet();
			this.btnScrollRight = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnScrollLeft
			// 
			this.btnScrollLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.btnScrollLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnScrollLeft.Location = new System.Drawing.Point(0, 252);
			this.btnScrollLeft.Name = "btnScrollLeft";
			this.btnScrollLeft.Size = new System.Drawing.Size(17, 36);
			this.btnScrollLeft.TabIndex = 0;
			this.btnScrollLeft.Text = "<";
			this.btnScrollLeft.UseVisualStyleBackColor = true;
			this.btnScrollLeft.Click += new System.EventHandler(this.btnScrollLeft_Click);
			// 
			// cwTabPanelButtonSet1
			// 
			this.cwTabPanelButtonSet1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right))));
			this.cwTabPanelButtonSet1.BackColor = System.Drawing.Color.Gray;
			this.cwTabPanelButtonSet1.BackImage0 = null;
			this.cwTabPanelButtonSet1.BackImage1 = null;
			this.cwTabPanelButtonSet1.BackImageSel0 = null;
			this.cwTabPanelButtonSet1.BackImageSel1 = null;
			this.cwTabPanelButtonSet1.Location = new System.Drawing.Point(17, 252);
			this.cwTabPanelButtonSet1.MaxButtonWidth = 200;
			this.cwTabPanelButtonSet1.MinButtonWidth = 64;
			this.cwTabPanelButtonSet1.Name = "cwTabPanelButtonSet1";
			this.cwTabPanelButtonSet1.Size = new System.Drawing.Size(631, 36);
			this.cwTabPanelButtonSet1.TabIndex = 1;
			this.cwTabPanelButtonSet1.TextColor0 = System.Drawing.Color.Black;
			this.cwTabPanelButtonSet1.TextColor1 = System.Drawing.Color.Black;
			this.cwTabPanelButtonSet1.TextFont0 = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			this.cwTabPanelButtonSet1.TextFont1 = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.cwTabPanelButtonSet1.TabClosed += new GarleLia.CWTabClosedEventHandler(this.cwTabPanelButtonSet1_TabClosed);
			// 
			// btnScrollRight
			// 
			this.btnScrollRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.btnScrollRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnScrollRight.Location = new System.Drawing.Point(647, 252);
			this.btnScrollRight.Name = "btnScrollRight";
			this.btnScrollRight.Size = new System.Drawing.Size(17, 36);
			this.btnScrollRight.TabIndex = 2;
			this.btnScrollRight.Text = ">";
			this.btnScrollRight.UseVisualStyleBackColor = true;
			this.btnScrollRight.Click += new System.EventHandler(this.btnScrollRight_Click);
			// 
			// CWTabPanelControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnScrollRight);
			this.Controls.Add(this.btnScrollLeft);
			this.Controls.Add(this.cwTabPanelButtonSet1);
			this.Name = "CWTabPanelControl";
			this.Size = new System.Drawing.Size(664, 288);
			this.Resize += new System.EventHandler(this.CWTabPanelControl_Resize);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
