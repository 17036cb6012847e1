/*
 * A borderless pop-up form that opens just below the control given to the constructor and shows
 * one button per CreateItem call, in index order. Clicking a button keeps its command in
 * SelectedCommand and closes the form with DialogResult.OK; the form also closes when it loses
 * the focus. Subclasses add their items in their constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWDropForm : Form
	{
		private string fSelectedCommand = "";

		/// <summary>
		/// The command of the button clicked; "" until one is.
		/// </summary>
		public string SelectedCommand
		{
			get { return fSelectedCommand; }
		}

		public CWDropForm(Control parent)
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.BackColor = Color.PowderBlue;
			this.ClientSize = new Size(200, 4);
			if (parent != null)
				this.Location = parent.PointToScreen(new Point(0, parent.Height));
			this.Deactivate += new EventHandler(this.CWDropForm_Deactivate);
		}

		protected void CreateItem(int index, string text, string command)
		{
			Button b = new Button();
			b.FlatStyle = FlatStyle.Popup;
			b.BackColor = Color.AliceBlue;
			b.Text = text;
			b.Tag = command;
			b.TabIndex = index;
			b.Bounds = new Rectangle(2, 2 + index * 24, 196, 24);
			b.Click += new EventHandler(this.item_Click);
			this.Controls.Add(b);
			if (b.Bottom + 2 > this.ClientSize.Height)
				this.ClientSize = new Size(200, b.Bottom + 2);
		}

		private void item_Click(object sender, EventArgs e)
		{
			fSelectedCommand = (string)((Button)sender).Tag;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CWDropForm_Deactivate(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
