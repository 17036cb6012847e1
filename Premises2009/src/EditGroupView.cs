/*
 * Provides an abstract editor for a group item of type T that adds a "Sub-group of" combo to the
 * base item editor and keeps the edited item's parent in step with it. AddRow builds the combo.
 * Initialise and DoPassAction fill it through the subclass's LoadClasses. ShowRow and RowShown
 * select the current parent or fall back to the first entry. LoadingData is raised around each
 * reload so that the combo's selection handler does not write a parent while the list is being
 * rebuilt. Once it is lowered, a choice sets the parent and saves it at once for an item that
 * already has an ID.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a group of T (EditCustomerClassView, EditLocationClassView): an item of EditItemView with a
	/// row for the group it is a sub-group of. A kind gives the group's parent and loads the groups offered.
	/// </summary>
	public abstract class EditGroupView<T> : EditItemView where T : PremisesData
	{
		private Label label2;
		protected CWImageComboBox cbClass;

		protected EditGroupView(CWTabDropTreeDataActionHandler handler) : base(handler)
		{
			label4.Text = "Group Name";
		}

		protected abstract T ParentGroup { get; }
		/// <summary>Loads the groups an item can be a sub-group of into cbClass.</summary>
		protected abstract void LoadClasses();

		protected override string ImageField { get { return "Image.Name"; } }

		protected override void EnableControls(bool enabled)
		{
			base.EnableControls(enabled);
			cbClass.Enabled = enabled;
		}

		public override void Initialise()
		{
			base.Initialise();
			LoadingData = true;
			LoadClasses();
			LoadingData = false;
		}

		protected override void CheckItem()
		{
			// The question is asked only for a saved item (ID not 0) under an archived parent
			// while the view is not read-only. Cancel narrows the combo to that one parent and
			// locks the view. Yes asks for the parent to be reactivated and then reloads the list.
			if (Edited.ID != 0 && ParentGroup != null && ParentGroup.Archived && !ReadOnly)
			{
				EditingChildOfArchivedItemDialog d = new EditingChildOfArchivedItemDialog();
				switch (d.ShowDialog(Kind.ToLower(), Edited.Name))
				{
					case DialogResult.Cancel:
						cbClass.Items.Clear();
						cbClass.Items.Add(new CWImageComboBoxItem(ParentGroup.Name, ParentGroup.IconImage.InternalImage, ParentGroup));
						SetReadOnly(true);
						break;
					case DialogResult.Yes:
						RequestAction(ParentGroup, Command + ".activate");
						LoadClasses();
						break;
				}
			}
		}

		protected override void ShowRow()
		{
			cbClass.SelectedIndex = cbClass.FindObject(ParentGroup);
		}

		protected override void RowShown()
		{
			if (cbClass.SelectedIndex == -1 && cbClass.Items.Count > 0) cbClass.SelectedIndex = 0;
		}

		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (Item is T)
			{
				LoadingData = true;
				LoadClasses();
				cbClass.SelectedIndex = cbClass.FindObject(ParentGroup);
				LoadingData = false;
				// LoadingData is already false here, so setting index 0 fires
				// cbClass_SelectedIndexChanged, which assigns and saves the new parent; that is
				// the automatic re-assignment the message reports.
				if (cbClass.SelectedIndex == -1)
				{
					if (cbClass.Items.Count > 0) cbClass.SelectedIndex = 0;
					RequestAction(this, "window.show");
					Application.DoEvents();
					string kind = Kind.ToLower();
					// The message title keeps Kind's first character as given and lower-cases the
					// rest.
					MessageBox.Show("The group this " + kind + " belonged to has been deleted. The " + kind + " has been re-assigned automatically.", Kind.Substring(0, 1) + kind.Substring(1) + " deleted", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			return base.DoPassAction(Item, Action, Data);
		}

		protected override int AddRow()
		{
			this.label2 = new Label();
			this.cbClass = new CWImageComboBox();
			this.tabDetails.Controls.Add(this.label2);
			this.tabDetails.Controls.Add(this.cbClass);
			this.label2.BackColor = Color.Transparent;
			this.label2.Location = new Point(11, 55);
			this.label2.Name = "label2";
			this.label2.Size = new Size(100, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Sub-group of";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.cbClass.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbClass.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbClass.FormattingEnabled = true;
			this.cbClass.ItemHeight = 20;
			this.cbClass.Location = new Point(117, 57);
			this.cbClass.Name = "cbClass";
			this.cbClass.NonSelectableForeColor = Color.Gray;
			this.cbClass.Size = new Size(329, 26);
			this.cbClass.TabIndex = 2;
			this.cbClass.SelectedIndexChanged += new EventHandler(this.cbClass_SelectedIndexChanged);
			return 32;
		}

		private void cbClass_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selection changes made while LoadClasses refills the list are ignored here.
			if (LoadingData) return;
			if (cbClass.SelectedIndex == -1) return;
			CWImageComboBoxItem i = cbClass.Items[cbClass.SelectedIndex] as CWImageComboBoxItem;
			if (i == null) return;
			// Tag is cast with as, so an entry whose Tag is not a T sets a null parent.
			Edited.SetParent(i.Tag as T);
			// A new item (ID 0) gets the parent set in memory but not saved here.
			if (Edited.ID > 0) Edited.Save("Parent.Name");
		}
	}
}
