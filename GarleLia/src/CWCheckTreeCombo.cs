/*
 * A user control with a drop-down list on top and a tree view beneath it; AddNode fills the tree
 * from image combo items.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
    public class CWCheckTreeCombo : UserControl
    {
        private IContainer components;
        private ComboBox combo;
        private TreeView tree;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.combo = new System.Windows.Forms.ComboBox();
            this.tree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // combo
            // 
            this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo.FormattingEnabled = true;
            this.combo.Location = new System.Drawing.Point(0, 0);
            this.combo.Name = "combo";
            this.combo.Size = new System.Drawing.Size(250, 21);
            this.combo.TabIndex = 0;
            // 
            // tree
            // 
            this.tree.Location = new System.Drawing.Point(0, 21);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(250, 187);
            this.tree.TabIndex = 1;
            // 
            // CWCheckTreeCombo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Controls.Add(this.combo);
            this.Name = "CWCheckTreeCombo";
            this.Size = new System.Drawing.Size(250, 208);
            this.ResumeLayout(false);

        }

        public CWCheckTreeCombo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the item's text, colour and image index onto the new node and keeps the item
        /// itself in Tag. A null parent adds the node at the tree's root.
        /// </summary>
        public TreeNode AddNode(TreeNode parentNode, CWImageComboBoxItem Item, bool Checked)
        {
            TreeNode newNode = new TreeNode(Item.ItemText);
            newNode.Checked = Checked;
            newNode.ForeColor = Item.TextColor;
            newNode.ImageIndex = Item.ImageIndex;
            newNode.Tag = Item;

            if (parentNode == null)
            {
                tree.Nodes.Add(newNode);
            }
            else
            {
                parentNode.Nodes.Add(newNode);
            }

            return newNode;
        }
    }
}
