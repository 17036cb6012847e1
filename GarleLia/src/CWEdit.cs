/*
 * A TextBox that filters keystrokes and reformats its text. With ControlType set to ftNumber, the
 * KeyPress handler refuses characters that would break a number. When the box loses focus, or when
 * SetText is called, CheckText rewrites the value with thousands separators and exactly
 * DecimalPlaces decimals. ftNormal lets every key through, and the number reformat only runs for
 * ftNumber with DecimalPlaces above zero. The settings are plain fields read at each key press and
 * each check, so they can be changed at any time.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleLia {
    public class CWEdit : TextBox {
        private Container components;
        /// <summary>
        /// Read on each Enter; when true, the whole text is selected so that typing replaces it.
        /// </summary>
        private bool bSelectAllOnFocus = false;
        private CWEditFormatCharType formatType;
        private int nDecimalPlaces;
        private bool bAllowNegative;
        /// <summary>
        /// When true, CheckText returns at once for empty text and leaves it unformatted.
        /// </summary>
        private bool fAllowBlank = true;
        /// <summary>
        /// Controls only whether CheckText keeps a % it finds; key filtering accepts one % whatever
        /// this is set to.
        /// </summary>
        private bool fAllowPercent = false;

        public bool SelectAllOnFocus {
            get {
                return bSelectAllOnFocus;
            }
            set {
                bSelectAllOnFocus = value;
            }
        }

        public CWEditFormatCharType ControlType {
            get {
                return formatType;
            }
            set {
                formatType = value;
            }
        }

        public int DecimalPlaces {
            get {
                return nDecimalPlaces;
            }
            set {
                nDecimalPlaces = value;
            }
        }

        public bool AllowNegative {
            get {
                return bAllowNegative;
            }
            set {
                bAllowNegative = value;
            }
        }

        public bool AllowBlank {
            get {
                return fAllowBlank;
            }
            set {
                fAllowBlank = value;
            }
        }

        public bool AllowPercent {
            get {
                return fAllowPercent;
            }
            set {
                fAllowPercent = value;
            }
        }

        public CWEdit() {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.CWEdit_KeyPress );
            this.Leave += new System.EventHandler( this.CWEdit_Leave );
            this.Enter += new System.EventHandler( this.CWEdit_Enter );

        }

        private void CWEdit_Enter( object sender, System.EventArgs e ) {
            if ( bSelectAllOnFocus ) {
                this.SelectAll();
            }
        }


        /// <summary>
        /// Setting e.Handled swallows the key. OK starts true and each rule may clear it, but the
        /// minus and percent rules run last and can set it back to true.
        /// </summary>
        private void CWEdit_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e ) {
            string sChar = e.KeyChar.ToString();

            // Control characters such as Backspace are never filtered, so editing keys keep
            // working.
            if ( e.KeyChar < 32 ) {
                return;
            }

            string sOldText = this.Text;
            bool OK = true;

            switch ( formatType ) {
                case CWEditFormatCharType.ftNumber:
                    // First see if there was a decimal point
                    int position = sOldText.IndexOf( "." );

                    // Example with DecimalPlaces 2: in "12.34" the point is at 2 and the length is
                    // 5, so 5 - 2 = 3 > 2 and another key after the point is refused. With "12.3"
                    // the result is 2 and the key is accepted. The count includes every character
                    // after the point.
                    if ( position > -1 ) {
                        // Found a decimal point.  Now, if we 
                        // are after the decimal point, don't
                        // allow too many numbers to the right
                        if ( this.SelectionStart > position &&
                            sOldText.Length - position > nDecimalPlaces ) {
                            OK = false;
                        }
                        // Only one decimal point, unless the typed key replaces the selected one
                        if ( sChar == "." && this.SelectedText.IndexOf( "." ) == -1 ) {
                            OK = false;
                        }
                    }
                    else {
                        // Don't allow decimal, if it won't be put in
                        if ( sChar == "." && nDecimalPlaces < 1 ) {
                            OK = false;
                        }
                    }
                    // Only allow 0-9 and .
                    if ( ( sChar[0] < '0' || sChar[0] > '9' ) &&
                        sChar != "." ) {
                        // A minus is refused here as a non-digit and is only let back in by the
                        // rule that follows.
                        OK = false;
                    }

                    // Allow negative sign, if required
                    // Allow them to put negative in the first spot only,
                    // and if it doesn't already exist
                    if ( sChar == "-" &&
                        this.SelectionStart == 0 &&
                        sOldText.IndexOf( "-" ) == -1 &&
                        bAllowNegative ) {
                        OK = true;  // OK, now allow the user to hit this key
                    }

                    // Allow a single % sign
                    if ( sChar == "%" && sOldText.IndexOf( "%" ) == -1 ) {
                        // This rule also overrides the decimal-places limit, so a % may follow a
                        // full fraction.
                        OK = true;  // OK, now allow the user to hit this key
                    }
                    break;

                case CWEditFormatCharType.ftNormal:
                    // Allow everything
                    break;
            }

            if ( !OK ) {
                e.Handled = true;        // Don't let the user into this char
            }
        }

        private void CWEdit_Leave( object sender, System.EventArgs e ) {
            CheckText();
        }

        /// <summary>
        /// Assigning Text directly skips the Leave check; this method runs the check straight away.
        /// </summary>
        public void SetText( string newText ) {
            this.Text = newText;
            CheckText();
        }


        /// <summary>
        /// Runs on Leave and from SetText, so typed text and assigned text end up in the same
        /// format.
        /// </summary>
        private void CheckText() {
            // Make sure the data is correct to the current
            // settings, so this has to complete checking and
            // reformat
            if ( this.Text == "" && fAllowBlank ) {
                return;
            }

            bool fPercent = false;

            if ( AllowPercent && this.Text.IndexOf( "%" ) > -1 ) {
                fPercent = true;
            }

            if ( this.formatType == CWEditFormatCharType.ftNumber
                && nDecimalPlaces > 0 ) {
                double dValue = 0.0;
                dValue = CWSystem2.CWString.StrToDouble( this.Text, 0.0 ); ;

                string zeroes = ".00000000000000000000000000000000000000000000000";

                // Takes the point plus DecimalPlaces zeros. With 2 the pattern is {0:#,##0.00}, so
                // 1234.5 becomes "1,234.50" and 0.5 becomes "0.50".
                string fmt = "{0:#,##0" + zeroes.Substring( 0, 1 + nDecimalPlaces ) + "}";
                string sFormatString = string.Format( fmt, dValue );

                this.Text = sFormatString;

            }

            // The number format produces no %, so one is appended when the text had it beforehand
            // and AllowPercent is on.
            if ( fPercent ) {
                this.Text += "%";
            }
        }
    }
}
