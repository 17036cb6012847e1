/*
 * A tab that lists database rows in a grouped ListView. LoadFromDatabase fills the drop-down with
 * the option texts from DBConnection and selects the first option, which runs UpdateData.
 * UpdateData builds a query from the shared select clause plus the chosen option's where and sort
 * text. It then reloads the ListView's columns, groups and items, and repaints. The Paint handler
 * draws a heading strip from the same option, or a placeholder while nothing is loaded.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace GarleLia {
    public class CWTabDropGrid : CWTabBase {
        /// <summary>
        /// Set while the drop-down is refilled, so that clearing and adding items does not trigger
        /// a reload.
        /// </summary>
        bool IgnoreSelectionChange = false;
        DataSet data = null;
        CWTabDropTreeOption selOption = null;
        private System.Windows.Forms.ComboBox cbCombo;
        private System.Windows.Forms.ListView lvGrid;
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.ComboBox combo {
            get {
                return cbCombo;
            }
        }

        public CWTabDropGrid() {
            InitializeComponent();

            // The inherited fText takes the control's name, which InitializeComponent has just
            // set.
            fText = this.Name;
            this.Invalidate();
        }

        public override bool LoadFromDatabase() {
            IgnoreSelectionChange = true;

            cbCombo.Items.Clear();

            for ( int i = 0; i < DBConnection.options.Count; i++ ) {
                cbCombo.Items.Add( DBConnection.options[i].OptionText );
            }

            // Cleared before setting SelectedIndex, so that this assignment does trigger the first
            // UpdateData.
            IgnoreSelectionChange = false;
            if ( cbCombo.Items.Count > 0 ) {
                cbCombo.SelectedIndex = 0;
            }
            return true;
        }

        private void cbCombo_SelectedIndexChanged( object sender, EventArgs e ) {
            if ( IgnoreSelectionChange ) {
                return;
            }

            UpdateData();
        }

        public void UpdateData() {
            // A selection of -1, or an index past the end of the options list, leaves the grid
            // untouched.
            if ( cbCombo.SelectedIndex >= 0 && cbCombo.SelectedIndex < DBConnection.options.Count ) {
                
                selOption = DBConnection.options[cbCombo.SelectedIndex];
                data = null;
                
                string sql = DBConnection.selectClause;

                if ( selOption.WhereClause != "" ) {
                    // Only an upper-case " WHERE " with spaces around it counts. For example,
                    // "SELECT * FROM Items WHERE Active=1" with the condition "Kind='A'" becomes
                    // "... WHERE Active=1 AND Kind='A'".
                    if ( sql.IndexOf( " WHERE " ) > -1 ) {
                        sql += " AND ";
                    }
                    else {
                        sql += " WHERE ";
                    }

                    sql += selOption.WhereClause;
                }

                if ( selOption.SortItemBy != "" ) {
                    // Appended after any condition, so the clauses stay in WHERE then ORDER BY
                    // order.
                    sql += " ORDER BY " + selOption.SortItemBy;
                }

                data = CWDatabase.GetDataSet( sql );

                // Cleared before the null check, so a failed query leaves an empty grid rather
                // than the previous rows.
                lvGrid.Columns.Clear();
                lvGrid.Items.Clear();
                lvGrid.Groups.Clear();

                if ( data != null ) {
                    string[] aHeadings;

                    aHeadings = selOption.HeadingText.Split('|');

                    for ( int h = 0; h < aHeadings.Length; h++ ) {
                        lvGrid.Columns.Add(aHeadings[h]);
                    }

                    string prevGroupText = "";

                    ListViewGroup group = null;

                    string[] aShowText = selOption.ShowText.Split('|');

                    for ( int i = 0; i < data.Tables[0].Rows.Count; i++ ) {
                        DataRow row = data.Tables[0].Rows[i];
                        string itemGroupText = CWString.ParseText( selOption.groupBy, null, null, null, null, row);

                        // A new group starts whenever the group text differs from the previous
                        // row's, so only adjacent rows share a group: texts A, A, B, A give three
                        // groups. The null test makes the first row open a group even when its
                        // text is empty.
                        if ( itemGroupText != prevGroupText || group == null ) {
                            group = new ListViewGroup( itemGroupText );
                            lvGrid.Groups.Add( group );
                            prevGroupText = itemGroupText;
                        }

                        // The first '|' piece of ShowText becomes the item text and the rest
                        // become sub-items, matched to the headings by position.
                        string rowText = CWString.ParseText( aShowText[0], null, null, null, null, row );

                        ListViewItem l = new ListViewItem( group );

                        l.Text = rowText;

                        for ( int j = 1; j < aShowText.Length; j++ ) {
                            l.SubItems.Add( CWString.ParseText( aShowText[j], null, null, null, null, row ) );
                        }
                        lvGrid.Items.Add( l );
                    }
                    this.Invalidate();
                }
            }
        }
        private void CWTabDropGrid_Paint( object sender, PaintEventArgs p ) {
            Graphics g = p.Graphics;

            if ( data == null || selOption == null ) {
                using ( SolidBrush brText = new SolidBrush( this.ForeColor ) ) {
                    g.DrawString( "No data loaded.", this.Font, brText, 4.0f, 41.0f + 4.0f );
                }
                return;
            }
            string[] aHeadings;

            aHeadings = selOption.HeadingText.Split( '|' );

            int x = 2;
            // Split always returns at least one piece, so the divisor is never zero. A 385-wide
            // control with three headings gets (385 - 4) / 3 = 127 pixels per column.
            int cw = ( this.ClientRectangle.Width - 4 ) / aHeadings.Length;

            Brush br = new SolidBrush( Color.Black );
            Pen pn = new Pen( Color.DarkGray, 1.0f );
            Pen pn2 = new Pen( Color.Blue, 1.0f );

            StringFormat sf = new StringFormat();

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // The silver band starts at y 41, the top edge of the ListView, and is 15 pixels high.
            using ( SolidBrush brBand = new SolidBrush( Color.Silver ) ) {
                p.Graphics.FillRectangle( brBand, new Rectangle( 0, 41, this.ClientRectangle.Width, 15 ) );
            }
            
            for ( int h = 0; h < aHeadings.Length; h++ ) {
                p.Graphics.DrawString( aHeadings[h], this.Font, br, new Rectangle( x, 41, cw, 14 ), sf );
                p.Graphics.DrawLine( pn, x + cw, 41, x + cw, 41 + 12 );
                p.Graphics.DrawLine( pn2, x + 2, 41 + 14, x + cw - 2, 41 + 14 );
                x += cw;
            }

            br.Dispose();
            pn.Dispose();
            pn2.Dispose();
            sf.Dispose();
        }

        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        private void InitializeComponent() {
            this.cbCombo = new System.Windows.Forms.ComboBox();
            this.lvGrid = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // cbCombo
            // 
            this.cbCombo.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.cbCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCombo.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.cbCombo.ForeColor = System.Drawing.Color.DarkBlue;
            this.cbCombo.FormattingEnabled = true;
            this.cbCombo.Location = new System.Drawing.Point( 0, 20 );
            this.cbCombo.Name = "cbCombo";
            this.cbCombo.Size = new System.Drawing.Size( 385, 21 );
            this.cbCombo.TabIndex = 1;
            this.cbCombo.SelectedIndexChanged += new System.EventHandler( this.cbCombo_SelectedIndexChanged );
            // 
            // lvGrid
            // 
            this.lvGrid.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lvGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvGrid.Location = new System.Drawing.Point( 0, 41 );
            this.lvGrid.Name = "lvGrid";
            this.lvGrid.Size = new System.Drawing.Size( 385, 100 );
            this.lvGrid.TabIndex = 2;
            this.lvGrid.UseCompatibleStateImageBehavior = false;
            this.lvGrid.View = System.Windows.Forms.View.Details;
            // 
            // CWTabDropGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.lvGrid );
            this.Controls.Add( this.cbCombo );
            this.Name = "CWTabDropGrid";
            this.Size = new System.Drawing.Size( 385, 141 );
            this.Paint += new System.Windows.Forms.PaintEventHandler( this.CWTabDropGrid_Paint );
            this.ResumeLayout( false );
        }
    }
}
