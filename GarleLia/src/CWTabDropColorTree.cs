/*
 * Displays groups and their items in an owner-drawn tree, and rebuilds it whenever the view option
 * picked in the combo box changes. DoReload first records which group nodes are open and clears
 * the tree. It then builds nodes either from the in-memory class and item collections, when both
 * exist, or from recursive database queries, and finally re-expands the recorded groups. Every
 * node's Tag is a CWTabTag that records whether the node is a group and its ID; expansion
 * tracking, drop rules and parent updates all depend on it. The mouse handlers start a drag once
 * the pointer leaves a small rectangle around the press point. The drop handler applies the
 * AllowDropType rule, lets BeforeItemMove override it, moves the node and can write the new parent
 * back.
 */
namespace GarleLia {
	using System;
	using System.Data;
	using System.Text;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using CWSystem2;

	/// <summary>
	/// CWTabDropColorTree Control
	/// </summary>
	public class CWTabDropColorTree : CWTabBase {
		private IContainer components;
		private TreeView tvView;
		private ComboBox cbCombo;
		/// <summary>
		/// Set while LoadFromDatabase refills the combo box, so the SelectedIndexChanged handler
		/// does not rebuild the tree for each intermediate change.
		/// </summary>
		private bool IgnoreSelectionChange = false;
		/// <summary>
		/// Only collection loading honours this flag. Database loading drops groups with no
		/// children whatever its value.
		/// </summary>
		private bool fOnlyShowUsedNodes = false;
		private bool fAddRootNode = false;
		private Color fClassForeColor = Color.Black;
		private Color fItemForeColor = Color.Blue;
		private Color fArchivedItemForeColor = Color.Gray;
		private string fRootNodeText = "(ROOT)";
		private bool fSplitLines = false;
		private string fSplitChars = " -- ";
		private Font fSecondaryFont = null;
		private Color fSecondaryColor = Color.Transparent;
		private int fRootNodeImageIndex = 0;
		/// <summary>
		/// Stored as the Data of the synthetic root node's tag, so drop handling can read it like
		/// any other group's data.
		/// </summary>
		public CWTabDropTreeData RootNodeObject = null;
		/// <summary>
		/// Collection loading reads this option directly, so a valid option must have been chosen
		/// before it runs. DoReload keeps the previous value when the combo index is out of range.
		/// </summary>
		private CWTabDropTreeOption selOption;
		/// <summary>
		/// IDs of expanded group nodes, kept across reloads. An ID is removed only when its group
		/// is present and collapsed, so a group that vanishes and later returns opens again.
		/// </summary>
		private ArrayList arrExpanded;
		/// <summary>
		/// Node under the pointer at the last left press. It is the node handed to DoDragDrop.
		/// </summary>
		private TreeNode lastNode;
		/// <summary>
		/// True from a left press on a node until release, drag start or drop.
		/// </summary>
		private bool AwaitingDrag;


		/// <summary>
		/// OnlyShowUsedNodes Property
		/// </summary>
		public bool OnlyShowUsedNodes {
			get {
				return fOnlyShowUsedNodes;
			}
			set {
				fOnlyShowUsedNodes = value;
				// Unlike the other reloading properties, this one rebuilds through Reload rather
				// than DoReload.
				Reload();
			}
		}


		/// <summary>
		/// ClassForeColor Property
		/// </summary>
		public Color ClassForeColor {
			get {
				return fClassForeColor;
			}
			set {
				// Applied only to nodes created by later loads. Existing nodes keep their colour
				// until the next reload.
				fClassForeColor = value;
			}
		}


		/// <summary>
		/// ItemForeColor Property
		/// </summary>
		public Color ItemForeColor {
			get {
				return fItemForeColor;
			}
			set {
				fItemForeColor = value;
			}
		}


		/// <summary>
		/// ArchivedItemForeColor Property
		/// </summary>
		public Color ArchivedItemForeColor {
			get {
				return fArchivedItemForeColor;
			}
			set {
				// DrawNode finds archived rows by comparing a node's ForeColor with this value. It
				// should therefore match the colour the current nodes were loaded with.
				fArchivedItemForeColor = value;
			}
		}


		/// <summary>
		/// AddRootNode Property
		/// </summary>
		public bool AddRootNode {
			get {
				return fAddRootNode;
			}
			set {
				fAddRootNode = value;
				// Rebuilds at once so the root node appears or disappears.
				DoReload();
			}
		}


		/// <summary>
		/// RootNodeText Property
		/// </summary>
		public string RootNodeText {
			get {
				return fRootNodeText;
			}
			set {
				fRootNodeText = value;
				DoReload();
			}
		}


		/// <summary>
		/// SplitLines Property
		/// </summary>
		public bool SplitLines {
			get {
				return fSplitLines;
			}
			set {
				// Read only while drawing. ItemHeight stays fixed, so the sub-lines share the row
				// height equally.
				fSplitLines = value;
			}
		}


		/// <summary>
		/// SplitChars Property
		/// </summary>
		public string SplitChars {
			get {
				return fSplitChars;
			}
			set {
				// The separator is not drawn. Only the text between occurrences is shown, one
				// piece per sub-line.
				fSplitChars = value;
			}
		}


		/// <summary>
		/// SecondaryFont Property
		/// </summary>
		public Font SecondaryFont {
			get {
				return fSecondaryFont;
			}
			set {
				// Applies to every split line after the first. Null keeps the control's Font.
				fSecondaryFont = value;
			}
		}


		/// <summary>
		/// SecondaryColor Property
		/// </summary>
		public Color SecondaryColor {
			get {
				return fSecondaryColor;
			}
			set {
				// Transparent means the secondary lines use the node's own ForeColor.
				fSecondaryColor = value;
			}
		}


		/// <summary>
		/// RootNodeImageIndex Property
		/// </summary>
		public int RootNodeImageIndex {
			get {
				return fRootNodeImageIndex;
			}
			set {
				fRootNodeImageIndex = value;
				DoReload();
			}
		}


		public event NodeLabelEditEventHandler AfterLabelEdit;
		public event EventHandler DoubleClick;


		/// <summary>
		/// Holds the considered selected node
		/// </summary>
		public TreeNode SelectedNode {
			get {
				// Right-clicking a node also sets this, in the MouseDown handler.
				return tvView.SelectedNode;
			}
		}

		/// <summary>
		/// ContextMenuStrip used in the TreeView
		/// </summary>
		public ContextMenuStrip ContextMenuStrip {
			get {
				return tvView.ContextMenuStrip;
			}
			set {
				// Assigned to the inner TreeView, so the menu opens over the tree area, after a
				// right click has selected the node under it.
				tvView.ContextMenuStrip = value;
			}
		}

		private CWTabDropTreeAllowDropType fAllowDropType = CWTabDropTreeAllowDropType.Manual;
		/// <summary>
		/// Determines what movements are allowed automatically
		/// </summary>
		public CWTabDropTreeAllowDropType AllowDropType {
			get {
				return fAllowDropType;
			}
			set {
				// The default, Manual, cancels every drop unless a BeforeItemMove handler clears
				// Cancel.
				fAllowDropType = value;
			}
		}

		private bool fUpdateDatabase = false;
		/// <summary>
		/// If set to true, refreshing the tree will update the
		/// database record for the parent of each node
		/// </summary>
		public bool UpdateDatabase {
			get {
				return fUpdateDatabase;
			}
			set {
				// Read only in the drop handler. When true, a completed move issues an UPDATE that
				// sets the moved row's parent field to the target node's ID.
				fUpdateDatabase = value;
			}
		}


		private bool fUpdateCollections = true;
		/// <summary>
		/// If set to true and Collections are being used the
		/// underlying collection items parent will be updated as well
		/// </summary>
		public bool UpdateCollections {
			get {
				return fUpdateCollections;
			}
			set {
				// Applied only when both collections exist. The moved node's data gets the
				// target's ID as parent and is saved with "Parent".
				fUpdateCollections = value;
			}
		}


		private bool fSortNodes = false;
		/// <summary>
		/// Determines whether the system will sort the nodes
		/// alphabetically after a drag and drop
		/// </summary>
		public bool SortNodes {
			get {
				return fSortNodes;
			}
			set {
				// Turning the flag on sorts the whole tree immediately; turning it off leaves the
				// current order. After a drop, resorting happens only inside the UpdateDatabase
				// branch.
				fSortNodes = value;
				if(fSortNodes) {
					for(int i = 0; i < tvView.Nodes.Count; i++) {
						SortNodesRecurse(tvView.Nodes[i]);
					}
				}
			}
		}

		private CWTabDropTreeMovedEventHandler BeforeMoveEvent;
		public event CWTabDropTreeMovedEventHandler BeforeItemMove {
			add {
				// Raised after the AllowDropType rule has set Cancel, so handlers can allow or
				// refuse a move whatever the rule chose.
				BeforeMoveEvent += value;
			}
			remove {
				BeforeMoveEvent -= value;
			}
		}

		private CWTabDropTreeMovedEventHandler AfterMoveEvent;
		public event CWTabDropTreeMovedEventHandler AfterItemMove {
			add {
				AfterMoveEvent += value;
			}
			remove {
				AfterMoveEvent -= value;
			}
		}

		/// <summary>
		/// Falls back to the control's own Tag when no node is selected.
		/// </summary>
		public override object GetSelectedTag() {
			if(SelectedNode == null)
				return Tag;
			return SelectedNode.Tag;
		}

		/// <summary>
		/// Post-order walk: each node's children are sorted before the node's own child list.
		/// </summary>
		private void SortNodesRecurse(TreeNode node) {
			for(int i = 0; i < node.Nodes.Count; i++) {
				SortNodesRecurse(node.Nodes[i]);
			}
			SortTreeNode(node);
		}

		public void SortTreeNode(TreeNode node) {
			// A node with zero or one child is already in order.
			if(node.Nodes.Count < 2) return;
			// Save expanded flag
			bool bExpanded = node.IsExpanded;
			// Create array of original nodes
			TreeNode[] origNodes = new TreeNode[node.Nodes.Count];
			// References are copied out first because Clear below empties the collection they are
			// read from.
			for(int i = 0; i < node.Nodes.Count; i++) {
				origNodes[i] = node.Nodes[i];
			}
			// Sort Nodes
			bool swapped = true;
			// Bubble sort by Text with the current culture's string comparison. Equal texts are
			// never swapped, so their order is kept. For "C","A","B", the first pass gives
			// "A","B","C" and the second pass finds no swap.
			while(swapped) {
				swapped = false;
				for(int i = 0; i < origNodes.Length - 1; i++) {
					if(origNodes[i].Text.CompareTo(origNodes[i + 1].Text) > 0) {
						TreeNode tmp = origNodes[i];
						origNodes[i] = origNodes[i + 1];
						origNodes[i + 1] = tmp;
						swapped = true;
					}
				}
			}
			// Add new sorted nodes
			node.Nodes.Clear();
			for(int i = 0; i < origNodes.Length; i++) {
				node.Nodes.Add(origNodes[i]);
			}
			// Emptying the child list leaves the node collapsed, so the saved flag is used to
			// reopen it.
			if(bExpanded) node.Expand();
		}

		// We need this to determine if a drag and drop is in our future
		private Rectangle preDragRect = new Rectangle(0, 0, 0, 0);

		/// <summary>
		/// Tree Property - TreeView Interface
		/// </summary>
		public TreeView tree {
			get {
				return tvView;
			}
		}


		/// <summary>
		/// Combo Property - ComboBox Interface
		/// </summary>
		public ComboBox combo {
			get {
				return cbCombo;
			}
		}


		/// <summary>
		/// CWTabDropColorTree Constructor
		/// </summary>
		public CWTabDropColorTree() {
			
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			// Gives the inner tree to the base class as its internal control.
			fInternalControl = this.tree;

			// InitializeComponent has already set Name, so this is the control's type name unless
			// it is renamed later.
			fText = this.Name;
			arrExpanded = new ArrayList();

			this.Invalidate();
		}


		public event CWTabDropTreeEventHandler AfterSelect;
		public event DragEventHandler DragEnter;


		public override bool LoadFromDatabase() {
			
			// Prevent recursive reloads
			IgnoreSelectionChange = true;

			// Reload ComboBox
			cbCombo.Items.Clear();
			// Combo entries follow DBConnection.options one for one. DoReload relies on this to
			// map the selected index back to an option.
			for(int i = 0; i < DBConnection.options.Count; i++) {
				cbCombo.Items.Add(DBConnection.options[i].OptionText);
			}

			// Allow reloads
			IgnoreSelectionChange = false;

			// If we have any options, select one
			if(cbCombo.Items.Count > 0) {
				// Clearing the items reset the selection, so this assignment raises
				// SelectedIndexChanged and performs the actual tree load.
				cbCombo.SelectedIndex = 0;
			}

			return true;
		}


		public override void SetImageList(ImageList list, int Offset) {
		}

		private CWTabDropTreeDataCollection groupsCopy = null;


		/// <summary>
		/// Saves the current expanded nodes tags
		/// </summary>
		private void SaveExpanded() {
			// Must run while the old nodes still exist, because it reads IsExpanded from the live
			// nodes.
			for(int i = 0; i < tree.Nodes.Count; i++) {
				SaveExpandedRecurse(tree.Nodes[i]);

			}
		}
		private void SaveExpandedRecurse(TreeNode parentNode) {
			CWTabTag tag = parentNode.Tag as CWTabTag;
			// The walk descends only through group nodes. Item nodes and untagged nodes end it.
			if(tag != null && tag.ClassNode) {
				if(parentNode.IsExpanded) {
					if(arrExpanded.Contains(tag.NodeID) == false)
						arrExpanded.Add(tag.NodeID);
				} else {
					// ArrayList Contains and Remove compare with Equals, so boxed IDs match by
					// value.
					arrExpanded.Remove(tag.NodeID);
				}
				for(int i = 0; i < parentNode.Nodes.Count; i++) {
					SaveExpandedRecurse(parentNode.Nodes[i]);
				}
			}
		}

		/// <summary>
		/// Expands the nodes saved with the SaveExpanded function.
		/// Note: this function only restores the expansion for Group
		/// (class) nodes.
		/// </summary>
		private void RedoExpanded() {
			for(int i = 0; i < tree.Nodes.Count; i++) {
				RedoExpandedRecurse(tree.Nodes[i]);
			}
		}
		private void RedoExpandedRecurse(TreeNode parentNode) {
			CWTabTag tag = parentNode.Tag as CWTabTag;
			if(tag != null && tag.ClassNode) {
				// A parent is expanded before its children are visited, so nested groups open from
				// the top down.
				if(arrExpanded.Contains(tag.NodeID))
					parentNode.Expand();
				for(int i = 0; i < parentNode.Nodes.Count; i++) {
					RedoExpandedRecurse(parentNode.Nodes[i]);
				}
			}
		}

		/// <summary>
		/// Issues one query per group and level, ordered by text, starting with parent ID 0 for the
		/// top level. It returns false as soon as a query yields no DataSet; nodes added before
		/// that stay in the tree.
		/// </summary>
		private bool LoadFromDatabaseRecursive(TreeNode parentNode, int subClass) {
			string query = "SELECT * FROM " + DBConnection.Classes.TableName + " WHERE " + DBConnection.Classes.ParentField +
				" = " + subClass + " ORDER BY " + DBConnection.Classes.TextField;
			DataSet dsClasses = CWDatabase.GetDataSet(query);
			if(dsClasses == null) return false;


			for(int i = 0; i < dsClasses.Tables[0].Rows.Count; i++) {
				DataRow dr = dsClasses.Tables[0].Rows[i];
				TreeNode tn = new TreeNode(CWDatabase.GetString(dr, DBConnection.Classes.TextField));
				tn.ForeColor = this.fClassForeColor;
				if(DBConnection.Classes.IconField != "") {
					int image = CWDatabase.GetInt(dr, DBConnection.Classes.IconField);
					tn.ImageIndex = image;
					tn.SelectedImageIndex = image;
				}
				int id = CWDatabase.GetInt(dr, DBConnection.Classes.IDField);
				tn.Tag = new CWTabTag(true, id);

				// Items are loaded before subgroups, so a group lists its items ahead of its child
				// groups.
				LoadItemsFromDatabase(tn, id);

				if(LoadFromDatabaseRecursive(tn, id) == false) {
					return false;
				}

				// A group is attached only if it has items or non-empty subgroups, so empty
				// branches never appear.
				if(tn.Nodes.Count > 0) {
					if(parentNode == null)
						tree.Nodes.Add(tn);
					else
						parentNode.Nodes.Add(tn);
				}
			}

			return true;
		}

		/// <summary>
		/// Loads the items of one group. The selected option's WhereClause, when present, is ANDed
		/// onto the parent filter.
		/// </summary>
		private void LoadItemsFromDatabase(TreeNode parentNode, int parentID) {
			string query = "SELECT * FROM " + DBConnection.Items.TableName + " WHERE " + DBConnection.Items.ParentField +
				" = " + parentID;
			// Add WHERE if there is one
			if(selOption != null && selOption.WhereClause != "") {
				query += " AND " + selOption.WhereClause;
			}
			query += " ORDER BY " + DBConnection.Items.TextField;
			DataSet dsItems = CWDatabase.GetDataSet(query);
			if(dsItems == null) return;

			for(int i = 0; i < dsItems.Tables[0].Rows.Count; i++) {
				DataRow dr = dsItems.Tables[0].Rows[i];

				string text = "###ERROR###";
				// Check if text needs to be parsed
				if(selOption != null) {
					// An empty ShowText shows the text column as stored. Otherwise the row's
					// values are substituted into the ShowText template.
					if(selOption.ShowText == "") {
						text = CWDatabase.GetString(dr, DBConnection.Items.TextField);
					} else {
						text = CWString.ParseText(selOption.ShowText, null, null, null, null, dr);
					}
				} else {
					text = CWDatabase.GetString(dr, DBConnection.Items.TextField);
				}

				TreeNode tn = new TreeNode(text);
				tn.ForeColor = this.fItemForeColor;
				if(DBConnection.Items.IconField != "") {
					int image = CWDatabase.GetInt(dr, DBConnection.Items.IconField);
					tn.ImageIndex = image;
					tn.SelectedImageIndex = image;
				}
				// False marks the node as an item, so its ID refers to the items table.
				tn.Tag = new CWTabTag(false, CWDatabase.GetInt(dr, DBConnection.Items.IDField));

				parentNode.Nodes.Add(tn);
			}
		}

		/// <summary>
		/// One sorted copy of the groups is shared by every recursion level. Top-level groups are
		/// those with ParentID 0.
		/// </summary>
		private void LoadFromCollection(TreeNode parentNode) {
			
			// Copy Collection
			groupsCopy = DBConnection.ClassCollection.CreateSortedCopy(selOption.SortGroupBy, selOption.SortGroupNumeric, selOption.SortGroupDesc);

			// Call Recursive Function
			LoadFromCollectionRecursive(parentNode, 0);

		}

		/// <summary>
		/// Each call scans the whole sorted copy, so children come out in the option's group sort
		/// order, at a cost of roughly n² comparisons for n groups.
		/// </summary>
		private bool LoadFromCollectionRecursive(TreeNode parentNode, int subClass) {
			for(int i = 0; i < groupsCopy.Count; i++) {
				CWTabDropTreeData gData = groupsCopy[i];
				if(gData.ParentID == subClass) {
					string text = gData.Name;
					// With ActiveOnly set, an archived group is skipped together with all its
					// items and subgroups.
					if(selOption.ActiveOnly && gData.Archived)
						continue;
					if(selOption.HeadingText != "") {
						text = gData.ParseText(selOption.HeadingText);
					}
					TreeNode tn = new TreeNode(text);
					tn.ImageIndex = gData.ImageID;
					tn.SelectedImageIndex = gData.ImageID;
					tn.BackColor = gData.ToColor();
					if(gData.Archived) {
						tn.ForeColor = fArchivedItemForeColor;
					} else {
						tn.ForeColor = fClassForeColor;
					}
					// The group's data travels in the tag, so a drop can change its parent.
					tn.Tag = new CWTabTag(true, gData.ID, gData);

					// Load items that belong to this group
					LoadItemsFromCollection(tn, gData.ID, gData.Archived);

					// A group whose ID is 0 would match its own parent filter of 0 and recurse
					// endlessly, so its subgroups are not loaded.
					if(gData.ID != 0 && LoadFromCollectionRecursive(tn, gData.ID) == false) {
						return false;
					}

					// Check the OnlyShowUsedNodes flag
					if(!fOnlyShowUsedNodes || tn.Nodes.Count > 0) {
						if(parentNode == null)
							tree.Nodes.Add(tn);
						else
							parentNode.Nodes.Add(tn);
					}
				}
			}
			
			return true;
		}

		/// <summary>
		/// Makes a fresh sorted copy of the whole item collection for each group, then keeps only
		/// entries whose ParentID equals parentID.
		/// </summary>
		private void LoadItemsFromCollection(TreeNode parentNode, int parentID, bool ForceArchived) {

			// This case should not normaly ever happen.
			// Just in case there is a problem, this avoids
			// a crash & loop.
			if(DBConnection.ItemCollection == null)
				return;
			
			// Copy Collection
			CWTabDropTreeDataCollection nCopy = DBConnection.ItemCollection.CreateSortedCopy(selOption.SortItemBy, selOption.SortItemNumeric, selOption.SortItemDesc);

			for(int i = 0; i < nCopy.Count; i++) {
				CWTabDropTreeData sData = nCopy[i];
				if(sData.ParentID == parentID) {
					if(selOption.ActiveOnly && sData.Archived)
						continue;
					// Option-specific filtering, applied after the archived check.
					if(!selOption.Matches(sData))
						continue;
					string text = sData.Name;
					if(selOption.ShowText != "") {
						text = sData.ParseText(selOption.ShowText);
					}
					TreeNode tn = new TreeNode(text);
					tn.ImageIndex = sData.ImageID;
					tn.SelectedImageIndex = sData.ImageID;
					tn.Tag = new CWTabTag(false, sData.ID, sData);
					tn.BackColor = sData.ToColor();
					// An item counts as archived if it is itself archived or its group is.
					if(sData.Archived || ForceArchived) tn.ForeColor = fArchivedItemForeColor;
					else tn.ForeColor = fItemForeColor;

					parentNode.Nodes.Add(tn);
				}
			}
		}

		private void cbCombo_SelectedIndexChanged(object sender, EventArgs e) {
			if(IgnoreSelectionChange)
				return;
			// Any user change of view option rebuilds the tree.
			DoReload();
		}

		protected override void DoReload() {
			SaveExpanded();
			tree.Nodes.Clear();

			// With no connection the tree stays empty, but the saved expansion set is kept.
			if(DBConnection == null) {
				return;
			}

			if(cbCombo.SelectedIndex >= 0 && cbCombo.SelectedIndex < DBConnection.options.Count) {
				selOption = DBConnection.options[cbCombo.SelectedIndex];
			}

			TreeNode tnRoot = null;
			if(fAddRootNode) {
				tnRoot = new TreeNode(fRootNodeText);
				// ID -1 marks the root as a group. With UpdateDatabase on, a drop onto it writes
				// 0, the top level, as the parent ID.
				tnRoot.Tag = new CWTabTag(true, -1, RootNodeObject);
				tnRoot.ImageIndex = fRootNodeImageIndex;
				tnRoot.SelectedImageIndex = fRootNodeImageIndex;
				tnRoot.ForeColor = Color.Black;
				tree.Nodes.Add(tnRoot);
			}
			// Both collections are needed for in-memory loading; otherwise the database path is
			// used.
			if(DBConnection.ClassCollection != null && DBConnection.ItemCollection != null) {
				LoadFromCollection(tnRoot);
			} else {
				LoadFromDatabaseRecursive(tnRoot, 0);
			}
			// Make sure at least the toplevel is expanded
			tvView.Invalidate();
			// Pending window messages, painting included, are processed before the root is
			// expanded.
			Application.DoEvents();
			if(tnRoot != null) tnRoot.Expand();
			
			// Runs after the root is expanded, so saved groups under it open as well.
			RedoExpanded();
		}

		private void CWTabDropColorTree_SizeChanged(object sender, EventArgs e) {
			// The combo occupies y 20 with height 21, so the tree fills the area from y 41 to the
			// bottom.
			tvView.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 41);
		}

		private void tvView_AfterSelect(object sender, TreeViewEventArgs e) {
			// Raise our local events as well
			if(AfterSelect != null) {
				AfterSelect(this, new CWTabDropTreeEventArgs(e));
			}
		}

		private void tvView_DragDrop(object sender, DragEventArgs e) {
			// Only a TreeNode carried in the Serializable format is handled. Any other data is
			// ignored.
			TreeNode tnMove = e.Data.GetData(DataFormats.Serializable) as TreeNode;
			if(tnMove == null) return;

			Point ptClient = tvView.PointToClient(new Point(e.X, e.Y));
			TreeViewHitTestInfo hit = tvView.HitTest(ptClient);
			if(hit.Node == null) {
				return;
			}
			// Dropping a node on itself just ends the pending drag.
			if(hit.Node == tnMove) {
				this.AwaitingDrag = false;
				return;
			}

			this.AwaitingDrag = false;

			CWTabDropTreeMovedEventArgs DropArgs = new CWTabDropTreeMovedEventArgs(tnMove, hit.Node);

			// Check if this drop type is allowed
			// At this time, only the CWTabTag is safe to compare on.
			CWTabTag tagP = hit.Node.Tag as CWTabTag;
			CWTabTag tagM = tnMove.Tag as CWTabTag;
			// Both nodes need a CWTabTag, because the rules and the updates read ClassNode, NodeID
			// and Data from it.
			if(tagP == null || tagM == null) return;

			switch(fAllowDropType) {
				// Manual cancels the move, leaving a BeforeItemMove handler to allow it.
				case CWTabDropTreeAllowDropType.Manual:
					DropArgs.Cancel = true;
					break;
				case CWTabDropTreeAllowDropType.AllowAll:
					DropArgs.Cancel = false;
					break;
				// Only an item dropped onto a group passes.
				case CWTabDropTreeAllowDropType.AllowMoveBetweenParents:
					DropArgs.Cancel = true;
					if(tagP.ClassNode && !tagM.ClassNode) {
						DropArgs.Cancel = false;
					}
					break;
				// Any node dropped onto a group passes.
				case CWTabDropTreeAllowDropType.AllowMoveToParents:
					DropArgs.Cancel = true;
					if(tagM != null && tagP != null && tagP.ClassNode) {
						DropArgs.Cancel = false;
					}
					break;
			}

			if(BeforeMoveEvent != null) {
				BeforeMoveEvent(this, DropArgs);
			}

			// Check args and respond
			if(DropArgs.Cancel) {
				return;
			}

			// Otherwise... M-O-V-E
			// A node cannot be placed inside its own subtree.
			for(TreeNode tnUp = hit.Node; tnUp != null; tnUp = tnUp.Parent) {
				if(tnUp == tnMove) return;
			}
			if(tnMove.Parent != null) {
				// The node is detached from its old parent before being added under the target.
				tnMove.Parent.Nodes.Remove(tnMove);
			} else {
				tvView.Nodes.Remove(tnMove);
			}
			// Under AllowAll or a handler's approval, the target can be an item, and the moved
			// node then becomes that item's child.
			hit.Node.Nodes.Add(tnMove);

			// Check if the update database flag is set
			if(fUpdateDatabase) {
				string SQLUpdate;
				int parentID = (tagP.NodeID == -1) ? 0 : tagP.NodeID;
				// The table is chosen by the moved node's kind. The new parent ID always comes
				// from the target's tag.
				if(tagM.ClassNode) {
					SQLUpdate = "UPDATE " +
						DBConnection.Classes.TableName + " SET " +
						DBConnection.Classes.ParentField + " = " + parentID +
						" WHERE " + DBConnection.Classes.IDField + " = " + tagM.NodeID;
				} else {
					SQLUpdate = "UPDATE " +
						DBConnection.Items.TableName + " SET " +
						DBConnection.Items.ParentField + " = " + parentID +
						" WHERE " + DBConnection.Items.IDField + " = " + tagM.NodeID;
				}

				// Execute Database Update
				CWDatabase.ExecuteQuery(SQLUpdate);

				// Check if we need to resort
				if(fSortNodes) {
					SortTreeNode(hit.Node);
				}
			}

			// Check if the underlying collection needs updating
			if(fUpdateCollections && DBConnection.ItemCollection != null && DBConnection.ClassCollection != null && tagP.Data != null) {
				// Uses the Data of both tags, which only collection-loaded nodes and the root node
				// carry. Skipped when the target has no Data, as the root has without a RootNodeObject.
				tagM.Data.SetParent(tagP.Data.ID);
				tagM.Data.Save("Parent");
			}

			// Raise After Events
			if(AfterMoveEvent != null) {
				// Handlers receive the same args object that BeforeItemMove saw.
				AfterMoveEvent(this, DropArgs);
			}
		}

		private void tvView_DragOver(object sender, DragEventArgs e) {
		}

		// TreeView MouseDown needs to be overridden to manipulate the drag / drop process
		private void tvView_MouseDown(object sender, MouseEventArgs e) {
			TreeViewHitTestInfo hit = tvView.HitTest(e.X, e.Y);
			// A right click selects the node under the pointer, so context menu actions act on it.
			if(e.Button == MouseButtons.Right) {
				// Select Node
				if(hit.Node != null) {
					tvView.SelectedNode = hit.Node;
				}
			} else {
				if(hit.Node == null) return;

				// A rectangle the size of the system drag area, centred on the press. With a 4×4
				// drag size and a press at (100,50), it spans x 98–101 and y 48–51.
				preDragRect = new Rectangle(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2,
					SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);
				lastNode = hit.Node;
				this.AwaitingDrag = true;
			}
		}

		private void tvView_MouseUp(object sender, MouseEventArgs e) {
			// Releasing the button before the pointer leaves the rectangle cancels the pending
			// drag.
			this.AwaitingDrag = false;
		}

		// DragEnter and DragLeave required to set certain mouse effects (like an eyedropper)
		private void tvView_DragEnter(object sender, DragEventArgs e) {
			// Move is offered on every entry. A subscribed DragEnter handler can change it
			// afterwards.
			e.Effect = DragDropEffects.Move;

			// Raise user event
			if(DragEnter != null) {
				DragEnter(sender, e);
			}
		}
		private void tvView_DragLeave(object sender, EventArgs e) {
		}

		private void tvView_MouseMove(object sender, MouseEventArgs e) {
			if(AwaitingDrag == false) return;
			// DoDragDrop blocks until the drag ends, so the flag is cleared after it returns.
			if(!preDragRect.Contains(e.X, e.Y)) {
				Trace.TraceInformation("MouseMove (" + e.X + ", " + e.Y + ") - DRAG STARTED");
				tvView.DoDragDrop(lastNode, DragDropEffects.Move);
				AwaitingDrag = false;
			}
		}

		private void tvView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
			if(AfterLabelEdit != null) {
				// Forwards the inner tree as sender, whereas DoubleClick passes this control.
				AfterLabelEdit(sender, e);
			}
		}

		private void tvView_DoubleClick(object sender, EventArgs e) {
			if(DoubleClick != null) {
				DoubleClick(this, e);
			}
		}

		private void tvView_DrawNode(object sender, DrawTreeNodeEventArgs e) {
			Rectangle boundsWhole = e.Bounds;
			// With OwnerDrawText, e.Bounds covers only the text area. The background is widened to
			// the control's right edge so the highlight spans the row.
			Rectangle boundsWholeLine = new Rectangle(boundsWhole.Left, e.Bounds.Top, this.ClientRectangle.Width - e.Bounds.Left, e.Bounds.Height);
			if((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected) {
				e.Graphics.FillRectangle(Brushes.Silver, boundsWholeLine);
			} else {
				e.Graphics.FillRectangle(Brushes.White, boundsWholeLine);
			}
			// Only the background is drawn when the text area begins left of the client edge.
			if(e.Bounds.Left < 0) return;
			// A 16-pixel-wide swatch, inset by one pixel. With ItemHeight 18 it is 16×16. The
			// gradient runs from the node's BackColor at the top to a darker shade at the bottom.
			Rectangle boundsColor = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, 16, e.Bounds.Height - 2);
			Brush bColor = new System.Drawing.Drawing2D.LinearGradientBrush(boundsColor, e.Node.BackColor,
				CWGraphics.MakeDarkColor(e.Node.BackColor), 90f);
			e.Graphics.FillRectangle(bColor, boundsColor);
			bColor.Dispose();
			e.Graphics.DrawRectangle(Pens.Black, boundsColor);
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;

			int iLines = 1;
			ArrayList arrSubLines = new ArrayList();

			if(fSplitLines) {
				bool done = false;
				int pos = 0;
				while(!done) {
					// Splits the text on each separator. "Alpha -- Beta -- Gamma" with " -- "
					// yields Alpha, Beta and Gamma, giving iLines 3; text without a separator
					// stays one line.
					int oldpos = e.Node.Text.IndexOf(fSplitChars, pos);
					if(oldpos == -1) {
						arrSubLines.Add(e.Node.Text.Substring(pos));
						done = true;
					} else {
						arrSubLines.Add(e.Node.Text.Substring(pos, oldpos - pos));
						pos = oldpos + fSplitChars.Length;
						iLines++;
					}
				}
			} else {
				arrSubLines.Add(e.Node.Text);
			}

			int ypos = e.Bounds.Top;
			// Integer division: three lines in an 18-pixel row get 6 pixels each.
			int yHeight = e.Bounds.Height / iLines;
			for(int i = 0; i < iLines; i++) {

				Font fDraw = this.Font;
				// The first line always uses the control's Font and the node's ForeColor.
				if(i > 0 && fSecondaryFont != null) fDraw = fSecondaryFont;

				Color cDraw = e.Node.ForeColor;
				if(i > 0 && fSecondaryColor != Color.Transparent) cDraw = fSecondaryColor;
				// Archived rows draw every line in the archived colour, overriding SecondaryColor.
				if(e.Node.ForeColor == fArchivedItemForeColor) cDraw = fArchivedItemForeColor;

				// Text starts 18 pixels right of the bounds, past the 16-pixel swatch and its
				// border, and runs to 2 pixels short of the control's right edge.
				using(SolidBrush bText = new SolidBrush(cDraw)) {
					e.Graphics.DrawString((string)arrSubLines[i], fDraw, bText,
						new Rectangle(e.Bounds.Left + 18, ypos, this.ClientRectangle.Width - e.Bounds.Left - 20, yHeight), sf);
				}
				ypos += yHeight;
			}
			sf.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			// Releases the designer component container before the base class cleans up.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.tvView = new System.Windows.Forms.TreeView();
			this.cbCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// tvView
			// 
			this.tvView.AllowDrop = true;
			this.tvView.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.tvView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.tvView.ItemHeight = 18;
			this.tvView.Location = new System.Drawing.Point(0, 41);
			this.tvView.Name = "tvView";
			this.tvView.ShowNodeToolTips = true;
			this.tvView.Size = new System.Drawing.Size(385, 100);
			this.tvView.TabIndex = 0;
			this.tvView.DragLeave += new System.EventHandler(this.tvView_DragLeave);
			this.tvView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tvView_DrawNode);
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
			this.cbCombo.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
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
			// CWTabDropColorTree
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbCombo);
			this.Controls.Add(this.tvView);
			this.Name = "CWTabDropColorTree";
			this.Size = new System.Drawing.Size(385, 141);
			this.SizeChanged += new System.EventHandler(this.CWTabDropColorTree_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
