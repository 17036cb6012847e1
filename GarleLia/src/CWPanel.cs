/*
 * A user control whose Buffered property exposes the protected DoubleBuffered setting, so a form
 * can turn on double buffering when drawing on it. Apart from that it behaves as a plain
 * UserControl.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		public CWPanel()
		{
			// This call is required by the designer.
			InitializeComponent();
		}

		/// <summary>
		/// When true, Windows Forms draws the control's painting into an off-screen buffer first
		/// and then shows it in one step.
		/// </summary>
		public bool Buffered
		{
			get{return this.DoubleBuffered;}
			set{this.DoubleBuffered = value;}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
