/*
 * Shows a vertical stack of template controls inside a scrolling panel, under a combo box of
 * options. Adding, inserting and removing keep the Templates list and the panel's children in
 * step, then call ResetControls to restack the items from the top and set the panel's page height.
 * Clicking an item selects it and raises SelectedItemChanged. LoadFromDatabase fills the combo
 * from DBConnection.options, and picking an entry sets SelectedOption and raises OptionChanged.
 * SuspendResetControls and ResumeResetControls let many adds share one layout pass.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace GarleLia
{
	public class CWTabTemplateList : CWTabBase
	{
		public CWTabTemplateList()
			{
			InitializeComponent();
			}

		CWTabDropTreeOption selOption=null;
		public CWTabDropTreeOption SelectedOption{get{return selOption;}}

		CWTemplateControl selControl=null;
		public CWTemplateControl SelectedControl
			{
			get 
				{
				return selControl;
				}
			// Clears the Selected flag on the previous control before marking the new one, so at
			// most one item shows as selected; null deselects all.
			set 
				{
				if (selControl!=null)
					{
					selControl.Selected=false;
					}
				selControl=value;
				if (selControl!=null)
					{
					selControl.Selected=true;
					}

				}
			}

		int fItemHeight=36;
		public int ItemHeight
			{
			get
				{
				return fItemHeight;
				}
			set 
				{
				fItemHeight=value;
				ResetControls();
				}
			}

		/// <summary>
		/// Transparent means unset: Add copies this colour onto a control only when it differs, and
		/// only at add time, so items already in the list keep their colour; Insert never copies
		/// it.
		/// </summary>
		Color fSelectedColor=Color.Transparent;
		public Color SelectedColor
			{
			get
				{
				return fSelectedColor;
				}
			set 
				{
				fSelectedColor=value;
				}
			}

		private CWTemplateControlCollection Templates=new CWTemplateControlCollection();

		public CWTemplateControl Insert(int Index,string TemplateFileName,DataRow row,CWTabDropTreeData data)
			{
			CWTemplateControl ctrl=new CWTemplateControl();
			ctrl.SetTemplate(TemplateFileName,row,data);
			return Insert(Index, ctrl);
			}
		public CWTemplateControl Insert(int Index, CWTemplateControl ctrl)
			{
			// Hooks the click so that pressing on the item selects it.
			ctrl.MouseDown+=new MouseEventHandler(ctrl_MouseDown);
			Templates.Insert(Index,ctrl);
			pnlDrawArea.Controls_Add(ctrl);
			ResetControls();
			return ctrl;
			}

		private void ctrl_MouseDown(object sender, MouseEventArgs e)
			{
			// Clicking the item that is already selected raises no event.
			if (this.SelectedControl==sender as CWTemplateControl){return;}
			this.SelectedControl=sender as CWTemplateControl;

			if (SelectedItemChanged!=null)
				{
				SelectedItemChanged(this,new EventArgs());
				}
			}

		bool LayoutSuspended=false;
		public void SuspendResetControls()
			{
			// While this is set, ResetControls returns at once, so ResumeResetControls must follow
			// to lay the items out.
			LayoutSuspended=true;
			}
		public void ResumeResetControls()
			{
			LayoutSuspended=false;
			ResetControls();
			}


		public int Add(string TemplateFileName,DataRow row,CWTabDropTreeData data)
			{
			CWTemplateControl ctrl=new CWTemplateControl();
			ctrl.SetTemplate(TemplateFileName,row,data);
			return Add(ctrl);
			}
		public int Add(CWTemplateControl ctrl)
			{
			ctrl.MouseDown+=new MouseEventHandler(ctrl_MouseDown);
			if (fSelectedColor!=Color.Transparent)
				{
				ctrl.SelectedColor=fSelectedColor;
				}
			Templates.Add(ctrl);
			pnlDrawArea.Controls_Add(ctrl);
			ResetControls();
			// The new item is always appended, so its index is the last one.
			return Templates.Count-1;
			}

		public void RemoveAt(int index)
			{
			// The bounds check comes before any change, so a bad index leaves both the panel and
			// the list untouched.
			if (index<0 || index>=Templates.Count){throw new ArgumentOutOfRangeException("Index value is invalid");}
			if (Templates[index]==selControl){SelectedControl=null;}
			pnlDrawArea.Controls_Remove(Templates[index]);

			Templates.RemoveAt(index);

			ResetControls();


			}

		public void Remove(CWTemplateControl ctrl)
			{
			if (ctrl==selControl){SelectedControl=null;}
			pnlDrawArea.Controls_Remove(ctrl);
			Templates.Remove(ctrl);
			ResetControls();
			}

		/// <summary>
		/// Removes every item from the panel and the list, but only invalidates; no restacking or
		/// page-size update is done here.
		/// </summary>
		public void Clear()
			{
			for (int c=0;c<Templates.Count;c++)
				{
				pnlDrawArea.Controls_Remove(Templates[c]);
				}
			SelectedControl=null;
			Templates.Clear();
			this.Invalidate();
			}
		private void ResetControls()
			{
			if (LayoutSuspended){return;}
			int tp=0;

			for (int c=0;c<Templates.Count;c++)
				{
				Templates[c].Location=new System.Drawing.Point(0,tp);
				// Each item uses the shared ItemHeight unless its RequestedHeight is 0 or more;
				// items of 36, 50 and 36 get tops 0, 36 and 86 and a page height of 122.
				int ItemHeight=this.ItemHeight;
				if (Templates[c].RequestedHeight>-1)
					{
					ItemHeight=Templates[c].RequestedHeight;
					}

				Templates[c].Size=new System.Drawing.Size(this.ClientRectangle.Width,ItemHeight);
				tp+=ItemHeight;
				}
			pnlDrawArea.SetPageSize(-1,tp);
			this.Invalidate();

			}

		public override bool LoadFromDatabase()
			{
			//Populate selection box
			IgnoreSelectionChange=true;
			// The flag keeps clearing and refilling from raising OptionChanged; setting
			// SelectedIndex to 0 afterwards does raise it, so the first option becomes
			// SelectedOption.
			cbCombo.Items.Clear();
			for (int c=0;c<DBConnection.options.Count;c++)
				{
				cbCombo.Items.Add(DBConnection.options[c]);
				}
			IgnoreSelectionChange=false;
			if (cbCombo.Items.Count>0)
				{
				cbCombo.SelectedIndex=0;
				}

			return true;
			}

		public System.Windows.Forms.ComboBox combo{get{return this.cbCombo;}}

		bool IgnoreSelectionChange=false;
		public event EventHandler OptionChanged;			//Occurs when options have changed... order, visibility
		public event EventHandler SelectedItemChanged;		//Occurs when the selected item has changed

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			if( disposing )
				{
				if( components != null )
					{
					components.Dispose();
					}
				}
			base.Dispose( disposing );
			}
		#endregion
		
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private GarleLia.CWScrollPanel pnlDrawArea;
		private System.Windows.Forms.ComboBox cbCombo;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlDrawArea = new GarleLia.CWScrollPanel();
			this.cbCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// pnlDrawArea
			// 
			this.pnlDrawArea.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.pnlDrawArea.AutoScroll = true;
			this.pnlDrawArea.BackColor = System.Drawing.Color.White;
			this.pnlDrawArea.DoubleBuffered = false;
			this.pnlDrawArea.Location = new System.Drawing.Point(0, 41);
			this.pnlDrawArea.Name = "pnlDrawArea";
			this.pnlDrawArea.PageHeight = 0;
			this.pnlDrawArea.PageWidth = 0;
			this.pnlDrawArea.Size = new System.Drawing.Size(150, 109);
			this.pnlDrawArea.TabIndex = 0;
			// 
			// cbCombo
			// 
			this.cbCombo.Anchor = ((System.Windows.Forms.AnchorStyles )(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCombo.FormattingEnabled = true;
			this.cbCombo.Location = new System.Drawing.Point(0, 20);
			this.cbCombo.Name = "cbCombo";
			this.cbCombo.Size = new System.Drawing.Size(150, 21);
			this.cbCombo.TabIndex = 1;
			this.cbCombo.SelectedIndexChanged += new System.EventHandler(this.cbCombo_SelectedIndexChanged);
			// 
			// CWTabTemplateList
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.cbCombo);
			this.Controls.Add(this.pnlDrawArea);
			this.Name = "CWTabTemplateList";
			this.ResumeLayout(false);

		}
		#endregion

		private void cbCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (IgnoreSelectionChange){return;}

			// -1 means nothing is chosen; the as cast gives null for any entry that is not a
			// CWTabDropTreeOption.
			if (cbCombo.SelectedIndex==-1)
				{
				selOption=null;
				}
			else
				{
				selOption=cbCombo.Items[cbCombo.SelectedIndex] as CWTabDropTreeOption;
				}
			if (OptionChanged!=null)
				{
				OptionChanged(this,new EventArgs());
				}
		}
	}
}
