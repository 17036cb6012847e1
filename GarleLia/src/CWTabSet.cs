/*
 * Stacks only CWTabBase children down a panel, ordered by their Index, and gives the selected tab
 * the leftover height while the others shrink to 20-pixel bars. Adding a child hooks its sort
 * request and click events; any child that is not a tab is taken out again. Clicks, resizes, sort
 * requests and SelectedTab changes all re-run SortControls. PassAction hands an item action to
 * each tab, and the Reload event may veto it for a given tab. The image list and offset are pushed
 * to every tab through SetImages.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWTabSet : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Sorted snapshot of the tab children, rebuilt from Controls on each SortControls call;
		/// SetImages walks this snapshot.
		/// </summary>
		private System.Collections.ArrayList arrTabs;
		
		
		private CWTabBase fSelectedTab;
		public CWTabBase SelectedTab
			{
			get {return fSelectedTab;}
			set 
				{
				fSelectedTab=value;
				SortControls();
				}
			}
		

		public CWTabSet()
		{
			arrTabs=new ArrayList();
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public event CWTabSetReloadEventHandler Reload;


		private int fImageIndexOffset=0;
		public int ImageIndexOffset
			{
			get{return fImageIndexOffset;}
			set 
				{
				fImageIndexOffset=value;
				SetImages();
				}
			}

		private ImageList fImageList;
		public ImageList ImageList
			{
			get {return fImageList;}
			set 
				{
				fImageList=value;
				SetImages();
				}
			}

		private void SetImages()
			{
			for (int c=0;c<arrTabs.Count;c++)
				{
				CWTabBase iTab=arrTabs[c] as CWTabBase;
				if (iTab!=null)
					{
					iTab.SetImageList(fImageList,ImageIndexOffset);
					}
				}
			this.Invalidate();
			}


		private Font fBarFont=new Font( Control.DefaultFont, Control.DefaultFont.Style );
		public Font BarFont
			{
			get {return fBarFont;}
			set 
				{
				fBarFont=value;
				this.Invalidate();
				}
			}

		private Color fBarColorTop=Color.DarkBlue;
		public Color BarColorTop
			{
			get {return fBarColorTop;}
			set 
				{
				fBarColorTop=value;
				this.Invalidate();
				}
			}

		private Color fBarColorBottom=Color.Blue;
		public Color BarColorBottom
			{
			get {return fBarColorBottom;}
			set 
				{
				fBarColorBottom=value;
				this.Invalidate();
				}
			}
		#region Action
		public void PassAction(CWTabDropTreeData Item,CWTabDropTreeDataActionType Action,object Data)
			{
			DoPassAction(Item,Action,Data);
			}
		protected virtual void DoPassAction(CWTabDropTreeData Item,CWTabDropTreeDataActionType Action,object Data)
			{
			for (int c=0;c<this.Controls.Count;c++)
				{
				CWTabBase Tab=this.Controls[c] as CWTabBase;
				if (Tab!=null)
					{
					// A new args object is made for each tab, so one handler's veto applies only
					// to that tab; with no Reload handler every tab reloads.
					bool rel=true;
					CWTabSetReloadEventArgs e=new CWTabSetReloadEventArgs(Item,Action,Data,Tab);
					if (Reload!=null)
						{
						Reload(this,e);
						rel=e.Reload;
						}
					if (rel)
						{
						Tab.Reload(e);
						}
					}
				}
			}
		#endregion

		#region ControlHandlers
		private void CWTab_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
			{
			CWTabBase Tab=e.Control as CWTabBase;
			if (Tab!=null)
				{
				Tab.RequestSort+=new EventHandler(tab_OnRequestSort);
				Tab.MouseClick+=new MouseEventHandler(tab_MouseClick);
				Tab.setParent(this);
				SortControls();
				}
			else
				{
				// A child that is not a tab is removed as soon as it is added, so layout only ever
				// sees tabs.
				this.Controls.Remove(e.Control);	//Control added that is not a CWTabBase.   Remove the control
				}
			}

		private void tab_MouseClick(object sender, MouseEventArgs e)
			{
			CWTabBase Tab=sender as CWTabBase;
			if (Tab==null){return;}
			// Sets the field directly and then sorts, which matches setting SelectedTab.
			fSelectedTab=Tab;
			SortControls();

			}
		private void tab_OnRequestSort(object sender, EventArgs e)
			{
			SortControls();
			}

		private void CWTab_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
			{
			CWTabBase Tab=e.Control as CWTabBase;
			if (Tab!=null)
				{
				Tab.RequestSort-=new EventHandler(tab_OnRequestSort);
				if (Tab==fSelectedTab)
					{
					fSelectedTab=null;
					SortControls();
					if (arrTabs.Count>0){fSelectedTab=(CWTabBase)arrTabs[0];}
					}
				SortControls();
				}
			}
		#endregion


		public void SortControls()
			{
			arrTabs.Clear();
			//Sort the tabs
			for (int c=0;c<this.Controls.Count;c++)
				{
				CWTabBase iTab=this.Controls[c] as CWTabBase;
				if (iTab!=null)
					{
					arrTabs.Add(iTab);
					}

				}
			//bubble sort
			bool sorting=true;

			// Passes repeat until one makes no swap; only a strictly greater Index swaps, so tabs
			// with equal Index keep their order in Controls.
			while (sorting)
				{
				sorting=false;
				for (int c=0;c<arrTabs.Count-1;c++)
					{
					CWTabBase tab1=(CWTabBase)arrTabs[c];
					CWTabBase tab2=(CWTabBase)arrTabs[c+1];
					if (tab1.Index>tab2.Index)
						{
						sorting=true;
                        arrTabs[c]=tab2;
						arrTabs[c+1]=tab1;
						}
					}
				}

			int tp=0;
			for (int c=0;c<arrTabs.Count;c++)
				{
				CWTabBase curTab=(CWTabBase)arrTabs[c];
				curTab.Location=new Point(0,tp);
				int iHeight=20;
				if (curTab==fSelectedTab)
					{
					// With a client height of 300 and 4 tabs, the selected tab gets 20+300-80=240
					// and the other three get 20 each, filling 300 exactly; the tab's Min and Max
					// heights may then override this.
					iHeight=20+this.ClientSize.Height-arrTabs.Count*20;
					if (iHeight<curTab.MinTabHeight)
						{
						iHeight=curTab.MinTabHeight;
						}
					if (iHeight>curTab.MaxTabHeight)
						{
						iHeight=curTab.MaxTabHeight;
						}
					}
				// Every tab spans the panel's width, and tp adds up the heights so the tabs stack
				// with no gaps.
				curTab.Size=new Size(this.ClientSize.Width,iHeight);
				curTab.Invalidate();
				tp+=iHeight;
				}
			}




		private void CWTabSet_Resize(object sender, System.EventArgs e)
		{
			SortControls();
		}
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			this.SuspendLayout();
			// 
			// CWTab
			// 
			this.Name = "CWTab";
			this.Size = new System.Drawing.Size(271, 338);
			this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.CWTab_ControlAdded);
			this.Resize += new System.EventHandler(this.CWTabSet_Resize);
			this.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.CWTab_ControlRemoved);
			this.ResumeLayout(false);

			}
		#endregion
	}
}
