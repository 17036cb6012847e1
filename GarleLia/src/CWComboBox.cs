/*
 * Implements a combo-box-like text entry from a text box and two buttons, opening its lists as a
 * ListBox plus a 20-pixel titled side strip added to the hosting form's own controls. Typing runs
 * tbText_TextChanged, which filters Items and opens, refreshes or closes a predictive list, while
 * the buttons and arrow keys open the full item list or the saved history. Choosing from a list
 * copies the text back under the IgnoreTextChange guard and raises SelectedIndexChanged. History
 * lives in registry values keyed HistoryCode plus an index, saved at the moment HistorySaveMode
 * picks. KillControl resets the shared popup fields lbList, pbSide and PredictDropDown.
 */
namespace GarleLia
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections.Specialized;
	using CWSystem2;

	public class CWComboBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.TextBox tbText;
		private System.Windows.Forms.Button btnDropDown;
		private System.Windows.Forms.Button btnHistory;
		private System.ComponentModel.IContainer components;
		private bool fShowDropDown = true;
		private bool fShowHistory = true;
		private CWComboBoxSource fAutoFillSource;
		private CWComboBoxAutoFillType fAutoFillType = CWComboBoxAutoFillType.Basic;
		private bool fDropDownList = false;
		private string fDropDownTitle = "Options";
		private Color fDropDownColor0 = Color.Blue;
		private Color fDropDownColor1 = Color.Black;
		private string fHistoryTitle = "History";
		private Color fHistoryColor0 = Color.Blue;
		private Color fHistoryColor1 = Color.Black;
		private string fHistoryCode = "";
		private int fHistoryNumItems = 10;
		private CWComboBoxSaveHistory fHistorySaveMode = CWComboBoxSaveHistory.onLeave;
		private string fPredictTitle = "Matches";
		private  Color fPredictColor0 = Color.Blue;
		private Color fPredictColor1 = Color.Black;
		private int fDropDownHeight = 100;
		private bool fDropDownAutosize = false;
		private CWComboBoxAlignment fDropDownAlignment = CWComboBoxAlignment.Left;
		private ComboBoxStyle fDropDownStyle = ComboBoxStyle.DropDown;
		/// <summary>
		/// Set around programmatic writes to tbText.Text so tbText_TextChanged returns at once
		/// instead of filtering Items and reopening a predictive list over a value just chosen.
		/// </summary>
		private bool IgnoreTextChange = false;
		private StringCollection fItems = new StringCollection();
		public CWComboBox()
		{
			InitializeComponent();
		}

		[DefaultValue(true)]
		[Description("Defines whether drop-down button in shown.")]
		public bool ShowDropDown
		{
			get
			{
				return fShowDropDown;
			}
			set
			{
				fShowDropDown = value;
				// Re-lays out the buttons so the text box gains or loses the button's 21 pixels.
				SetPositions();
			}
		}

		public bool ShowHistory
		{
			get
			{
				return fShowHistory;
			}
			set
			{
				fShowHistory = value;
				SetPositions();
			}
		}
		public CWComboBoxSource AutoFillSource
		{
			get
			{
				return fAutoFillSource;
			}
			set
			{
				fAutoFillSource = value;
			}
		}
		public  CWComboBoxAutoFillType AutoFillType
		{
			get
			{
				return fAutoFillType;
			}
			set
			{
				fAutoFillType = value;
			}
		}
		public bool DropDownList
		{
			get
			{
				return fDropDownList;
			}
			set
			{
				fDropDownList = value;
			}
		}
		public string DropDownTitle
		{
			get
			{
				return fDropDownTitle;
			}
			set
			{
				fDropDownTitle = value;
				// The side-strip bitmaps bake in titles and colours, so any change to one of them
				// rebuilds all three strips.
				CreateBitmaps();
			}
		}
		public Color DropDownColor0
		{
			get
			{
				return fDropDownColor0;
			}
			set
			{
				fDropDownColor0 = value;
				CreateBitmaps();
			}
		}
		public Color DropDownColor1
		{
			get
			{
				return fDropDownColor1;
			}
			set
			{
				fDropDownColor1 = value;
				CreateBitmaps();
			}
		}
		public string HistoryTitle
		{
			get
			{
				return fHistoryTitle;
			}
			set
			{
				fHistoryTitle = value;
				CreateBitmaps();
			}
		}
		public Color HistoryColor0
		{
			get
			{
				return fHistoryColor0;
			}
			set
			{
				fHistoryColor0 = value;
				CreateBitmaps();
			}
		}
		public Color HistoryColor1
		{
			get
			{
				return fHistoryColor1;
			}
			set
			{
				fHistoryColor1 = value;
				CreateBitmaps();
			}
		}

		public string HistoryCode
		{
			get
			{
				return fHistoryCode;
			}
			set
			{
				fHistoryCode = value;
				GetHistory();
			}
		}
		public int HistoryNumItems
		{
			get
			{
				return fHistoryNumItems;
			}
			set
			{
				fHistoryNumItems = value;
				GetHistory();
			}
		}
		public CWComboBoxSaveHistory HistorySaveMode
		{
			get
			{
				return fHistorySaveMode;
			}
			set
			{
				fHistorySaveMode = value;
			}
		}
		public string PredictTitle
		{
			get
			{
				return fPredictTitle;
			}
			set
			{
				fPredictTitle = value;
				CreateBitmaps();
			}
		}
		public Color PredictColor0
		{
			get
			{
				return fPredictColor0;
			}
			set
			{
				fPredictColor0 = value;
				CreateBitmaps();
			}
		}
		public Color PredictColor1
		{
			get
			{
				return fPredictColor1;
			}
			set
			{
				fPredictColor1 = value;
				CreateBitmaps();
			}
		}
		public int DropDownHeight
		{
			get
			{
				return fDropDownHeight;
			}
			set
			{
				fDropDownHeight = value;
				// This value is both the strip bitmap height and the popup height DoShowDropDown
				// starts from.
				CreateBitmaps();
			}
		}
		public bool DropDownAutosize
		{
			get
			{
				return fDropDownAutosize;
			}
			set
			{
				fDropDownAutosize = value;
			}
		}
		public CWComboBoxAlignment DropDownAlignment
		{
			get
			{
				return fDropDownAlignment;
			}
			set
			{
				fDropDownAlignment = value;
			}
		}
		public ComboBoxStyle DropDownStyle
		{
			get
			{
				return fDropDownStyle;
			}
			set
			{
				// No other Dropdown Style values are supported
				if (value == ComboBoxStyle.Simple) 
				{
					return;
				}

				// If switching to DropDownList, clear any entered text
				if (value == ComboBoxStyle.DropDownList)
				{
					tbText.Text = "";
				}

				// Set the control style
				fDropDownStyle = value;
			}
		}
		public int SelectedIndex
		{
			get
			{
				// Linear, case-sensitive search for the first item equal to the text; text
				// differing only in case gives -1.
				for (int i = 0; i < this.Items.Count; i++)
				{
					if (tbText.Text == this.Items[i])
					{
						return i;
					}
				}
				return -1;
			}
			set
			{
				// -1 clears the text without the guard, so TextChanged runs its empty-text path
				// and closes any predictive list; no SelectedIndexChanged is raised.
				if (value == -1)
				{
					tbText.Text = "";
					return;
				}
				if (value < 0  ||  value >= Items.Count)
				{
					throw new ArgumentOutOfRangeException();
				}
				// The guard keeps the assignment from opening a predictive list; the event is
				// raised afterwards even if the index did not change.
				IgnoreTextChange = true;
				tbText.Text = Items[value];
				IgnoreTextChange = false;
				OnSelectedIndexChanged();
			}
		}
		public event System.EventHandler SelectedIndexChanged;
		[Browsable(true)]
		public override string Text
		{
			get
			{
				return tbText.Text;
			}
			set
			{
				// Written without the guard, so setting Text can open a predictive list when it
				// matches items.
				tbText.Text = value;
			}
		}
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", 
		typeof(System.Drawing.Design.UITypeEditor))]
		public StringCollection Items
		{
			// All matching and the DropDown list read this collection, so replacing it takes
			// effect on the next keystroke or list opening.
			get{return fItems;}
			set{fItems = value;}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Saves history only in onDestroy mode; the other modes save from a list choice or
				// the leave timer.
				if (fHistorySaveMode == CWComboBoxSaveHistory.onDestroy) SaveHistory();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out a 183-pixel text box with two 21-pixel buttons to its right and a 500 ms timer
		/// that closes the popup after focus leaves; SetPositions later recomputes positions from
		/// the width.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CWComboBox));
			this.tbText = new System.Windows.Forms.TextBox();
			this.btnDropDown = new System.Windows.Forms.Button();
			this.btnHistory = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// tbText
			// 
			this.tbText.Location = new System.Drawing.Point(0, 0);
			this.tbText.Name = "tbText";
			this.tbText.Size = new System.Drawing.Size(183, 20);
			this.tbText.TabIndex = 3;
			this.tbText.Text = "ABC";
			this.tbText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbText_KeyDown);
			this.tbText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbText_KeyPress);
			this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
			// 
			// btnDropDown
			// 
			this.btnDropDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDropDown.Image")));
			this.btnDropDown.Location = new System.Drawing.Point(184, 0);
			this.btnDropDown.Name = "btnDropDown";
			this.btnDropDown.Size = new System.Drawing.Size(21, 21);
			this.btnDropDown.TabIndex = 1;
			this.btnDropDown.TabStop = false;
			this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
			// 
			// btnHistory
			// 
			this.btnHistory.Image = ((System.Drawing.Image)(resources.GetObject("btnHistory.Image")));
			this.btnHistory.Location = new System.Drawing.Point(205, 0);
			this.btnHistory.Name = "btnHistory";
			this.btnHistory.Size = new System.Drawing.Size(21, 21);
			this.btnHistory.TabIndex = 2;
			this.btnHistory.TabStop = false;
			this.btnHistory.Click += new System.EventHandler(this.btnHistory_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// CWComboBox
			// 
			this.Controls.Add(this.btnHistory);
			this.Controls.Add(this.btnDropDown);
			this.Controls.Add(this.tbText);
			this.Name = "CWComboBox";
			this.Size = new System.Drawing.Size(226, 21);
			this.Resize += new System.EventHandler(this.CWComboBox_Resize);
			this.Load += new System.EventHandler(this.CWComboBox_Load);
			this.SizeChanged += new System.EventHandler(this.CWComboBox_SizeChanged);
			this.Enter += new System.EventHandler(this.CWComboBox_Enter);
			this.Leave += new System.EventHandler(this.CWComboBox_Leave);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Each strip is 20 pixels wide and fDropDownHeight tall, built from that list's two
		/// colours and title in white bold 9-point Arial, centred.
		/// </summary>
		private void CreateBitmaps()
		{
			System.Drawing.Font fnt = new Font("Arial", 9, FontStyle.Bold);
			bmpDropSide = CWGraphics.MakeSideBitmap2(20, fDropDownHeight, fDropDownColor0, fDropDownColor1, 
				fnt, Color.White, fDropDownTitle, StringAlignment.Center);
			bmpHistorySide = CWGraphics.MakeSideBitmap2(20, fDropDownHeight, fHistoryColor0, fHistoryColor1, 
				fnt, Color.White, fHistoryTitle, StringAlignment.Center);
			bmpPredictSide = CWGraphics.MakeSideBitmap2(20, fDropDownHeight, fPredictColor0, fPredictColor1, 
				fnt, Color.White, fPredictTitle, StringAlignment.Center);
		}
		/// <summary>
		/// Lays buttons out from the right edge: at width 226 with both shown, History sits at 205,
		/// DropDown at 184 and the text box gets 184 pixels.
		/// </summary>
		public void SetPositions()
		{
			int availableWidth = this.Width;
			
			// Place History button if visible.
			if (fShowHistory == true) 
			{
				btnHistory.Visible = true;
				availableWidth = availableWidth - 21;
				btnHistory.Location = new System.Drawing.Point(availableWidth, 0);
			}
			else 
			{
				btnHistory.Visible = false;
			}

			// Place Drop Down button if visible.
			if (fShowDropDown == true)
			{
				btnDropDown.Visible = true;
				availableWidth = availableWidth - 21;
				btnDropDown.Location = new System.Drawing.Point(availableWidth, 0);
			}
			else 
			{
				btnDropDown.Visible = false;
			}
			
			tbText.Size = new Size(availableWidth, 21);
			// Height is forced to 21 so the control stays one row tall whatever size it is given.
			this.Size = new Size(this.Width, 21);
		}
		public void SaveHistory()
		{
			// Nothing is saved when history is hidden, or when the text is empty or only spaces.
			if (!fShowHistory) 
			{
				return;
			}

			if (tbText.Text.Replace(" ", "").Length == 0) 
			{
				return;
			}

			// Moves an existing equal entry to the front instead of storing it twice; setting i to
			// Count ends the loop after the first removal.
			ArrayList items = GetHistory();
			for (int i = 0; i < items.Count; i++)
			{
				if ((string)items[i] == tbText.Text) 
				{
					items.RemoveAt(i);
					i = items.Count;
				}
			}

			items.Insert(0, tbText.Text);
			int numItems = items.Count;
			// Only the newest fHistoryNumItems entries are written to HistoryCode_0 upward, so
			// with a limit of 10 an eleventh entry is not written.
			if (numItems > fHistoryNumItems) numItems = fHistoryNumItems;
			for (int i = 0; i < numItems; i++)
			{
				CWSystem2.CWRegistry.SetRegValue(HistoryCode + "_" + i.ToString(), (string)items[i]);
			}
		}		
		/// <summary>
		/// Reads HistoryCode_0 to HistoryCode_(N-1) and skips empty values, so gaps between stored
		/// slots close up in the returned list.
		/// </summary>
		private ArrayList GetHistory()
		{
			ArrayList items = new ArrayList();
			for (int i = 0; i < fHistoryNumItems; i++)
			{
				string	history = CWSystem2.CWRegistry.GetRegValue(HistoryCode + "_" + i, "");
				if  (history != "") items.Add(history);
			}
			return items;
		}
		/// <summary>
		/// Case-insensitive prefix search returning the first match; empty input returns -1 rather
		/// than matching every item.
		/// </summary>
		private int FindString(string search)
		{
			if (search == "") return -1;
			string u = search.ToUpper();
			for (int n = 0; n < Items.Count; n++)
			{
				if (Items[n].Length >= u.Length  &&  Items[n].Substring(0, u.Length).ToUpper() == u) return n;
			}
			return -1;
		}
		/// <summary>
		/// Case-sensitive whole-string match; empty input returns -1.
		/// </summary>
		private int FindStringExact(string search)
		{
			if (search == "")
			{
				return -1;
			}

			for (int n = 0; n < Items.Count; n++)
			{
				if (Items[n] == search) 
				{
					return n;
				}
			}

			return -1;
		}
		private void DoShowDropDown(CWComboBoxDropDownType ddtype)
		{
			DoShowDropDown(ddtype, null);
		}

		/// <summary>
		/// Places the popup in form coordinates, then either refills an open predictive list or
		/// builds a new list and strip, fills them from Items, history or arrItems, and adds them
		/// to the form.
		/// </summary>
		private void DoShowDropDown(CWComboBoxDropDownType ddtype, ArrayList arrItems)
		{
			int formLeft = 0;
			int formTop = 0;
			Control parent = this;
			parentForm = null;
			// The loop ends at the topmost control: ToString on its null Parent throws before its
			// own location is added, and the catch takes that control as the form.
			while (parent != null) 
			{
				try 
				{
					int x, y;
					Point pt = parent.Location;
					x = pt.X;
					y = parent.Location.Y;
					string s = parent.Parent.ToString();
					parent = parent.Parent;
					formLeft = formLeft + x;
					formTop = formTop + y;
				}
				catch(System.Exception) 
				{
					parentForm = (Form)parent;
					parent = null;
				}
			}
			int wLeft = formLeft; 
			int wTop = formTop + 20;
			int wWidth = this.Width; 
			int wHeight = fDropDownHeight;
			// If the list overruns the form bottom it moves above; if that passes the top, the
			// larger side wins. Form height 150, formTop 60, height 100: below ends at 180, above
			// starts at -40, space above 60 is under 70 below, so it opens at 80 with height 70.
			if (wTop + wHeight > parentForm.Height) 
			{
				wTop = formTop - wHeight;
				if (wTop < 0) 
				{
					int over = wTop + wHeight;
					int under = parentForm.Height - formTop - 20;
					if (over > under) 
					{
						wTop = 0;
					} 
					else 
					{
						wTop = formTop + 20;
						wHeight = parentForm.Height - wTop;
					}
				}
			}

			// An open predictive list is only cleared and refilled, keeping its position so each
			// keystroke does not rebuild controls.
			bool exists = false;
			if (lbList != null)
			{
				if (PredictDropDown) 
				{
					exists = true;
				}
			}

			if (!exists)
			{
				// Any other open popup is removed first, so only one list is ever on the form.
				KillControl();
				lbList = new ListBox();
				// The list sits 20 pixels right of the strip, so together they span the control
				// width.
				lbList.Size = new Size(wWidth - 20, wHeight);
				lbList.IntegralHeight = false;
				lbList.Location = new Point(wLeft + 20, wTop);
				lbList.Visible = true;
				lbList.TabStop = false;
				lbList.Enter += new EventHandler(this.List_Enter);

				pbSide = new PictureBox();
				pbSide.Size = new Size(20, wHeight);
				pbSide.Location = new Point(wLeft, wTop);
				if (ddtype == CWComboBoxDropDownType.DropDown) 
				{
					if (bmpDropSide == null)
					{
						CreateBitmaps();
					}
					pbSide.Image = bmpDropSide;
				}
				if (ddtype == CWComboBoxDropDownType.History) 
				{
					if (bmpHistorySide == null)
					{
						CreateBitmaps();
					}
					pbSide.Image = bmpHistorySide;
				}
				if (ddtype == CWComboBoxDropDownType.Predictive)
				{
					if (bmpPredictSide == null)
					{
						CreateBitmaps();
					}
					pbSide.Image = bmpPredictSide;
				}
				pbSide.Visible = true;
				pbSide.TabStop = false;
			}
			if (exists) lbList.Items.Clear();
			if (ddtype == CWComboBoxDropDownType.History) 
			{
				ArrayList	history = GetHistory();
				for (int n = 0; n < history.Count; n++)
				{
					lbList.Items.Add((string)history[n]);
				}
			}
			if (ddtype == CWComboBoxDropDownType.DropDown) 
			{
				for (int n = 0; n < fItems.Count; n++)
				{
					lbList.Items.Add(fItems[n]);
				}
			}
			if (ddtype == CWComboBoxDropDownType.Predictive)
			{
				for (int n = 0; n < arrItems.Count; n++)
				{
					lbList.Items.Add(arrItems[n]);
				}
			}
			
			// Predictive lists get no initial selection and keep focus in the text box; the others
			// preselect the first row for the keyboard.
			if (lbList.Items.Count > 0  &&  ddtype != CWComboBoxDropDownType.Predictive) 
			{
				lbList.SelectedIndex = 0;
			}

			// Handlers go only on a new list; a reused list already has them, and adding them
			// again would run each twice.
			if (!exists)
			{
				lbList.Leave += new EventHandler(this.List_onLeave);
				lbList.Click += new EventHandler(this.List_onSelect);
				lbList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.List_onKeyPress);
			}

			if (!exists) 
			{
				parentForm.Controls.Add(pbSide);
			}
			
			pbSide.BringToFront();
			
			if (!exists)
			{
				parentForm.Controls.Add(lbList);
			}

			lbList.BringToFront();
			// Only non-predictive lists take focus, which raises List_Enter and stops any pending
			// close timer.
			if (ddtype == CWComboBoxDropDownType.Predictive)
			{
				PredictDropDown = true;
			}
			else
			{
				PredictDropDown = false;
				lbList.Focus();
			}
		}

		private void tbText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Up opens history only while no popup is open.
			if (e.KeyValue == 38  &&  lbList == null  &&  fShowHistory) /* up key */
			{
				DoShowDropDown(CWComboBoxDropDownType.History);
			}
			if (e.KeyValue == 40) /* down key */
			{
				// With predictions shown, Down moves focus into them for keyboard picking;
				// otherwise it opens the full item list.
				if (PredictDropDown)
				{
					lbList.Focus();
				}
				else if (ShowDropDown)
				{
					DoShowDropDown(CWComboBoxDropDownType.DropDown);
					e.Handled = true;
				}
			}
			// If the dropdown list style is "DropDownList", ignore key input
			if (DropDownStyle == ComboBoxStyle.DropDownList)
			{
				e.Handled = true;
			}
		}

		private void tbText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// If the dropdown list style is "DropDownList", ignore key input
			if (DropDownStyle == ComboBoxStyle.DropDownList)
			{
				e.Handled = true;
			}
		}

		private void tbText_TextChanged(object sender, System.EventArgs e)
		{
			if (IgnoreTextChange)
			{
				return;
			}

			// Clearing the text closes a predictive list but leaves a history or item list open.
			if (tbText.Text.Length == 0)
			{
				if (PredictDropDown)
				{
					KillControl();
				}
				return;
			}
			
			ArrayList	items = new ArrayList();
			if (DropDownStyle != ComboBoxStyle.DropDownList)
			{
				// Basic keeps items that CWString.StringStarts accepts for the text; Extended
				// keeps items whose first letter matches and whose remaining text occurs later in
				// the item.
				switch (fAutoFillType)
				{
					case CWComboBoxAutoFillType.Off:
						if (PredictDropDown)
						{
							KillControl();
						}
						return;
					case CWComboBoxAutoFillType.Basic:
						for (int n = 0; n < fItems.Count; n++)
						{
							if (CWString.StringStarts(fItems[n], tbText.Text))
							{
								items.Add(fItems[n]);
							}
						}
						break;
					case CWComboBoxAutoFillType.Extended:
						if (tbText.Text.Length == 1)
						{
							for (int n = 0; n < fItems.Count; n++)
							{
								if (CWString.StringStarts(fItems[n], tbText.Text))
								{
									items.Add(fItems[n]);
								}
							}
						}
						else
						{
							// Example: 'a b' becomes 'A B', the space after the first letter is
							// dropped to give 'AB', and 'Alpha Beta' matches since it starts with
							// A and 'B' occurs at index 6.
							string	u = tbText.Text.ToUpper();
							if (u.Substring(1, 1) == " ")
							{
								if (u.Length == 2)
								{
									u = u.Substring(0, 1);
								}
								else
								{
									u = u.Substring(0, 1) + u.Substring(2, u.Length - 2);
								}
							}
							for (int n = 0; n < fItems.Count; n++)
							{
								if (fItems[n].Substring(0, 1).ToUpper() == u.Substring(0, 1))
								{
									// A result of 0 does not count, so the rest must occur after
									// the item's first character.
									if (fItems[n].ToUpper().IndexOf(u.Substring(1, u.Length - 1)) > 0)
									{
										items.Add(fItems[n]);
									}
								}
							}
						}
						break;
				}
			}
			
			// No matches closes a predictive list; matches open or refresh it with only those
			// items.
			if (items.Count == 0)
			{
				if (PredictDropDown)
				{
					KillControl();
				}
			}
			else
			{
				DoShowDropDown(CWComboBoxDropDownType.Predictive, items);
			}
		}

		private void btnDropDown_Click(object sender, System.EventArgs e)
		{
			DoShowDropDown(CWComboBoxDropDownType.DropDown);
		}

		private void btnHistory_Click(object sender, System.EventArgs e)
		{
			DoShowDropDown(CWComboBoxDropDownType.History);
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The timer disables itself, so it fires once per Leave.
			timer1.Enabled = false;
			if (fHistorySaveMode == CWComboBoxSaveHistory.onLeave)
			{
				SaveHistory();
			}
			KillControl();
			
		}

		private void CWComboBox_Resize(object sender, System.EventArgs e)
		{
		}

		private void CWComboBox_Load(object sender, System.EventArgs e)
		{
		}

		private void CWComboBox_SizeChanged(object sender, System.EventArgs e)
		{
			SetPositions();
		}

		private void CWComboBox_Leave(object sender, System.EventArgs e)
		{
			// The 500 ms delay lets focus moving from the text box into the popup list stop the
			// timer in List_Enter before it closes the list.
			timer1.Enabled = true;
		}

		private void CWComboBox_Enter(object sender, System.EventArgs e)
		{
			// Passes focus to the text box, since the UserControl itself has nothing to edit.
			tbText.Focus();
		}

		private void List_onSelect(object sender, System.EventArgs e)
		{
			// A click copies the item under the guard and closes the popup before onSelect saving,
			// so the saved text is the chosen item.
			if (lbList.SelectedIndex > -1)
			{
				IgnoreTextChange = true;
				tbText.Text = lbList.SelectedItem.ToString();
				IgnoreTextChange = false;
				OnSelectedIndexChanged();
			}
			KillControl();
			if (fHistorySaveMode == CWComboBoxSaveHistory.onSelect) {
				SaveHistory();
			}
		}

		private void List_onKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (lbList == null)
			{
				return;
			}
			/* Return Key */
			if (e.KeyChar == 13)
			{
				if (lbList.SelectedIndex > -1)
				{
					IgnoreTextChange = true;
					tbText.Text = lbList.SelectedItem.ToString();
					IgnoreTextChange = false;
					OnSelectedIndexChanged();
				}
				if (fHistorySaveMode == CWComboBoxSaveHistory.onSelect) {
					SaveHistory();
				}
				tbText.Focus();
			}
		}
		protected virtual void OnSelectedIndexChanged()
		{
			if (SelectedIndexChanged != null) SelectedIndexChanged(this, new System.EventArgs());
		}


		public void List_Enter(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
		}

		/// <summary>
		/// Removes list and strip from the form, refreshing it to clear their image, and resets
		/// PredictDropDown; parts already gone are skipped.
		/// </summary>
		private void KillControl()
		{
			System.Diagnostics.Trace.WriteLine("Kill control() called");
			if (lbList != null)
			{
				parentForm.Controls.Remove(lbList);
				parentForm.Refresh();
				lbList = null;
			}
			if (pbSide != null)
			{
				parentForm.Controls.Remove(pbSide);
				parentForm.Refresh();
				pbSide = null;
			}
			PredictDropDown = false;
		}
		private void List_onLeave(object sender, System.EventArgs e)
		{
			KillControl();
		}
		/// <summary>
		/// Null whenever no popup is open; set by DoShowDropDown and cleared by KillControl.
		/// </summary>
		private ListBox lbList;
		private PictureBox pbSide;
		private Form parentForm;
		private Bitmap bmpDropSide;
		private Bitmap bmpHistorySide;
		private Bitmap bmpPredictSide;
		/// <summary>
		/// True only while the open popup holds predictive matches.
		/// </summary>
		private bool PredictDropDown = false;
	}
}
