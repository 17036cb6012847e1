/*
 * STAND-IN for Adobe's PDF ActiveX control as wrapped for Windows Forms (AxAcroPDFLib.AxAcroPDF,
 * made by aximp from AcroPDF.dll). Adobe Reader and ActiveX cannot be had here, so this is a plain
 * control with only the members the project calls: LoadFile, Print, the OnError event and the
 * designer's OcxState and BeginInit/EndInit. It renders no PDF: it shows the name of the file it
 * holds, and Print prints one page naming that file. A missing file, printing with no file, or a
 * failed print raise OnError.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
	public class AxAcroPDF : Control, ISupportInitialize
	{
		private string fFileName = "";

		public event EventHandler OnError;

		/// <summary>Kept as given; the stand-in has no state to restore.</summary>
		public AxHost.State OcxState { get; set; }

		public AxAcroPDF()
		{
			BackColor = Color.White;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public bool LoadFile(string fileName)
		{
			fFileName = File.Exists(fileName) ? fileName : "";
			Invalidate();
			if (fFileName != "") return true;
			RaiseError();
			return false;
		}

		public void Print()
		{
			if (fFileName == "")
			{
				RaiseError();
				return;
			}
			try
			{
				PrintDocument doc = new PrintDocument();
				doc.DocumentName = fFileName;
				doc.PrintPage += delegate (object sender, PrintPageEventArgs e)
				{
					e.Graphics.DrawString("PDF file: " + fFileName, Font, Brushes.Black, e.MarginBounds);
				};
				doc.Print();
			}
			catch (Exception)
			{
				RaiseError();
			}
		}

		private void RaiseError()
		{
			if (OnError != null) OnError(this, EventArgs.Empty);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string text = fFileName == "" ? "(no PDF file loaded)" : "PDF file: " + fFileName;
			e.Graphics.DrawString(text, Font, Brushes.Black, ClientRectangle);
		}
	}
}
