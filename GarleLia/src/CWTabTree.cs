/*
 * Fills a TreeView from two tables named by DBConnection: Classes, whose rows point to a parent
 * class, and Items, which belong to a class. LoadFromDatabase clears the tree and starts
 * LoadRecursive at parent ID 0. For each class row it adds a node, loads that class's items under
 * it, then recurses into child classes. Icon indexes are shifted by the offset from SetImageList,
 * and every node passes through CanAddItem first.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CWSystem2;

namespace GarleLia
{
	public class CWTabTree : CWTabBase
	{
		private System.ComponentModel.IContainer components = null;
		private TreeView tvView;
		/// <summary>
		/// Added to each icon index read from the database; stored icon 2 with offset 10 shows
		/// image 12.
		/// </summary>
		private int Offset = 0;

		public TreeView tree
		{
			get{return tvView;}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.tvView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// tvView
			// 
			this.tvView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tvView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvView.Location = new System.Drawing.Point(0, 20);
			this.tvView.Name = "tvView";
			this.tvView.ShowNodeToolTips = true;
			this.tvView.Size = new System.Drawing.Size(385, 190);
			this.tvView.TabIndex = 0;
			// 
			// CWTabTree
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tvView);
			this.Name = "CWTabTree";
			this.Size = new System.Drawing.Size(385, 210);
			this.ResumeLayout(false);

		}
		#endregion

		public CWTabTree()
		{

			InitializeComponent();
			
			fInternalControl = tree;	
			fText = this.Name;
			this.Invalidate();
		}

		public override bool LoadFromDatabase()
		{
			tree.Nodes.Clear();
			// Returns false as soon as any class query yields no DataSet.
			return LoadRecursive(null, 0);
		}

		public override void SetImageList(System.Windows.Forms.ImageList list,int Offset)
		{
			tree.ImageList = list;
			this.Offset = Offset;
		}
		
		private bool LoadRecursive(TreeNode parentNode, int subClass)
		{
			string cmdString = "SELECT * FROM "+ DBConnection.Classes.TableName +
				" WHERE "+ DBConnection.Classes.ParentField +
				" = "+ subClass.ToString()+
				" ORDER BY "+ DBConnection.Classes.TextField;
			DataSet ds = CWDatabase.GetDataSet(cmdString);
			if(ds==null)
			{
				return false;
			}
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				DataRow row = ds.Tables[0].Rows[i];
				TreeNode newN = new TreeNode(CWDatabase.GetString(row, DBConnection.Classes.TextField));
				
				if (DBConnection.Classes.IconField != "")
				{
					int imageIndex = CWDatabase.GetInt(row, DBConnection.Classes.IconField);
					newN.ImageIndex = imageIndex + Offset;
					newN.SelectedImageIndex = imageIndex + Offset;
				}

				// A rejected class also skips its items and all its descendants.
				if(CanAddItem(newN, row))
				{
					if (parentNode == null)
						tree.Nodes.Add(newN);
					else
						parentNode.Nodes.Add(newN);

					int newParentID = CWDatabase.GetInt(row, DBConnection.Classes.IDField);
				
					// Items are added before child classes, so they come first under the node.
					LoadItems (newN, newParentID);

					// A failure deeper down ends the whole load at once, keeping the nodes already
					// added.
					if (!LoadRecursive(newN, newParentID))
						return false;
				}
			}
			return true;
		}
		
		private void LoadItems (TreeNode parentNode, int parentID)
		{
			// Now load the items
			string cmdString = "SELECT * FROM " + DBConnection.Items.TableName + " WHERE " + DBConnection.Items.ParentField +
				" = " + parentID.ToString() +
				" ORDER BY " + DBConnection.Items.TextField;
			DataSet ds = CWDatabase.GetDataSet(cmdString);
			if(ds==null)
			{
				// A failed item query here is not reported to the caller; the class node simply
				// gets no items.
				return;
			}
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				DataRow row = ds.Tables[0].Rows[i];
				TreeNode newN = new TreeNode(CWDatabase.GetString(row, DBConnection.Items.TextField));

				if (DBConnection.Items.IconField != "")
				{
					int imageIndex = CWDatabase.GetInt(row, DBConnection.Items.IconField);
					newN.ImageIndex = imageIndex + Offset;
					newN.SelectedImageIndex = imageIndex + Offset;
				}

				if(CanAddItem(newN, row))
				{
					parentNode.Nodes.Add(newN);
				}
			}
		}

	}
}
