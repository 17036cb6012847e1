/*
 * A form that runs a CWTCPServer on port 166 and lists each received line in a list box, along
 * with a note whenever a connection opens or closes. Either Dispose stops the server before the
 * form's components are released.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CWSystem2
{
	/// <summary>
	/// Shows the data received by a TCP server on port 166.
	/// </summary>
	public class DebugOutputWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox cbAlwaysOnTop;
		private System.Windows.Forms.ListBox listBox1;
		CWTCPServer server;
		private System.ComponentModel.Container components = null;

		public DebugOutputWindow()
		{
			InitializeComponent();
			server = new CWTCPServer(166);
			server.StartService();
			server.NewConnection += new CWTCPConnectionEvent(this.server_NewConnection);
			server.ReceiveData += new CWTCPReceiveEvent(this.server_ReceiveData);
			server.CloseConnection += new CWTCPConnectionEvent(this.server_CloseConnection);
		}

		public void Dispose()
		{
			if (server != null)
			{
				// StopService blocks until the server's check thread has closed every connection,
				// polling every 2 seconds.
				server.StopService();
				// Clearing the field makes any later dispose call skip StopService.
				server = null;
			}
		}

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (server != null)
				{
					server.StopService();
					server = null;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
			
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbAlwaysOnTop = new System.Windows.Forms.CheckBox();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// cbAlwaysOnTop
			// 
			this.cbAlwaysOnTop.Location = new System.Drawing.Point(0, 0);
			this.cbAlwaysOnTop.Name = "cbAlwaysOnTop";
			this.cbAlwaysOnTop.Size = new System.Drawing.Size(104, 16);
			this.cbAlwaysOnTop.TabIndex = 0;
			this.cbAlwaysOnTop.Text = "Always on top";
			this.cbAlwaysOnTop.CheckedChanged += new System.EventHandler(this.cbAlwaysOnTop_CheckedChanged);
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.Location = new System.Drawing.Point(0, 16);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(320, 238);
			this.listBox1.TabIndex = 1;
			// 
			// DebugOutputWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 266);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.cbAlwaysOnTop);
			this.Name = "DebugOutputWindow";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trace Output Window";
			this.ResumeLayout(false);

		}
		#endregion

		private void cbAlwaysOnTop_CheckedChanged(object sender, System.EventArgs e)
		{
			TopMost = cbAlwaysOnTop.Checked;
		}

		private void server_NewConnection(object sender, CWTCPConnectionEventArgs e)
		{
			// Every client is accepted here, though the server still refuses connections past its
			// MaxConns limit of 10.
			e.Allow = true;
			listBox1.Items.Add("Connection opened");
		}
		
		private void server_ReceiveData(object sender, CWTCPReceiveEventArgs e)
		{
			// Trims the oldest entry once more than 50 are shown: at 51 items one is removed
			// before the add, so the list never exceeds 51.
			if (listBox1.Items.Count > 50) listBox1.Items.RemoveAt(0);
			// Data is the received line with its CR and LF removed.
			listBox1.Items.Add(e.Data);
		}		

		private void server_CloseConnection(object sender, CWTCPConnectionEventArgs e)
		{
			listBox1.Items.Add("Connection closed");
		}

	}

}
