/*
 * Shows a dropdown of view options above a tree of groups and their items. Nodes come from SQL
 * queries against the configured group and item tables, or from sorted copies of in-memory
 * collections when DBConnection.ClassCollection is set. DoReload is the central path: it saves
 * which groups are expanded, clears the tree, takes the option matching the combo index,
 * optionally adds a root node, loads, then reopens the saved groups. Dragging runs through
 * MouseDown, MouseMove and DragDrop, which applies AllowDropType, lets BeforeItemMove cancel,
 * moves the node, then writes the new parent to the database and/or the collections. The two event
 * argument classes copy kinds and IDs out of the CWTabTag stored on each node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CWSystem2;
using System.Collections;
using System.Diagnostics;

namespace GarleLia
{
	public class CWTabDropTree : CWTabBase
	{
		/// <summary>
		/// Set while LoadFromDatabase refills the combo, so the index changes caused by clearing
		/// and adding items do not reload. It is reset before index 0 is selected, so that final
		/// selection does reload.
		/// </summary>
		private bool IgnoreSelectionChange;
		/// <summary>
		/// Added to every stored image number before it becomes an ImageIndex, so several controls
		/// can share one ImageList; for example image 3 with offset 10 shows list entry 13.
		/// </summary>
		private int Offset = 0;

		/// <summary>
		/// Applies only to collection loading; database loading always leaves out groups that end
		/// up with no children.
		/// </summary>
		private bool fOnlyShowUsedNodes = false;
		public bool OnlyShowUsedNodes
		{
			get
			{
				return fOnlyShowUsedNodes;
			}

			set
			{
				fOnlyShowUsedNodes = value;
				DoReload();
			}
		}

		/// <summary>
		/// The colours only affect nodes built by the next reload, because these setters do not
		/// rebuild the tree.
		/// </summary>
		private Color fClassForeColor = Color.Black;

		public Color ClassForeColor
		{
			get
			{
				return fClassForeColor;
			}

			set
			{
				fClassForeColor = value;
			}
		}

		private Color fItemForeColor = Color.Blue;

		public Color ItemForeColor
		{
			get
			{
				return fItemForeColor;
			}

			set
			{
				fItemForeColor = value;
			}
		}

		private Color fArchivedItemForeColor = Color.Gray;

		public Color ArchivedItemForeColor
		{
			get
			{
				return fArchivedItemForeColor;
			}

			set
			{
				fArchivedItemForeColor = value;
			}
		}

		private bool fAddRootNode = false;

		public bool AddRootNode
		{
			get
			{
				return fAddRootNode;
			}

			set
			{
				fAddRootNode = value;
				DoReload();
			}
		}

		public String RootNodeText
		{
			get
			{
				return fRootNodeText;
			}

			set
			{
				fRootNodeText = value;
				DoReload();
			}
		}

		private int fRootNodeImageIndex = 0;

		public int RootNodeImageIndex
		{
			get
			{
				return fRootNodeImageIndex;
			}

			set
			{
				fRootNodeImageIndex = value;
				DoReload();
			}
		}

		/// <summary>
		/// Becomes the data of the root node's tag, so a drop onto the root reads its ID from this
		/// object when collections are updated.
		/// </summary>
		public CWTabDropTreeData RootNodeObject;

		/// <summary>
		/// Supplies the where clause, display templates, sort keys and archived filter. It keeps
		/// its previous value when the combo index is out of range, and it stays null until an
		/// option is chosen; the database path checks for that.
		/// </summary>
		private CWTabDropTreeOption selOption;
		/// <summary>
		/// IDs of groups the user left expanded. The list outlives reloads, so groups that are
		/// absent from one load are still reopened when they return.
		/// </summary>
		private ArrayList arrExpanded;

		public event NodeLabelEditEventHandler AfterLabelEdit;

		public event EventHandler DoubleClick;
		/// <summary>
		/// MouseDown stores a rectangle of the system drag size, centred on the press point,
		/// together with the node under the pointer. MouseMove starts the drag only once the
		/// pointer leaves that rectangle, so a plain click never starts one.
		/// </summary>
		Rectangle preDragRect = new Rectangle(0, 0, 0, 0);
		TreeNode lastNode;
		bool AwaitingDrag = false;

		#region Public Properties
		public TreeNode SelectedNode
		{
			get
			{
				return tvView.SelectedNode;
			}
		}

		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return tvView.ContextMenuStrip;
			}

			set
			{
				tvView.ContextMenuStrip = value;
			}
		}
		#endregion

		private CWTabDropTreeAllowDropType fAllowDropType;
		public CWTabDropTreeAllowDropType AllowDropType
		{
			get
			{
				return fAllowDropType;
			}

			set
			{
				fAllowDropType = value;
			}
		}

		private bool fUpdateDatabase = false;
		public bool UpdateDatabase
		{
			get
			{
				return fUpdateDatabase;
			}

			set
			{
				fUpdateDatabase = value;
			}
		}

		private bool fUpdateCollections = true;
		public bool UpdateCollections
		{
			get
			{
				return fUpdateCollections;
			}

			set
			{
				fUpdateCollections = value;
			}
		}

		private bool fSortNodes = false;
		public bool SortNodes
		{
			get
			{
				return fSortNodes;
			}

			set
			{
				fSortNodes = value;
				// Turning sorting on orders the current tree once, and turning it off leaves the
				// order unchanged. Reloads do not sort; only a drop with UpdateDatabase set
				// re-sorts the target group.
				if (fSortNodes)
				{
					for (int i = 0; i < tvView.Nodes.Count; i++)
					{
						SortNodesRecurse(tvView.Nodes[i]);
					}
				}
			}
		}

		public event CWTabDropTreeMovedEventHandler BeforeItemMove;
		public event CWTabDropTreeMovedEventHandler AfterItemMove;

		public override Object GetSelectedTag()
		{
			// With nothing selected, the control's own Tag is returned in place of a node tag.
			if (SelectedNode == null)
				return Tag;
			return SelectedNode.Tag;
		}

		/// <summary>
		/// Children are sorted before their parent, depth first, so every level is ordered on its
		/// own.
		/// </summary>
		private void SortNodesRecurse(TreeNode node)
		{
			for (int i = 0; i < node.Nodes.Count; i++)
			{
				SortNodesRecurse(node.Nodes[i]);
			}

			SortTreeNode(node);
		}

		/// <summary>
		/// Orders the direct children by Text using string.CompareTo, swapping neighbours until a
		/// pass makes no swap. For example
		/// B, A, C becomes A, B, C after one swapping pass and one clean pass.
		/// </summary>
		public void SortTreeNode(TreeNode node)
		{
			if (node.Nodes.Count < 2)
				return;

			// The expanded state is read before the children are removed and re-added, so the node
			// can be reopened afterwards.
			bool expanded = node.IsExpanded;
			// The children are copied out first because the collection is cleared before they are
			// added back in the new order.
			TreeNode[] arr = new TreeNode[node.Nodes.Count];
			int i;
			for (i = 0; i < node.Nodes.Count; i++)
			{
				arr[i] = node.Nodes[i];
			}


			bool swapped = true;

			while (swapped)
			{
				swapped = false;
				for (int j = 0; j < arr.Length - 1; j++)
				{
					if (arr[j].Text.CompareTo(arr[j + 1].Text) > 0)
					{
						TreeNode temp = arr[j];
						arr[j] = arr[j + 1];
						arr[j + 1] = temp;
						swapped = true;
					}
				}
			}

			node.Nodes.Clear();

			for (int i2 = 0; i2 < arr.Length; i2++)
				node.Nodes.Add(arr[i2]);

			if (expanded)
				node.Expand();
		}

		public TreeView tree
		{
			get
			{
				return tvView;
			}
		}

		public ComboBox combo
		{
			get
			{
				return cbCombo;
			}
		}

		public CWTabDropTree()
		{
			InitializeComponent();

			this.fInternalControl = this.tree;
			this.fText = this.Name;
			// Created here so that any reload triggered by a property setter has a list to save
			// into.
			arrExpanded = new ArrayList();
			Invalidate();
		}

		public event CWTabDropTreeEventHandler AfterSelect;

		public event DragEventHandler DragEnter;

		/// <summary>
		/// Adds the option texts in order, so combo index i maps to options[i], which DoReload
		/// relies on. Selecting index 0 raises SelectedIndexChanged and so performs the first load;
		/// with no options nothing is loaded, yet true is still returned.
		/// </summary>
		public override bool LoadFromDatabase()
		{
			IgnoreSelectionChange = true;
			cbCombo.Items.Clear();

			for (int i = 0; i < DBConnection.options.Count; i++)
				cbCombo.Items.Add(DBConnection.options[i].OptionText);
 
			IgnoreSelectionChange = false;

			if (cbCombo.Items.Count > 0)
				cbCombo.SelectedIndex = 0;
			
			return true;
		}

		/// <summary>
		/// Existing nodes keep their old indices until the next reload applies the new offset.
		/// </summary>
		public override void SetImageList(ImageList list, int Offset)
		{
			tree.ImageList = list;

			this.Offset = Offset;
		}

		/// <summary>
		/// Rebuilt by every collection reload and scanned in full at each level of the recursion.
		/// </summary>
		CWTabDropTreeDataCollection groupsCopy;

		private void SaveExpanded()
		{
			for (int i = 0; i < tree.Nodes.Count; i++)
			{
				SaveExpandedRecurse(tree.Nodes[i]);
			}
		}

		/// <summary>
		/// Only group nodes are walked: recursion stops at item nodes and at untagged nodes. An
		/// expanded group is added once and a collapsed one is removed, so the entries of groups
		/// missing from the tree are kept.
		/// </summary>
		private void SaveExpandedRecurse(TreeNode parentNode)
		{
			var tag = parentNode.Tag as CWTabTag;

			try
			{
				if ((tag != null) && tag.ClassNode)
				{
					if (parentNode.IsExpanded)
					{
						if (arrExpanded.Contains(tag.NodeID) == false)
							arrExpanded.Add(tag.NodeID);
					}
					else
						arrExpanded.Remove(tag.NodeID);

					for (int i = 0; i < parentNode.Nodes.Count; i++)
						SaveExpandedRecurse(parentNode.Nodes[i]);
				}
			}
			catch (Exception ex)
			{

			}
		}

		private void RedoExpanded()
		{
			for (int i = 0; i < tree.Nodes.Count; i++)
				RedoExpandedRecurse(tree.Nodes[i]);
		}

		/// <summary>
		/// Matching is by NodeID alone, so a rebuilt group with the same ID is reopened.
		/// </summary>
		private void RedoExpandedRecurse(TreeNode parentNode)
		{
			var tag = parentNode.Tag as CWTabTag;

			if ((tag != null) && tag.ClassNode)
			{
				if (arrExpanded.Contains(tag.NodeID))
				{
					parentNode.Expand();
				}

				for (int i = 0; i < parentNode.Nodes.Count; i++)
					RedoExpandedRecurse(parentNode.Nodes[i]);
			}
		}

		/// <summary>
		/// Starts at parent 0 for the top level and orders groups by their text column. Each group
		/// gets its items first, then its subgroups, and is attached only if it ended up with
		/// children. A failed query at any depth returns false, which stops the remaining siblings
		/// and ancestors from loading; nodes already attached stay.
		/// </summary>
		private bool LoadFromDatabaseRecursive(TreeNode parentNode, int subClass)
		{
			String strSQL = "SELECT * FROM " + DBConnection.Classes.TableName +
							" WHERE " + DBConnection.Classes.ParentField +
							" = " + subClass +
							" ORDER BY " + DBConnection.Classes.TextField;

			DataSet ds = CWDatabase.GetDataSet(strSQL);
			if (ds == null)
				return false;

			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				DataRow dr = ds.Tables[0].Rows[i];
				TreeNode node = new TreeNode(CWDatabase.GetString(dr, DBConnection.Classes.TextField));
				node.ForeColor = fClassForeColor;
				if (DBConnection.Classes.IconField != "")
				{
					int Image = CWDatabase.GetInt(dr, DBConnection.Classes.IconField);
					node.ImageIndex = Image + Offset;
					node.SelectedImageIndex = Image + Offset;
				}
				int ID = CWDatabase.GetInt(dr, DBConnection.Classes.IDField);
				node.Tag = new CWTabTag(true, ID);

				LoadItemsFromDatabase(node, ID);
				if (!LoadFromDatabaseRecursive(node, ID))
					return false;

				if (node.Nodes.Count > 0)
				{
					if (parentNode == null)
						tree.Nodes.Add(node);
					else
						parentNode.Nodes.Add(node);
				}
			}

			return true;
		}

		/// <summary>
		/// The option's where clause is joined with AND, so it must be a bare condition. For
		/// example, parent 5 with clause Active = 1 gives WHERE &lt;parent&gt; = 5 AND Active = 1
		/// ORDER BY &lt;text&gt;.
		/// </summary>
		private void LoadItemsFromDatabase(TreeNode parentNode, int parentID)
		{
			String strSQL = "SELECT * FROM " + DBConnection.Items.TableName +
							" WHERE " + DBConnection.Items.ParentField +
							" = " + parentID;

			if (((selOption) != null) && (selOption.WhereClause != ""))
				strSQL += " AND " + selOption.WhereClause;

			strSQL += " ORDER BY " + DBConnection.Items.TextField;

			DataSet ds = CWDatabase.GetDataSet(strSQL);
			// A failed query adds no items and is not reported to the caller.
			if (ds == null)
				return;

			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				DataRow dr = ds.Tables[0].Rows[i];
				String strText = "###ERROR###";

				// A ShowText template is filled from the row's columns; without a template or an
				// option, the text column is shown.
				if ((selOption) != null)
				{
					if (selOption.ShowText == "")
						strText = CWDatabase.GetString(dr, DBConnection.Items.TextField);
					else
						strText = CWString.ParseText(selOption.ShowText, null, null, null, null, dr);
				}
				else
					strText = CWDatabase.GetString(dr, DBConnection.Items.TextField);

				TreeNode node = new TreeNode(strText);
				node.ForeColor = fItemForeColor;

				if (DBConnection.Items.IconField != "")
				{
					int Image = CWDatabase.GetInt(dr, DBConnection.Items.IconField);
					node.ImageIndex = Image + Offset;
					node.SelectedImageIndex = Image + Offset;
				}
				node.Tag = new CWTabTag(false, CWDatabase.GetInt(dr, DBConnection.Items.IDField));

				parentNode.Nodes.Add(node);
			}
		}

		private String fRootNodeText = "(ROOT)";

		/// <summary>
		/// Reads the sort settings from selOption directly, so collection mode needs an option
		/// selected before a reload.
		/// </summary>
		private void LoadFromCollection(TreeNode parentNode)
		{
			groupsCopy = DBConnection.ClassCollection.CreateSortedCopy(selOption.SortGroupBy, selOption.SortGroupNumeric, selOption.SortGroupDesc);

			LoadFromCollectionRecursive(parentNode, 0);
		}

		/// <summary>
		/// Scans the whole sorted copy for children of subClass, so sibling order follows the group
		/// sort settings. With ActiveOnly set, archived groups are skipped together with everything
		/// beneath them.
		/// </summary>
		private bool LoadFromCollectionRecursive(TreeNode parentNode, int subClass)
		{
			for (int i = 0; i < groupsCopy.Count; i++)
			{
				CWTabDropTreeData data = groupsCopy[i];

				if (data.ParentID == subClass)
				{
					string Name = data.Name;

					if (((!this.selOption.ActiveOnly) || (data.Archived == false)))
					{
						if (this.selOption.HeadingText != "")
							Name = data.ParseText(this.selOption.HeadingText);

						TreeNode node = new TreeNode(Name);

						node.ImageIndex = data.ImageID + Offset;
						node.SelectedImageIndex = data.ImageID + Offset;

						if (data.Archived)
							node.ForeColor = fArchivedItemForeColor;
						else
							node.ForeColor = fClassForeColor;

						node.Tag = new CWTabTag(true, data.ID, data);

						// Items under an archived group receive ForceArchived, so they are drawn
						// in the archived colour even when they are not archived themselves.
						LoadItemsFromCollection(node, data.ID, data.Archived);

						// A group with ID 0 is not recursed into, because its children would be
						// the top-level groups again and the recursion would never end.
						if ((data.ID != 0) && (!LoadFromCollectionRecursive(node, data.ID)))
							return false;

						if (fOnlyShowUsedNodes == false || node.Nodes.Count > 0)
						{
							if (parentNode == null)
								tree.Nodes.Add(node);
							else
								parentNode.Nodes.Add(node);
						}
					}
				}
			}
			return true;
		}

		private void LoadItemsFromCollection(TreeNode parentNode, int parentID, bool ForceArchived)
		{
			if (DBConnection.ItemCollection == null) return;

			// The item collection is sorted again for every group, and every item is checked for a
			// matching ParentID.
			CWTabDropTreeDataCollection sortCol = DBConnection.ItemCollection.CreateSortedCopy(selOption.SortItemBy, selOption.SortItemNumeric, selOption.SortItemDesc);

			for (int i = 0; i < sortCol.Count; i++)
			{
				CWTabDropTreeData data = sortCol[i];
				if (data.ParentID == parentID)
				{
					if (((!this.selOption.ActiveOnly) || (data.Archived == false)))
					{

						if (selOption.Matches(data))
						{
							String Text = data.Name;

							if (selOption.ShowText != "")
								Text = data.ParseText(selOption.ShowText);

							TreeNode node = new TreeNode(Text);
							node.ImageIndex = data.ImageID + Offset;
							node.SelectedImageIndex = data.ImageID + Offset;
							node.Tag = new CWTabTag(false, data.ID, data);

							if (data.Archived || ForceArchived)
								node.ForeColor = fArchivedItemForeColor;
							else
								node.ForeColor = fItemForeColor;

							parentNode.Nodes.Add(node);
						}
					}
				}
			}
		}

		private void cbCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (IgnoreSelectionChange == true)
				return;

			DoReload();
		}

		/// <summary>
		/// Expanded state must be saved before Clear, because afterwards there are no nodes left to
		/// read. With DBConnection null the tree is left empty. Collection mode is chosen whenever
		/// ClassCollection is set. The root is always expanded, whatever its saved state.
		/// </summary>
		protected override void DoReload()
		{
			SaveExpanded();

			tree.Nodes.Clear();

			if (DBConnection == null)
				return;

			if ((cbCombo.SelectedIndex >= 0) && (cbCombo.SelectedIndex < DBConnection.options.Count))
				selOption = DBConnection.options[cbCombo.SelectedIndex];

			TreeNode rootNode = null;

			if (fAddRootNode)
			{
				rootNode = new TreeNode(fRootNodeText);
				rootNode.Tag = new CWTabTag(true, -1, RootNodeObject);

				rootNode.ImageIndex = fRootNodeImageIndex + Offset;
				rootNode.SelectedImageIndex = fRootNodeImageIndex + Offset;

				tree.Nodes.Add(rootNode);
			}

			if (DBConnection.ClassCollection != null)
				LoadFromCollection(rootNode);
			else
				LoadFromDatabaseRecursive(rootNode, 0);

			if (rootNode != null)
				rootNode.Expand();

			RedoExpanded();
		}

		/// <summary>
		/// Only scrolls to the node holding ex.Item; it does not rebuild the tree.
		/// </summary>
		protected override void DoReloadEx(CWTabSetReloadEventArgs ex)
		{
			if (ex != null)
			{
				EnsureNodeVisible(tree.Nodes, ex.Item);
			}
		}

		/// <summary>
		/// Tag data is compared by reference, so ex.Item must be the very object stored when the
		/// node was built. A match returns only from its own level, so outer levels go on searching
		/// their later siblings.
		/// </summary>
		private void EnsureNodeVisible(TreeNodeCollection nodes, CWTabDropTreeData data)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				CWTabTag tag = nodes[i].Tag as CWTabTag;
				if (tag.Data == data)
				{
					nodes[i].EnsureVisible();
					return;
				}
				EnsureNodeVisible(nodes[i].Nodes, data);
			}
		}

		private void CWTabDropTree_SizeChanged(object sender, EventArgs e)
		{
			// The tree starts at y 41, below the combo at y 20 with height 21, so it gets the full
			// width and the height minus 41; a control 141 high gives 100, matching the designer
			// size.
			tvView.Size = new Size(ClientRectangle.Width, ClientRectangle.Height - 41);
		}

		private void tvView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (AfterSelect != null)
			{
				AfterSelect(this, new CWTabDropTreeEventArgs(e));
			}
		}

		private void tvView_DragDrop(object sender, DragEventArgs e)
		{
			// Reads the dragged node back under the Serializable format. Any other data, a drop
			// off every node, or a drop onto the node itself ends without a change.
			TreeNode nodeOriginal = e.Data.GetData(DataFormats.Serializable) as TreeNode;

			if (nodeOriginal == null)
				return;

			// Drop coordinates are in screen space and must be converted before hit testing.
			Point point = tvView.PointToClient(new Point(e.X, e.Y));

			TreeViewHitTestInfo tvhti = tvView.HitTest(point);

			if (tvhti.Node == null)
				return;

			if (tvhti.Node == nodeOriginal)
			{
				AwaitingDrag = false;
				return;
			}

			AwaitingDrag = false;

			for (TreeNode n = tvhti.Node.Parent; n != null; n = n.Parent)
				if (n == nodeOriginal)
					return;

			CWTabDropTreeMovedEventArgs args = new CWTabDropTreeMovedEventArgs(nodeOriginal, tvhti.Node);

			CWTabTag tagto = tvhti.Node.Tag as CWTabTag;
			CWTabTag tagfrom = nodeOriginal.Tag as CWTabTag;

			if ((tagto == null) || (tagfrom == null))
				return;

			// Sets the default for Cancel. Manual cancels, so only a BeforeItemMove handler that
			// clears Cancel lets the move happen. AllowMoveBetweenParents allows only an item
			// dropped onto a group, and AllowMoveToParents allows anything dropped onto a group.
			switch (fAllowDropType)
			{
				case CWTabDropTreeAllowDropType.Manual:
					args.Cancel = true;
					break;
				case CWTabDropTreeAllowDropType.AllowAll:
					args.Cancel = false;
					break;
				case CWTabDropTreeAllowDropType.AllowMoveBetweenParents:
					args.Cancel = true;

					if (tagto.ClassNode == true && tagfrom.ClassNode == false)
						args.Cancel = false;
					break;
				case CWTabDropTreeAllowDropType.AllowMoveToParents:
					args.Cancel = true;

					if (tagfrom != null)
						if (tagto != null)
							if (tagto.ClassNode == true)
								args.Cancel = false;
					break;
			}

			if (BeforeItemMove != null)
				BeforeItemMove(this, args);

			if (args.Cancel == true)
				return;

			// The node becomes the target's last child; it is sorted only on the database path
			// below.
			if (nodeOriginal.Parent != null)
				nodeOriginal.Parent.Nodes.Remove(nodeOriginal);
			else
				tvView.Nodes.Remove(nodeOriginal);

			tvhti.Node.Nodes.Add(nodeOriginal);

			// The dragged node's kind picks the table that gets its new parent ID; a drop onto the
			// root writes 0, the top level.
			if (UpdateDatabase == true)
			{
				String strSQL;
				int parentID = (tagto.NodeID == -1) ? 0 : tagto.NodeID;

				if (tagfrom.ClassNode)
				{
					strSQL = "UPDATE " + DBConnection.Classes.TableName +
						" SET " + DBConnection.Classes.ParentField + " = " + parentID +
						" WHERE " + DBConnection.Classes.IDField + " = " + tagfrom.NodeID;
				}
				else
				{
					strSQL = "UPDATE " + DBConnection.Items.TableName +
						" SET " + DBConnection.Items.ParentField + " = " + parentID +
						" WHERE " + DBConnection.Items.IDField + " = " + tagfrom.NodeID;
				}

				CWDatabase.ExecuteQuery(strSQL);

				if (SortNodes)
					SortTreeNode(tvhti.Node);
			}

			// Runs only when both collections exist; the dragged object's parent becomes the
			// target data's ID, and only its Parent field is saved.
			if (UpdateCollections == true && DBConnection.ItemCollection != null && DBConnection.ClassCollection != null && tagto.Data != null)
			{
				tagfrom.Data.SetParent(tagto.Data.ID);
				tagfrom.Data.Save("Parent");
			}

			if (AfterItemMove != null)
				AfterItemMove(this, args);

		}

		private void tvView_DragOver(object sender, DragEventArgs e)
		{
		}

		private void tvView_MouseDown(object sender, MouseEventArgs e)
		{
			TreeViewHitTestInfo info = tvView.HitTest(e.X, e.Y);

			// A right click selects the node under the pointer, so a context menu acts on it, and
			// it never arms a drag.
			if(e.Button == MouseButtons.Right)
			{
				if (info.Node != null)				
					tvView.SelectedNode = info.Node;
				return;
			}

			if (info.Node == null)
				return;
				
			// With a 4 by 4 drag size and a press at (100, 50), the rectangle spans (98, 48) to
			// (102, 52).
			preDragRect = new Rectangle(new Point(e.X - (SystemInformation.DragSize.Width / 2), e.Y - (SystemInformation.DragSize.Height / 2)), SystemInformation.DragSize);
			lastNode = info.Node;
			AwaitingDrag = true;
		}

		private void tvView_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing the button before the pointer leaves the rectangle cancels the pending
			// drag.
			AwaitingDrag = false;
		}

		private void tvView_DragEnter(object sender, DragEventArgs e)
		{
			// Move is always offered first; subscribers receive the inner tree as sender and may
			// change e.Effect.
			e.Effect = DragDropEffects.Move;
			if (DragEnter != null)
				DragEnter(sender, e);

		}

		private void tvView_DragLeave(object sender, EventArgs e)
		{

		}

		private void tvView_MouseMove(object sender, MouseEventArgs e)
		{
			if (!AwaitingDrag)
				return;

			if (!preDragRect.Contains(e.X, e.Y))
			{
				Trace.TraceInformation("MouseMove (" + e.X + ", " + e.Y + ") - DRAG STARTED");
				// DoDragDrop blocks until the drop ends, so the flag is also cleared here after
				// DragDrop has already run.
				tvView.DoDragDrop(lastNode, DragDropEffects.Move);
				AwaitingDrag = false;
			}
		}

		private void tvView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (AfterLabelEdit != null)
				AfterLabelEdit(sender, e);
		}

		private void tvView_DoubleClick(object sender, EventArgs e)
		{
			if (DoubleClick != null)
				DoubleClick(this, e);
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView tvView;
		private System.Windows.Forms.ComboBox cbCombo;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tvView = new System.Windows.Forms.TreeView();
			this.cbCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// tvView
			// 
			this.tvView.AllowDrop = true;
			this.tvView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tvView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvView.Location = new System.Drawing.Point(0, 41);
			this.tvView.Name = "tvView";
			this.tvView.Size = new System.Drawing.Size(385, 100);
			this.tvView.TabIndex = 0;
			this.tvView.DragLeave += new System.EventHandler(this.tvView_DragLeave);
			this.tvView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvView_AfterLabelEdit);
			this.tvView.DoubleClick += new System.EventHandler(this.tvView_DoubleClick);
			this.tvView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvView_MouseUp);
			this.tvView.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvView_DragDrop);
			this.tvView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvView_AfterSelect);
			this.tvView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvView_MouseMove);
			this.tvView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvView_MouseDown);
			this.tvView.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvView_DragEnter);
			this.tvView.DragOver += new System.Windows.Forms.DragEventHandler(this.tvView_DragOver);
			// 
			// cbCombo
			// 
			this.cbCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cbCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbCombo.ForeColor = System.Drawing.Color.DarkBlue;
			this.cbCombo.FormattingEnabled = true;
			this.cbCombo.Location = new System.Drawing.Point(0, 20);
			this.cbCombo.Name = "cbCombo";
			this.cbCombo.Size = new System.Drawing.Size(385, 21);
			this.cbCombo.TabIndex = 1;
			this.cbCombo.SelectedIndexChanged += new System.EventHandler(this.cbCombo_SelectedIndexChanged);
			// 
			// CWTabDropTree
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbCombo);
			this.Controls.Add(this.tvView);
			this.Name = "CWTabDropTree";
			this.Size = new System.Drawing.Size(385, 141);
			this.SizeChanged += new System.EventHandler(this.CWTabDropTree_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}

	#region "DropTree EventHandlers"
	/// <summary>
	/// Flattens a selection into the kind and ID from the node's CWTabTag and the parent's ID.
	/// Missing tags leave false and 0, and top-level nodes keep ParentID 0, the same value the
	/// database path uses for the top level.
	/// </summary>
	public class CWTabDropTreeEventArgs
	{
		public TreeViewAction Action;
		public TreeNode Node;

		public bool ClassNode;
		public int ItemID;
		public int ParentID;

		public CWTabDropTreeEventArgs()
		{

		}

		public CWTabDropTreeEventArgs(TreeViewEventArgs tvea)
		{
			Action = tvea.Action;
			Node = tvea.Node;

			if (((Node.Parent) != null))
			{
				CWTabTag tag = Node.Parent.Tag as CWTabTag;

				if (tag != null)
					ParentID = tag.NodeID;
			}

			CWTabTag tag1 = Node.Tag as CWTabTag;

			if (tag1 != null)
			{
				ClassNode = tag1.ClassNode;
				ItemID = tag1.NodeID;
			}
		}
	}

	/// <summary>
	/// Cancel is the only field read back after BeforeItemMove; the rest describe the move. Null
	/// nodes or missing tags leave the defaults.
	/// </summary>
	public class CWTabDropTreeMovedEventArgs
	{
		public bool fromIsClass;
		public int fromID;
		public TreeNode fromNode;
		public bool toIsClass;
		public int toID;
		public TreeNode toNode;

		public bool Cancel;

		public CWTabDropTreeMovedEventArgs()
		{

		}

		public CWTabDropTreeMovedEventArgs(TreeNode fromNode, TreeNode toNode)
		{
			this.fromNode = fromNode;

			if (((fromNode) != null))
			{
				CWTabTag tag = fromNode.Tag as CWTabTag;

				if (tag != null)
				{
					fromIsClass = tag.ClassNode;
					fromID = tag.NodeID;
				}
			}

			this.toNode = toNode;

			if (((toNode) != null))
			{
				CWTabTag tag1 = toNode.Tag as CWTabTag;

				if (tag1 != null)
				{
					toIsClass = tag1.ClassNode;
					toID = tag1.NodeID;
				}
			}
		}
	}
	#endregion
}
