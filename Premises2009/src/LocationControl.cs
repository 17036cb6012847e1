/*
 * Base control that keeps the shared TimeLineView and a list of lines. It raises OnAction through
 * CreateAction with an action type, position, location record and extra object, and builds
 * vertical gradient brushes from a fixed colour table. Its own paint handler draws nothing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Premises2009
{
	public class LocationControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		public TimeLineView theTimeLine;
	
		// Intervals
		protected Brush backBrush = Brushes.Red;
		protected Brush emptyBrush = Brushes.White;
		/// <summary>
		/// Reds, Greens and Blues are read in parallel: index i gives one base colour, so valid
		/// indices run from 0 to 29.
		/// </summary>
		static int [] Reds = {255, 195, 135,   0,   0,   0,   0,   0,   0, 255, 195, 135, 255, 195, 135,   0,   0,  0, 220, 192, 160, 128,  86,  68, 120, 170, 110, 210,   0, 0};
		static int [] Greens = {  0,   0,   0, 255, 195, 135,   0,   0,   0, 255, 195, 135,   0,   0,   0, 255, 195, 135, 220, 192, 160, 128, 146,   0,   0,   0,   0, 255, 255, 165};
		static int [] Blues = {  0,   0,   0,   0,   0,   0, 255, 195, 135,   0,   0,   0, 255, 195, 135, 255, 195, 135, 220, 192, 160, 128, 190, 255, 255, 255, 165, 120, 170, 110};

		public ArrayList linesArray = new ArrayList();

	
		public LocationControl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// LocationControl
			// 
			this.Name = "LocationControl";
			this.Size = new System.Drawing.Size(196, 112);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LocationControl_Paint);

		}
		#endregion

		private void LocationControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected void CreateAction(LocationEventActionType action, int x, int y, LocationData Location, object objRef)
		{
			// Does nothing when no handler is attached.
			if (OnAction != null)
			{
				LocationEventActionArgs args = new LocationEventActionArgs();
				args.action = action;
				args.Location = Location;
				args.X = x;
				args.Y = y;
				args.objRef = objRef;
				OnAction(this, args);
			}
		}
		/// <summary>
		/// Builds a bitmap one pixel wide and height pixels tall that fades from the table colour
		/// at the top towards white at the bottom. The brush tiles it, so the gradient repeats
		/// every height pixels.
		/// </summary>
		public static Brush CreateBrush(int colindex, int height, bool BlackLineAtBottom)
		{

			Bitmap myBitmap = new Bitmap(1, height);

			// Index -1 gives a plain white brush, and the bitmap goes unused.
			if (colindex == -1)
			{
				myBitmap.Dispose();
				return new SolidBrush(Color.White);
			}

			double bred = (double)LocationControl.Reds[colindex];
			double bgreen = (double)LocationControl.Greens[colindex];
			double bblue = (double)LocationControl.Blues[colindex];

			double fred = (double)255;
			double fgreen = (double)255;
			double fblue = (double)255;

			// Raising the weight to the power 0.8 keeps more of the base colour than a linear
			// fade. Example: index 1, height 20, y 10 gives 0.5^0.8 ≈ 0.574, so red is 195*0.574 +
			// 255*0.426 + 0.5 ≈ 221.
			double Gamma = .8f;	// this value makes the colour darker

			for (int y=0; y < height; y++)
			{
				//	calculate color interpolation amounts
				double fRedAmount = (double) (height - y) / (double) (height);
				fRedAmount = Math.Pow(fRedAmount, Gamma);
				double bRedAmount = 1.0 - fRedAmount;
				double fGreenAmount = (double) (height - y) / (double) (height);
				fGreenAmount = Math.Pow(fGreenAmount, Gamma);
				double bGreenAmount = 1.0 - fGreenAmount;
				double fBlueAmount = (double) (height - y) / (double) (height);
				fBlueAmount = Math.Pow(fBlueAmount, Gamma);
				double bBlueAmount = 1.0 - fBlueAmount;
				
				// Adding 0.5 before the int cast rounds to the nearest value.
				double newRedDbl = (bred * fRedAmount) + (fred * bRedAmount) + 0.5;
				double newGreenDbl = (bgreen * fGreenAmount) + (fgreen * bGreenAmount) + 0.5;
				double newBlueDbl = (bblue * fBlueAmount) + (fblue * bBlueAmount) + 0.5;
				myBitmap.SetPixel(0, y, Color.FromArgb((int) newRedDbl, (int) newGreenDbl, (int) newBlueDbl));

				
			}
			// The bottom pixel turns black, so a dividing line appears once per tile height.
			if (BlackLineAtBottom)
				myBitmap.SetPixel(0,height-1, Color.Black);

			Brush textureBrush = new TextureBrush(myBitmap);
			myBitmap.Dispose();
			return textureBrush;
		}
		
		#region Events

		public event LocationEventActionHandler OnAction;

		#endregion
	}
}
